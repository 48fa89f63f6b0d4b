using System;
using System.Xml.Serialization;

/// <summary>
/// ShopItem 테이블에 대한 테이블 데이터: an item the shop sells.
/// </summary>
[Serializable]
[XmlRootAttribute("ShopItem")]
public class ShopItemProperty : BaseProperty
{
    public int itemID;

    [XmlAttributeAttribute("ItemID")]
    public int ItemID
    {
        get { return itemID; }
        set { itemID = value; }
    }
}
