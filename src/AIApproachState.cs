using UnityEngine;

/// <summary>
/// Walks the character through its MoveController to its weapon's attack range beside the target,
/// then hands back to the AI's idle state.
/// </summary>
public class AIApproachState : State
{
    public void OnEnable()
    {
        Character character = GetComponent<Character>();
        Character target = AIIdleState.FindTarget(character);
        MoveController moveController = GetComponent<MoveController>();
        moveController.Reset();
        if (null == target)
            return;

        WeaponTypeProperty weapon = character.WeaponTypeProperty;
        float range = (weapon.MinAttackRange + weapon.MaxAttackRange) / 2;
        Vector3 position = target.transform.position;
        position.x += transform.position.x < position.x ? -range : range;
        moveController.PushPosition(position);
    }

    public void OnDisable()
    {
        GetComponent<MoveController>().Reset();
    }

    public void Update()
    {
        MoveController moveController = GetComponent<MoveController>();
        if (moveController.IsEmptyTarget() && 0 == moveController.m_reservedPositionList.Count)
            m_stateManager.EnableState(StateGroupType.AI, StateType.AIIdle);
    }
}
