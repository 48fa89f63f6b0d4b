/*
 * Trail effect piece. Play enables the Trail component, and Destroy sets IsAutoDestruct before
 * disabling the trail.
 */
using UnityEngine;

[RequireComponent(typeof(Trail))]
public class ElementNormalTrail : EffectElement
{
    private Trail m_trail;

    public void Awake()
    {
        m_effectType = EffectElementType.Trail;
        m_trail = GetComponent<Trail>();
    }

    public override void Play()
    {
        m_trail.EnableTrail();
    }

    public override void Destroy()
    {
        m_trail.IsAutoDestruct = true;
        m_trail.DisableTrail();
    }
}
