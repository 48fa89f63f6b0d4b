using System.Xml.Serialization;

/// <summary>
/// XML root of the Animation table; its rows register in Table&lt;AnimationProperty&gt; while it is
/// read.
/// </summary>
[XmlRootAttribute("AnimationTable")]
public class AnimationTable
{
    [XmlElement("Animation")]
    public TableRows<AnimationProperty> rows = new TableRows<AnimationProperty>();
}
