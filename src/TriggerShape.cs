/*
 * Places a damage area and hits each character of the other side at most once while it lives.
 * Property, Owner, Direction and Parameter are set before Start. Start shifts the area by
 * Direction.x times Offset along x and picks its motion. Each Update then moves it, tests World's
 * characters with the subclass's IsHit, and counts down the lifetime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A damage area ("Trigger" + its row's Type) put Offset ahead of its owner. For its LifeTime it
/// moves by its Motion and hits each character of the other side once for Parameter damage.
/// </summary>
public abstract class TriggerShape : MonoBehaviour
{
    private TriggerShapeProperty m_property;
    private Character m_owner;
    private Vector3 m_direction;
    private object m_parameter;
    private Effect m_effect;
    private TriggerMotion m_motion;
    private float m_lifeTime;
    /// <summary>
    /// Characters already damaged, so one area never hits the same character on a later frame.
    /// </summary>
    private List<Character> m_hitList = new List<Character>();

    public TriggerShapeProperty Property
    {
        get { return m_property; }
        set { m_property = value; }
    }

    public Character Owner
    {
        get { return m_owner; }
        set { m_owner = value; }
    }

    public Vector3 Direction
    {
        get { return m_direction; }
        set { m_direction = value; }
    }

    public object Parameter
    {
        get { return m_parameter; }
        set { m_parameter = value; }
    }

    public Effect Effect
    {
        get { return m_effect; }
        set { m_effect = value; }
    }

    public void Start()
    {
        transform.position += new Vector3(m_direction.x * m_property.Offset, 0, 0);
        m_lifeTime = m_property.LifeTime;
        Vector3 velocity = new Vector3(m_direction.x, 0, 0);
        // Only Uniform gets a moving motion; any other MotionType gets the base TriggerMotion,
        // whose Move does nothing.
        m_motion = MotionType.Uniform == m_property.Motion ? new TriggerMotionUniform(this, velocity, m_property.Speed) : new TriggerMotion(this, velocity, m_property.Speed);
    }

    public void Update()
    {
        m_motion.Move();
        foreach (Character character in World.Instance.m_characterList)
        {
            if (!character.gameObject.active || character.RelationShip == m_owner.RelationShip || m_hitList.Contains(character) || !IsHit(character.Collider.bounds))
                continue;
            m_hitList.Add(character);
            // Parameter must hold a boxed float, since unboxing a boxed int or double to float
            // throws.
            character.Damage(m_owner, (float)m_parameter);
        }

        // This is counted after the hit test, so even a LifeTime of 0 tests once before the area
        // is destroyed.
        m_lifeTime -= Time.deltaTime;
        if (0 > m_lifeTime)
            Destroy(gameObject);
    }

    public abstract bool IsHit(Bounds bounds);
}
