using UnityEngine;

/// <summary>
/// Moves the character along the input's axes at its speed, facing the way it goes; no input, idle.
/// </summary>
public class MoveState : CharacterState
{
    public override void Update()
    {
        Vector3 axis = GetComponent<StateController>().Axis;
        if (Vector3.zero == axis)
        {
            m_stateManager.EnableState(StateGroupType.Character, StateType.Idle);
            return;
        }

        Direction direction = 0 > axis.x ? Direction.Left : 0 < axis.x ? Direction.Right : m_character.GetDirection();
        if (direction != m_character.GetDirection())
        {
            m_character.SetDirection(direction);
            Play(m_animationName);
        }
        transform.position += GameUtil.MultiplyElement(axis, m_character.Speed.Value) * Time.deltaTime;
    }
}
