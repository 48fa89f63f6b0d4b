using System.Xml.Serialization;

/// <summary>
/// XML root of the TriggerShape table; its rows register in Table&lt;TriggerShapeProperty&gt; while
/// it is read.
/// </summary>
[XmlRootAttribute("TriggerShapeTable")]
public class TriggerShapeTable
{
    [XmlElement("TriggerShape")]
    public TableRows<TriggerShapeProperty> rows = new TableRows<TriggerShapeProperty>();
}
