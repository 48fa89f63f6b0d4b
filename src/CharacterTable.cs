using System.Xml.Serialization;

/// <summary>
/// XML root of the Character table; its rows register in Table&lt;CharacterProperty&gt; while it is
/// read.
/// </summary>
[XmlRootAttribute("CharacterTable")]
public class CharacterTable
{
    [XmlElement("Character")]
    public TableRows<CharacterProperty> rows = new TableRows<CharacterProperty>();
}
