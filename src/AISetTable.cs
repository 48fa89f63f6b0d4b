using System.Xml.Serialization;

/// <summary>
/// XML root of the AISet table; its rows register in Table&lt;AISetProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("AISetTable")]
public class AISetTable
{
    [XmlElement("AISet")]
    public TableRows<AISetProperty> rows = new TableRows<AISetProperty>();
}
