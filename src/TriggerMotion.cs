using UnityEngine;

/// <summary>
/// How a trigger shape moves; this one keeps it where it is (MotionType None).
/// </summary>
public class TriggerMotion
{
    protected Transform m_trigger;
    protected Vector3 m_velocity;

    public TriggerMotion(TriggerShape trigger, Vector3 velocity, float speed)
    {
        m_trigger = trigger.transform;
        m_velocity = velocity;
    }

    public virtual void Move()
    {
    }
}
