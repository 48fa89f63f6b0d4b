using System.Xml.Serialization;

/// <summary>
/// XML root of the Stage table; its rows register in Table&lt;StageProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("StageTable")]
public class StageTable
{
    [XmlElement("Stage")]
    public TableRows<StageProperty> rows = new TableRows<StageProperty>();
}
