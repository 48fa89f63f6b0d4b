using System.Xml.Serialization;

/// <summary>
/// XML root of the Buff table; its rows register in Table&lt;BuffProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("BuffTable")]
public class BuffTable
{
    [XmlElement("Buff")]
    public TableRows<BuffProperty> rows = new TableRows<BuffProperty>();
}
