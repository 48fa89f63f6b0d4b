/*
 * Base for one effect piece. Subclasses set m_effectType and implement Play and Destroy, and
 * disabling the piece reports it to its owning Effect while an owner is set.
 */
using UnityEngine;

public abstract class EffectElement : MonoBehaviour
{
    public EffectElementType m_effectType;

    Effect m_owner;
    public Effect Owner
    {
        set { m_owner = value; }
    }

    abstract public void Play();
    abstract public void Destroy();

    public void OnDisable()
    {
        if (null != m_owner)
        {
            m_owner.OnDislabeCallback(this);
        }
    }
}
