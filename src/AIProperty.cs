/*
 * Holds one row of the AI table, read by XmlSerializer from the attributes of an element named AI.
 * Each attribute goes through a public property into a private field, and nothing else writes
 * these fields. The thresholds MyHPLess, TargetHPLess, LeftSPGreater and DistanceGreater, the two
 * zone values, the two state values, the use count, the cool time, the action name and the
 * parameter text are only stored here, and the class applies none of them.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// AI 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("AI")]
public class AIProperty : BaseProperty
{
    //Xml에서 받을 값들
    string action;
    /// <summary>
    /// An attribute left out of an AI element leaves its field at the default: 0 for numbers, null
    /// for strings and the zero value for the enums.
    /// </summary>
    float myHPLess;
    float targetHPLess;
    /// <summary>
    /// ZoneType and StateType attributes must spell an enum member name exactly, or XmlSerializer
    /// throws while it reads the table.
    /// </summary>
    ZoneType zoneOfMine;
    ZoneType zoneOfTarget;
    int leftSPGreater;       
    float distanceGreater;        //이 거리보다 클 때[cost=distance]
    int useCount;
    StateType stateInRecord;
    StateType myStateName;
    string parameter;
    float coolTime;
    
    /// <summary>
    /// XmlSerializer needs a parameterless constructor so it can create the object before it calls
    /// the property setters.
    /// </summary>
    public AIProperty()
    {
    }


    [XmlAttributeAttribute("Action")]
    public string Action
    {
        get { return action; }

        set { action = value; }
    }

    [XmlAttributeAttribute("MyHPLess")]
    public float MyHPLess
    {
        get { return myHPLess; }

        set { myHPLess = value; }
    }

    [XmlAttributeAttribute("TargetHPLess")]
    public float TargetHPLess
    {
        get { return targetHPLess; }

        set { targetHPLess = value; }
    }

    [XmlAttributeAttribute("ZoneOfMine")]
    public ZoneType ZoneOfMine
    {
        get { return zoneOfMine; }

        set { zoneOfMine = value; }
    }

    [XmlAttributeAttribute("ZoneOfTarget")]
    public ZoneType ZoneOfTarget
    {
        get { return zoneOfTarget; }

        set { zoneOfTarget = value; }
    }

    [XmlAttributeAttribute("LeftSPGreater")]
    public int LeftSPGreater
    {
        get { return leftSPGreater; }

        set { leftSPGreater = value; }
    }

    [XmlAttributeAttribute("DistanceGreater")]
    public float DistanceGreater
    {
        get { return distanceGreater; }

        set { distanceGreater = value; }
    }

    [XmlAttributeAttribute("UseCount")]
    public int UseCount
    {
        get { return useCount; }

        set { useCount = value; }
    }


    [XmlAttributeAttribute("StateInRecord")]
    public StateType StateInRecord
    {
        get { return stateInRecord; }
        set { stateInRecord = value; }
    }

    [XmlAttributeAttribute("MyStateName")]
    public StateType MyStateName
    {
        get { return myStateName; }
        set { myStateName = value; }
    }

    [XmlAttributeAttribute("CoolTime")]
    public float CoolTime
    {
        get { return coolTime; }
        set { coolTime = value; }
    }

    [XmlAttributeAttribute("Parameter")]
    public string Parameter
    {
        get { return parameter; }
        set { parameter = value; }
    }

}
