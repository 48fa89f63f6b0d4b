/*
 * Moves the trigger in a straight line, adding velocity times frame time to its position on each
 * Move.
 */
using UnityEngine;


public class TriggerMotionUniform : TriggerMotion
{
    public TriggerMotionUniform (TriggerShape trigger, Vector3 velocity, float speed)
        : base (trigger, velocity, speed)
    {
        // Speed is folded in once: (1,0,0) at speed 2 moves 2 units per second.
        m_velocity = velocity * speed;
    }

    public override void Move ()
    {
        Vector3 position = m_trigger.position;
        position += m_velocity * Time.deltaTime;
        m_trigger.position = position;
    }
}
