/*
 * Plays clips listed in the animation property table on the Animation component and decides, on
 * each call, how to switch. The options are a hard restart, a crossfade, a queued crossfade or a
 * rewind, and whether to first move the owner transform to where the animated child ended. Play
 * records the previous and current clip and direction, asks GetPlayType for a bit mask, then acts
 * on each set bit in order. Pause slows the current clip to near zero. Update counts the pause
 * down, resumes the clip, and finishes a queued crossfade by accumulating position once the
 * crossfade's weight reaches one.
 */
using UnityEngine;

[RequireComponent( typeof( Animation ) )]
public class AnimationController : MonoBehaviour
{
	public Transform			m_owner;

	public AnimationProperty	m_currentAnimation;
	private Direction			m_currentDirection;

	private AnimationProperty	m_previousAnimation;
	private Direction			m_previousDirection;

    private float					m_pauseTime;
    /// <summary>
    /// State slowed by Pause; it is restored to speed 1 by Resume or by a later Pause.
    /// </summary>
    private AnimationState			m_pausedAnimationState;

    /// <summary>
    /// Non-null only while a queued crossfade is pending; Update and GetPlayType clear it.
    /// </summary>
    public AnimationState			m_currentAnimationState;

	public void Play( string animationName, Direction direction, float blendingTime )
	{
		AnimationProperty property = Table<AnimationProperty>.GetProperty( animationName );

		SetCurrent( direction, property );

		// Resume
		Resume();

        int playType = GetPlayType();
        // Accumulating first moves the owner, so the new clip starts from where the previous one
        // left the child.
        if ( (playType & 0x00010000) != 0 )
            AccumulatePosition();

        // stop
        if ( (playType & 0x00000001) != 0 )
            animation.Play( m_currentAnimation.Name, PlayMode.StopAll );

        // blending
        if ( (playType & 0x00000010) != 0 )
            animation.CrossFade( m_currentAnimation.Name, blendingTime );

        // blending queued (animation changed)
        if ( (playType & 0x00000100) != 0 )
            m_currentAnimationState = animation.CrossFadeQueued( m_currentAnimation.Name, blendingTime, QueueMode.PlayNow );

        // rewind (animation name is same)
        if ( (playType & 0x00001000) != 0 )
            animation.Rewind( property.Name );
    }


	public void Play( string animationName, Direction direction )
	{
		AnimationProperty property = Table<AnimationProperty>.GetProperty( animationName );

		SetCurrent( direction, property );

        int playType = GetPlayType();
        if ( (playType & 0x00010000) != 0 )
            AccumulatePosition();

        // stop
        if ( (playType & 0x00000001) != 0 )
            animation.Play( m_currentAnimation.Name, PlayMode.StopAll );

        // blending
        if ( (playType & 0x00000010) != 0 )
            animation.CrossFade( m_currentAnimation.Name, m_currentAnimation.BlendingTime );

        // blending queued (animation changed)
        if ( (playType & 0x00000100) != 0 )
            m_currentAnimationState = animation.CrossFadeQueued( m_currentAnimation.Name, m_currentAnimation.BlendingTime, QueueMode.PlayNow );

        // rewind (animation name is same)
        if ( (playType & 0x00001000) != 0 )
            animation.Rewind( property.Name );
	}

	public void AccumulatePosition()
	{
		// Banks the child's animated offset into the owner and zeroes the child, so the character
		// keeps the ground the clip covered.
		m_owner.position = transform.position;
		transform.localPosition = Vector3.zero;
	}

	private void SetCurrent( Direction direction, AnimationProperty property )
	{
		m_previousAnimation	= m_currentAnimation;
		m_previousDirection	= m_currentDirection;

		m_currentAnimation	= property;
		m_currentDirection	= direction;
	}


    public float GetAnimationLength( string animationName )
    {
        AnimationClip clip = animation.GetClip( animationName );
        return clip.length;
    }


	public float GetBlendingTime()
	{
        if ( m_currentAnimation == null )
        {
			return 0;
        }

		return m_currentAnimation.BlendingTime;
	}


	/// <summary>
	/// GetPlayType may clear the queued state or stop all clips, so call it once per switch and
	/// only after SetCurrent.
	/// </summary>
	public int GetPlayType()
	{
        // The default is a plain crossfade, used for the very first clip and whenever no branch
        // below overrides it.
        int playType = 0x0000010;
        if (m_previousAnimation == null)
            return playType;

		// A direction change outranks a name change: any pending queued crossfade is dropped and
		// the new clip restarts with StopAll.
		if ( m_previousDirection != m_currentDirection )
        {
            m_currentAnimationState = null;
            playType = 0x0000001;
        }
		else if ( m_previousAnimation.Name == m_currentAnimation.Name )
        {
			// Same clip again: rewind it, first banking the position if the clip moves its root.
			if ( m_previousAnimation.isAccumulatedPosition )
            {
                playType = 0x00010000 |
                           0x00001000;
            }
			else
            {
                playType = 0x00001000;
            }
        }
		else
        {
            // Switching between two root-moving clips banks the position and then restarts hard.
            if ( m_previousAnimation.isAccumulatedPosition && m_currentAnimation.isAccumulatedPosition )
            {
                playType = 0x00010000 |
                           0x0000001;
            }
            else if ( m_previousAnimation.isAccumulatedPosition )
            {
                // Leaving a root-moving clip queues the crossfade and keeps its state, so Update
                // banks the position once the new clip has full weight.
                playType = 0x00000100;
            }
            else
            {
                // A queued crossfade that is still pending is cut off: everything stops, the
                // position is banked and a plain crossfade follows. Otherwise the default
                // crossfade stays.
                if ( m_currentAnimationState != null )
                {
                    animation.Stop();
                    playType = 0x00010000 |
                               0x00000010;
                }
            }
        }

		return playType;
	}


	public void Pause( float pauseTime )
	{
        // Zero means no pause, and any earlier pause is left as it is.
        if ( pauseTime == 0.0f )
            return;

		if ( m_pausedAnimationState != null )
		{
			m_pausedAnimationState.speed = 1f;
		}

        m_pausedAnimationState = gameObject.animation[ m_currentAnimation.Name ];
		m_pausedAnimationState.speed = 0.00001f;
        // Overwrites any remaining countdown; for example, Pause(0.2) while 0.1 remains leaves
        // 0.2.
        m_pauseTime = pauseTime;
	}

    public void Resume()
    {
        if ( m_pausedAnimationState != null )
        {
            m_pausedAnimationState.speed = 1f;
            m_pausedAnimationState = null;
        }
    }


    public bool IsPlayAnimation()
    {
        return animation.isPlaying;
    }


	public void Start()
	{
        m_currentAnimation      = null;
        m_previousAnimation     = null;
	}


	public void Update()
	{
        if ( m_pauseTime > 0.0f )
        {
            m_pauseTime -= Time.deltaTime;
            // Resume runs on the first frame the countdown drops below zero; the value then stays
            // negative until the next Pause.
            if ( m_pauseTime < 0.0f )
            {
                Resume();
            }
        }

		// A weight of exactly 1 marks the end of a queued crossfade; the position is banked once
		// and the state cleared so the banking is not repeated.
		if ( m_currentAnimationState != null && m_currentAnimationState.weight == 1.0f )
		{
			AccumulatePosition();
			m_currentAnimationState = null;
		}
	}
}
