/*
 * Tracks timed buffs on a character. BuffManager adds a buff from the buff table, folds its
 * bonuses into a shared AdditionalStatus and asks the owner to recalculate its stats. Each frame
 * it removes expired buffs, subtracting the same bonuses, and then ticks the remaining ones. A
 * periodic buff also fires its event every Periodic seconds while it is alive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class Buff
{
    private Character           m_owner;

    [SerializeField]
    private float              m_lifeTime;
    /// <summary>
    /// Countdown to the next periodic event; it starts at the full period.
    /// </summary>
    private float              m_perodicTime;    
  
    [SerializeField]
    private BuffProperty       m_buffProperty;
    private Event              m_buffEvent;

    public Buff( Character owner, BuffProperty buffProperty )
    {
        m_owner = owner;
        m_buffProperty = buffProperty;

        m_lifeTime = m_buffProperty.LifeTime;
        m_perodicTime = Property.Periodic;
        m_buffEvent = Event.CreateEvent( Property.PeriodicEvent );
    }

    public float LifeTime
    {
        get { return m_lifeTime; }
        set { m_lifeTime = value; }
    }

    public BuffProperty Property
    {
        get { return m_buffProperty; }
        set { m_buffProperty = value; }
    }

    public void Update()
    {
        m_lifeTime -= Time.deltaTime;

        if ( m_buffProperty.BuffType != BuffType.Periodic )
            return;

        // Periodic
        if ( m_perodicTime < 0.0f && m_buffEvent != null )
        {
            // With Periodic 1.0, the event fires on the first frame the countdown falls below
            // zero, about one second after creation, and the countdown then resets.
            m_buffEvent.DoEvent( m_owner, Property.Parameter1, Property.Parameter2, Property.Parameter3, 0 );

            m_perodicTime = Property.Periodic;
        }

        m_perodicTime -= Time.deltaTime;
    }
}

public class BuffManager : MonoBehaviour
{
    [SerializeField]
    private Character               m_owner;
    
    [SerializeField]
    private List<Buff>              m_buffList = new List<Buff>();
    [SerializeField]
    private AdditionalStatus        m_additionalStatus = new AdditionalStatus();

    public Character Owner
    {
	    get { return m_owner; }
	    set { m_owner = value; }
    }


    public AdditionalStatus AdditionalStatus
    {
	    get { return m_additionalStatus; }
    }

    
    private static void Update( Buff buff )
    {
        buff.Update();
    }

    private bool RemoveExpiredBuff( Buff buff )
    {
        // Expired means strictly below zero; removal also reverses the buff's stat bonus so the
        // totals stay balanced.
        bool ret = buff.LifeTime < 0.0f;
        if ( ret )
        {
            m_additionalStatus.Seperate( buff.Property );
            Owner.CalculateStatus();
        }
        return ret;
    }


    public void AddBuff( string buffName )
    {
        BuffProperty buffProperty = Table<BuffProperty>.GetProperty( buffName );
        if ( buffProperty == null )
        {
            Debug.Log( "Invalid BuffName " + buffName );
            return;
        }

        // Buffs match by property ID: re-adding one refreshes its lifetime without combining its
        // bonus again, so the same buff never stacks.
        Buff findBuff = m_buffList.Find( delegate( Buff rhs ) { return rhs.Property.ID == buffProperty.ID; } );
        if ( findBuff != null )
        {
            findBuff.LifeTime = buffProperty.LifeTime;
        }
        else
        {
            findBuff = new Buff( Owner, buffProperty );
            m_buffList.Add( findBuff );

            m_additionalStatus.Combine( findBuff.Property );
            Owner.CalculateStatus();
        }        
    }


    public void Update()
    {
        // Expired buffs are removed before ticking, so a buff whose lifetime turns negative during
        // this tick is removed on the next frame.
        m_buffList.RemoveAll( RemoveExpiredBuff );
        m_buffList.ForEach( BuffManager.Update );
    }
}
