using System.Collections.Generic;

/// <summary>
/// Orders item icons by their item's ID.
/// </summary>
public class ItemIDCompareByItemIcon : IComparer<ItemIcon>
{
    public int Compare(ItemIcon x, ItemIcon y)
    {
        return x.Property.ID.CompareTo(y.Property.ID);
    }
}
