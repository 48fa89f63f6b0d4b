using System.Xml.Serialization;

/// <summary>
/// XML root of the ShopItem table; its rows register in Table&lt;ShopItemProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("ShopItemTable")]
public class ShopItemTable
{
    [XmlElement("ShopItem")]
    public TableRows<ShopItemProperty> rows = new TableRows<ShopItemProperty>();
}
