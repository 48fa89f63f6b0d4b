using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// XML root of the Arena table; its rows register in Table&lt;ArenaProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("ArenaTable")]
public class ArenaTable
{
    [XmlElement("Arena")]
    public TableRows<ArenaProperty> rows = new TableRows<ArenaProperty>();

    /// <summary>
    /// The waves of one arena kind, in table order.
    /// </summary>
    public static List<ArenaProperty> GetArenaProperties(string arenaKind)
    {
        return Table<ArenaProperty>.DataList.Where(rhs => rhs.Kind == arenaKind).ToList();
    }
}
