using System;
using System.Xml.Serialization;

/// <summary>
/// One wave of a stage: Count monsters of the character named Monster, spawned in Zone.
/// </summary>
[Serializable]
[XmlRootAttribute("Wave")]
public class StageWaveProperty
{
    public string monster;
    public int count;
    public ZoneType zone;

    [XmlAttributeAttribute("Monster")]
    public string Monster
    {
        get { return monster; }
        set { monster = value; }
    }

    [XmlAttributeAttribute("Count")]
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    [XmlAttributeAttribute("Zone")]
    public ZoneType Zone
    {
        get { return zone; }
        set { zone = value; }
    }
}
