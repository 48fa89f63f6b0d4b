/*
 * Holds one row of the AISet table, read from the attributes of an AISet element: a kind, up to
 * ten weighted behaviors and a reset probability. Each BehaviorN setter passes its text to
 * ParseField, which splits "name,probability" and writes both parts into the matching
 * AIBehaviorData field by reference. Each getter returns only the name, so the probability is lost
 * when the object is written back out. GetBehaviorList then gathers, in slot order, the behaviors
 * whose name is not "None".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// AISet 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("AISet")]
public class AISetProperty : BaseProperty
{
    public string kind;

    /// <summary>
    /// A slot is parsed only when its BehaviorN attribute is set, and it keeps its default value
    /// until then.
    /// </summary>
    AIBehaviorData behavior1;
    AIBehaviorData behavior2;
    AIBehaviorData behavior3;
    AIBehaviorData behavior4;
    AIBehaviorData behavior5;
    AIBehaviorData behavior6;
    AIBehaviorData behavior7;
    AIBehaviorData behavior8;
    AIBehaviorData behavior9;
    AIBehaviorData behavior10;

    float resetProbability;
    
    

    public AISetProperty()
    {
    }
    /// <summary>
    /// 해당 필드를 분리해주는 함수. ","를 기준으로 쪼갠다.
    /// / </summary>
    public void ParseField(String src,ref AIBehaviorData data)
    {
        string[] dataString = src.Split(',');
        data.name = dataString[0];
        // The probability is read in the invariant culture, so "0.3" is 0.3 whatever the device's
        // decimal separator. Any text after a second comma is ignored.
        data.probablity = float.Parse(dataString[1], System.Globalization.CultureInfo.InvariantCulture);
    }


    [XmlAttributeAttribute("Kind")]
    public string Kind
    {
        get { return kind;}
        set { kind = value; }
    }

    [XmlAttributeAttribute("Behavior1")]
    public string Behavior1
    {
        // Only the name is returned, so writing this object out again produces the attribute
        // without its probability.
        get { return behavior1.name;}
        // Because of the ref argument, ParseField writes into the behavior1 field itself rather
        // than into a local copy.
        set { ParseField(value, ref behavior1); }
    }

    [XmlAttributeAttribute("Behavior2")]
    public string Behavior2
    {
        get { return behavior2.name;}
        set { ParseField(value, ref behavior2);}
    }

    [XmlAttributeAttribute("Behavior3")]
    public string Behavior3
    {
        get { return behavior3.name;}
        set { ParseField(value, ref behavior3);}
    }

    [XmlAttributeAttribute("Behavior4")]
    public string Behavior4
    {
        get { return behavior4.name; }
        set { ParseField(value, ref behavior4); }
    }

    [XmlAttributeAttribute("Behavior5")]
    public string Behavior5
    {
        get { return behavior5.name; }
        set { ParseField(value, ref behavior5); }
    }

    [XmlAttributeAttribute("Behavior6")]
    public string Behavior6
    {
        get { return behavior6.name; }
        set { ParseField(value, ref behavior6); }
    }

    [XmlAttributeAttribute("Behavior7")]
    public string Behavior7
    {
        get { return behavior7.name; }
        set { ParseField(value, ref behavior7); }
    }

    [XmlAttributeAttribute("Behavior8")]
    public string Behavior8
    {
        get { return behavior8.name; }
        set { ParseField(value, ref behavior8); }
    }

    [XmlAttributeAttribute("Behavior9")]
    public string Behavior9
    {
        get { return behavior9.name; }
        set { ParseField(value, ref behavior9); }
    }

    [XmlAttributeAttribute("Behavior10")]
    public string Behavior10
    {
        get { return behavior10.name; }
        set { ParseField(value, ref behavior10); }
    }

    [XmlAttributeAttribute("ResetProbability")]
    public float ResetProbability
    {
        get { return resetProbability; }
        set { resetProbability = value;}
    }


    /// <summary>
    /// BehaviorList를 돌려주는 함수.
    /// / </summary>
    public AIBehaviorData[] GetBehaviorList()
    {
        // Slots are checked from 1 to 10, so the array keeps table order. The name is compared to
        // "None" exactly, so a slot named "none" would be kept. For example, with Behavior1
        // "Run,0.5" and the other nine set to "None,0", the result has one entry.
        List<AIBehaviorData> retdata = new List<AIBehaviorData>();

        if (behavior1.name != "None")
        {
            retdata.Add(behavior1);
        }
        if (behavior2.name != "None")
        {
            retdata.Add(behavior2);
        }
        if (behavior3.name != "None")
        {
            retdata.Add(behavior3);
        }
        if (behavior4.name != "None")
        {
            retdata.Add(behavior4);
        }
        if (behavior5.name != "None")
        {
            retdata.Add(behavior5);
        }
        if (behavior6.name != "None")
        {
            retdata.Add(behavior6);
        }
        if (behavior7.name != "None")
        {
            retdata.Add(behavior7);
        }
        if (behavior8.name != "None")
        {
            retdata.Add(behavior8);
        }
        if (behavior9.name != "None")
        {
            retdata.Add(behavior9);
        }
        if (behavior10.name != "None")
        {
            retdata.Add(behavior10);
        }
        // A new array is built on each call, so adding to or removing from it does not change this
        // row's slots.
        return retdata.ToArray();
    }
}
