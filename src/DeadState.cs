using UnityEngine;

/// <summary>
/// Plays the death, stops the AI, and when the clip ends shows the dead effect and deactivates the
/// character (the generator may then reuse it).
/// </summary>
public class DeadState : CharacterState
{
    public override void OnEnable()
    {
        base.OnEnable();
        m_stateManager.DisableAllState(StateGroupType.AI);
    }

    public override void Update()
    {
        if (AnimationController.IsPlayAnimation())
            return;

        string deadEffect = m_character.Property.DeadEffect;
        if ("None" != deadEffect)
            GameObjectGenerator.Instance.GenerateEffect(deadEffect, transform.position, Vector3.zero);
        GameUtil.SetActiveGameObject(gameObject, false);
    }
}
