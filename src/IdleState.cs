using UnityEngine;

/// <summary>
/// Stands still; a move input starts moving.
/// </summary>
public class IdleState : CharacterState
{
    public override void Update()
    {
        if (Vector3.zero != GetComponent<StateController>().Axis)
            m_stateManager.EnableState(StateGroupType.Character, StateType.Move);
    }
}
