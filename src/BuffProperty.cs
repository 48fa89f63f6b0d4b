/*
 * Holds one Buff row, read by XmlSerializer from the Buff table's attributes into public fields
 * that the properties wrap. BuffTable registers each row in Table<BuffProperty> while the table is
 * read.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Buff 테이블에 대한 테이블 데이터. A periodic buff does PeriodicEvent with its parameters every Periodic
/// seconds.
/// </summary>
[Serializable]
[XmlRootAttribute("Buff")]
public class BuffProperty : BaseProperty
{
    /// <summary>
    /// XmlSerializer matches this attribute to a BuffType member by name, and a name that matches
    /// no member fails the read of the table.
    /// </summary>
    public BuffType buffType;
    public float lifeTime;
    public float periodic;
    /// <summary>
    /// Stays "None" when a row gives no PeriodicEvent, because XmlSerializer sets only the
    /// attributes it finds.
    /// </summary>
    public string periodicEvent = "None";
    /// <summary>
    /// The three parameters stay as text, and the row's PeriodicEvent decides what they mean.
    /// </summary>
    public string parameter1;
    public string parameter2;
    public string parameter3;
    /// <summary>
    /// Numeric attributes that a row leaves out read as 0, the field default, so a buff names only
    /// the stats it changes.
    /// </summary>
    public float attackPower;
    public float attackRatio;
    public float defenceRatio;
    public float criticalRatio;

    [XmlAttributeAttribute("BuffType")]
    public BuffType BuffType
    {
        get { return buffType; }
        set { buffType = value; }
    }

    [XmlAttributeAttribute("LifeTime")]
    public float LifeTime
    {
        get { return lifeTime; }
        set { lifeTime = value; }
    }

    [XmlAttributeAttribute("Periodic")]
    public float Periodic
    {
        get { return periodic; }
        set { periodic = value; }
    }

    [XmlAttributeAttribute("PeriodicEvent")]
    public string PeriodicEvent
    {
        get { return periodicEvent; }
        set { periodicEvent = value; }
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

    [XmlAttributeAttribute("AttackPower")]
    public float AttackPower
    {
        get { return attackPower; }
        set { attackPower = value; }
    }

    [XmlAttributeAttribute("AttackRatio")]
    public float AttackRatio
    {
        get { return attackRatio; }
        set { attackRatio = value; }
    }

    [XmlAttributeAttribute("DefenceRatio")]
    public float DefenceRatio
    {
        get { return defenceRatio; }
        set { defenceRatio = value; }
    }

    [XmlAttributeAttribute("CriticalRatio")]
    public float CriticalRatio
    {
        get { return criticalRatio; }
        set { criticalRatio = value; }
    }
}
