using UnityEngine;

/// <summary>
/// A character state that plays its clip and goes back to idle when the clip ends; avoid, damaged and
/// special damaged are this alone. An invincible state keeps its character from harm while it runs.
/// </summary>
public class CharacterState : State
{
    public string m_animationName;
    public bool m_isInvincible;

    protected Character m_character;
    private AnimationController m_animationController;

    public virtual void OnEnable()
    {
        m_character = GetComponent<Character>();
        if (m_isInvincible)
            m_character.SetInvincible(true);
        Play(m_animationName);
    }

    public virtual void OnDisable()
    {
        if (m_isInvincible)
            m_character.SetInvincible(false);
    }

    public virtual void Update()
    {
        if (!AnimationController.IsPlayAnimation())
            m_stateManager.EnableState(StateGroupType.Character, StateType.Idle);
    }

    /// <summary>
    /// The model's; kept, as a character being activated again finds no inactive child.
    /// </summary>
    protected AnimationController AnimationController
    {
        get { return m_animationController ?? (m_animationController = GetComponentInChildren<AnimationController>()); }
    }

    protected void Play(string animationName)
    {
        AnimationController.Play(animationName, m_character.GetDirection());
    }
}
