using UnityEngine;

/// <summary>
/// Turns input (the player's virtual input, or the AI's) into the character's states: the axes move
/// it, the buttons start an attack, back attack, avoid, weapon change or skill.
/// </summary>
public class StateController : MonoBehaviour
{
    private VirtualInput m_virtualInput;
    private float m_horizontal;
    private float m_vertical;

    /// <summary>
    /// The input's axes as a move direction on the floor (x, z).
    /// </summary>
    public Vector3 Axis
    {
        get { return new Vector3(m_horizontal, 0, m_vertical); }
    }

    public void ConnectToVirtualInput(VirtualInput virtualInput)
    {
        Disconnect();
        m_virtualInput = virtualInput;
        foreach (VirtualInputState state in virtualInput.m_inputStateList)
            state.target = this;
    }

    /// <summary>
    /// Lets the virtual input go and stops moving.
    /// </summary>
    public void Disconnect()
    {
        if (null != m_virtualInput)
        {
            foreach (VirtualInputState state in m_virtualInput.m_inputStateList)
            {
                if (state.target == this)
                    state.target = null;
            }
        }
        m_virtualInput = null;
        m_horizontal = m_vertical = 0;
    }

    public void Horizontal(VirtualInputState state)
    {
        m_horizontal = state.value;
    }

    public void Vertical(VirtualInputState state)
    {
        m_vertical = state.value;
    }

    public void AIHorizontal(VirtualInputState state)
    {
        Horizontal(state);
    }

    public void AIVertical(VirtualInputState state)
    {
        Vertical(state);
    }

    public void Attack(VirtualInputState state)
    {
        StateManager stateManager = GetComponent<StateManager>();
        AttackState attack = stateManager.GetState(StateGroupType.Character, StateType.Attack) as AttackState;
        if (attack.enabled)
            attack.ReserveCombo();
        else
            Enable(StateType.Attack, ButtonState.Down == state.btnState);
    }

    public void BackAttack(VirtualInputState state)
    {
        Enable(StateType.BackAttack, ButtonState.Down == state.btnState);
    }

    public void Avoid(VirtualInputState state)
    {
        Enable(StateType.Avoid, ButtonState.Down == state.btnState);
    }

    public void ChangeWeapon(VirtualInputState state)
    {
        Enable(StateType.ChangeWeapon, ButtonState.Down == state.btnState);
    }

    /// <summary>
    /// The parameter holds the skill's ID.
    /// </summary>
    public void UseSkill(VirtualInputState state)
    {
        if (ButtonState.Down != state.btnState || !IsFree())
            return;
        SkillState skill = GetComponent<StateManager>().GetState(StateGroupType.Character, StateType.Skill) as SkillState;
        skill.Use(Table<SkillProperty>.GetProperty((int)state.parameter));
    }

    public void UseSkillSlot1(VirtualInputState state)
    {
        UseSkillSlot(0, state);
    }

    public void UseSkillSlot2(VirtualInputState state)
    {
        UseSkillSlot(1, state);
    }

    private void UseSkillSlot(int index, VirtualInputState state)
    {
        Character character = GetComponent<Character>();
        if (ButtonState.Down != state.btnState || !IsFree() || character.CurrentAvaliableSkills.Value.Count <= index)
            return;
        SkillState skill = character.StateManager.GetState(StateGroupType.Character, StateType.Skill) as SkillState;
        skill.Use(character.CurrentAvaliableSkills.Value[index]);
    }

    /// <summary>
    /// Idle and move give way to any action; the others run to their end.
    /// </summary>
    public bool IsFree()
    {
        State current = GetComponent<StateManager>().GetCurrentState(StateGroupType.Character);
        return null != current && (StateType.Idle == current.StateType || StateType.Move == current.StateType);
    }

    private void Enable(StateType type, bool condition)
    {
        if (condition && IsFree())
            GetComponent<StateManager>().EnableState(StateGroupType.Character, type);
    }
}
