/*
 * Holds one row of the Skill table, read by XmlSerializer from a Skill element's attributes
 * through the public properties, each of which only reads or writes its backing field.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Skill 테이블에 대한 테이블 데이터. Using the skill costs Cost SP, plays Animation and does Event with its
/// parameters.
/// </summary>
[Serializable]
[XmlRootAttribute("Skill")]
public class SkillProperty : BaseProperty
{
    public SkillType type;
    /// <summary>
    /// SkillTable.GetSkill finds a row by Type and Level together.
    /// </summary>
    public int level;
    /// <summary>
    /// SkillState.Use refuses the skill while the character's SkillPoint is below this, and
    /// SkillSlot enables the button only at or above it.
    /// </summary>
    public int cost;
    public string icon;
    public string animation;
    /// <summary>
    /// Stays "None" for a row with no Event attribute, because the serializer calls the setter only
    /// for attributes it finds.
    /// </summary>
    public string skillEvent = "None";
    /// <summary>
    /// SkillState.DoEvent passes these three unparsed, with its user parameter, to the event's
    /// DoEvent.
    /// </summary>
    public string parameter1;
    public string parameter2;
    public string parameter3;

    [XmlAttributeAttribute("Type")]
    public SkillType Type
    {
        get { return type; }
        set { type = value; }
    }

    [XmlAttributeAttribute("Level")]
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    [XmlAttributeAttribute("Cost")]
    public int Cost
    {
        get { return cost; }
        set { cost = value; }
    }

    [XmlAttributeAttribute("Icon")]
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }

    [XmlAttributeAttribute("Animation")]
    public string Animation
    {
        get { return animation; }
        set { animation = value; }
    }

    [XmlAttributeAttribute("Event")]
    public string Event
    {
        get { return skillEvent; }
        set { skillEvent = value; }
    }

    [XmlAttributeAttribute("Parameter1")]
    public string Parameter1
    {
        get { return parameter1; }
        set { parameter1 = value; }
    }

    [XmlAttributeAttribute("Parameter2")]
    public string Parameter2
    {
        get { return parameter2; }
        set { parameter2 = value; }
    }

    [XmlAttributeAttribute("Parameter3")]
    public string Parameter3
    {
        get { return parameter3; }
        set { parameter3 = value; }
    }
}
