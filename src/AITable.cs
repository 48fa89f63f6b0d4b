using System.Xml.Serialization;

/// <summary>
/// XML root of the AI table; its rows register in Table&lt;AIProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("AITable")]
public class AITable
{
    [XmlElement("AI")]
    public TableRows<AIProperty> rows = new TableRows<AIProperty>();
}
