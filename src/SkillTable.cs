using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// XML root of the Skill table; its rows register in Table&lt;SkillProperty&gt; while it is read.
/// </summary>
[XmlRootAttribute("SkillTable")]
public class SkillTable
{
    [XmlElement("Skill")]
    public TableRows<SkillProperty> rows = new TableRows<SkillProperty>();

    /// <summary>
    /// The skill of that type at that level, or null.
    /// </summary>
    public static SkillProperty GetSkill(SkillType type, int level)
    {
        return Table<SkillProperty>.DataList.FirstOrDefault(rhs => rhs.Type == type && rhs.Level == level);
    }
}
