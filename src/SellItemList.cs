using UnityEngine;

/// <summary>
/// The shop's sell list: one icon per row of the shop table, showing its price or cubic cost.
/// Items the save already owns show as their next level, or disabled at the top level, as a
/// purchase would leave them. Tapping an icon asks the shop to open its buy box.
/// </summary>
public class SellItemList : ItemSlot
{
    private GameShop m_gameShop;

    public GameShop GameShop
    {
        set { m_gameShop = value; }
    }

    public override void PrepareItemSlots()
    {
        GameObject itemIcon = ResourceManager.Instance.RetrieveUI("ItemIcon");

        foreach (ShopItemProperty shopItem in Table<ShopItemProperty>.DataList)
        {
            ItemProperty item = Table<ItemProperty>.GetProperty(shopItem.ItemID);
            bool isSoldOut = false;
            while (null != m_main.SaveProperty.OwnedItems.Find(rhs => rhs.Value == item.ID))
            {
                ItemProperty next = ItemTable.GetProperty(item.ItemType, item.Kind, item.Level + 1);
                if (null == next)
                {
                    isSoldOut = true;
                    break;
                }
                item = next;
            }

            GameObject instance = Instantiate(itemIcon) as GameObject;
            instance.name = item.Name;
            instance.transform.parent = this.gameObject.transform;
            instance.transform.localPosition = new Vector3(0, 0, -1);
            instance.transform.localScale = Vector3.one;

            ItemIcon icon = instance.GetComponent<ItemIcon>();
            icon.Property = item;
            icon.RadioButton.Target = m_gameShop;
            icon.RadioButton.Action = "RequestBuy";
            icon.SetLevel();
            icon.SetIconImage();
            icon.SetPrice();
            if (isSoldOut)
                icon.DisableIcon();
            icon.HideIcon();

            m_itemIcons.Add(icon);
        }
    }

    public override void AddSlot(ItemProperty itemProperty)
    {
    }

    /// <summary>
    /// The icon selling itemID sells itemProperty from now on.
    /// </summary>
    public override void ReplaceItemProperty(int itemID, ItemProperty itemProperty)
    {
        ItemIcon icon = m_itemIcons.Find(rhs => rhs.Property.ID == itemID);
        icon.Property = itemProperty;
        icon.RadioButton.Parameter.parameter1 = itemProperty;
        icon.SetLevel();
        icon.SetIconImage();
        icon.HideCubicMark();
        icon.SetPrice();
    }

    public ItemProperty GetFocusedItemProperty()
    {
        ItemIcon icon = m_itemIcons.Find(rhs => rhs.RadioButton.IsFocus);
        if (null == icon)
            return null;
        return icon.Property;
    }

    public override void Start()
    {
        base.Start();
        ShowCurrentPage();
    }
}
