using System.Xml.Serialization;

/// <summary>
/// XML root of the String table; its rows register in Table&lt;StringProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("StringTable")]
public class StringTable
{
    [XmlElement("String")]
    public TableRows<StringProperty> rows = new TableRows<StringProperty>();
}
