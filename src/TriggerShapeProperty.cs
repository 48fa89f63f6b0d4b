using System;
using System.Xml.Serialization;

/// <summary>
/// TriggerShape 테이블에 대한 테이블 데이터. Type names the component ("Trigger" + Type); the box is Width x
/// Height x Depth, Offset ahead of its owner, moving by Motion at Speed, for LifeTime seconds.
/// </summary>
[Serializable]
[XmlRootAttribute("TriggerShape")]
public class TriggerShapeProperty : BaseProperty
{
    public string type;
    public string effect = "None";
    public float width;
    public float height;
    public float depth;
    public float offset;
    public MotionType motion = MotionType.None;
    public float speed;
    public float lifeTime;

    [XmlAttributeAttribute("Type")]
    public string Type
    {
        get { return type; }
        set { type = value; }
    }

    [XmlAttributeAttribute("Effect")]
    public string Effect
    {
        get { return effect; }
        set { effect = value; }
    }

    [XmlAttributeAttribute("Width")]
    public float Width
    {
        get { return width; }
        set { width = value; }
    }

    [XmlAttributeAttribute("Height")]
    public float Height
    {
        get { return height; }
        set { height = value; }
    }

    [XmlAttributeAttribute("Depth")]
    public float Depth
    {
        get { return depth; }
        set { depth = value; }
    }

    [XmlAttributeAttribute("Offset")]
    public float Offset
    {
        get { return offset; }
        set { offset = value; }
    }

    [XmlAttributeAttribute("Motion")]
    public MotionType Motion
    {
        get { return motion; }
        set { motion = value; }
    }

    [XmlAttributeAttribute("Speed")]
    public float Speed
    {
        get { return speed; }
        set { speed = value; }
    }

    [XmlAttributeAttribute("LifeTime")]
    public float LifeTime
    {
        get { return lifeTime; }
        set { lifeTime = value; }
    }
}
