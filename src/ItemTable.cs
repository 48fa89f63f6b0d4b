using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// XML root of the Item table; its rows register in Table&lt;ItemProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("ItemTable")]
public class ItemTable
{
    [XmlElement("Item")]
    public TableRows<ItemProperty> rows = new TableRows<ItemProperty>();

    /// <summary>
    /// The first item of that type and kind at that level, or null (the top level was passed).
    /// </summary>
    public static ItemProperty GetProperty(ItemType itemType, ItemKind kind, int level)
    {
        return Table<ItemProperty>.DataList.FirstOrDefault(rhs => rhs.ItemType == itemType && rhs.Kind == kind && rhs.Level == level);
    }

    /// <summary>
    /// Every item sharing the pair number, or null for 0 (a single item).
    /// </summary>
    public static List<ItemProperty> GetPairItem(int pair)
    {
        if (0 == pair) return null;

        return Table<ItemProperty>.DataList.Where(rhs => rhs.Pair == pair).ToList();
    }
}
