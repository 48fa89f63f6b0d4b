/*
 * Holds one row of the Animation table. BlendingTime and IsAccumulatedPosition are read from the
 * attributes of an Animation element into public fields, which the properties wrap.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Animation 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("Animation")]
public class AnimationProperty : BaseProperty
{
    public float blendingTime;
    public bool isAccumulatedPosition;


    [XmlAttributeAttribute("BlendingTime")]
    public float BlendingTime
    {
        get { return blendingTime; }
        set { blendingTime = value; }
    }


    [XmlAttributeAttribute("IsAccumulatedPosition")]
    public bool IsAccumulatedPosition
    {
        get { return isAccumulatedPosition; }
        set { isAccumulatedPosition = value; }
    }

}
