/*
 * Sorts the State components of its object into groups by State.Group and switches the current
 * state of each group. RegisterState has to run before the other calls: it collects the states,
 * disables them all and notes each group's default. EnableState disables the group's current state
 * before enabling the new one. Lookups give null for a group with no registered state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the State components of its object by group. Enabling a state disables the current state
/// of its group.
/// </summary>
public class StateManager : MonoBehaviour
{
    private Dictionary<StateGroupType, StateGroup> m_groups = new Dictionary<StateGroupType, StateGroup>();

    public void RegisterState()
    {
        // Clearing first lets a later call rebuild the groups without adding states twice.
        m_groups.Clear();

        foreach (State state in GetComponents<State>())
        {
            StateGroup group = GetState(state.Group);
            if (null == group)
            {
                group = new StateGroup();
                m_groups.Add(state.Group, group);
            }

            state.StateManager = this;
            // Every state starts disabled, and none is current until EnableState or
            // EnableDefaultState runs.
            state.enabled = false;
            group.m_stateGroup.Add(state);
            // If a group has several defaults, the last one found wins.
            if (state.m_isDefault) group.m_defaultState = state;
        }
    }

    public StateGroup GetState(StateGroupType groupType)
    {
        StateGroup group;
        m_groups.TryGetValue(groupType, out group);
        return group;
    }

    public State GetState(StateGroupType groupType, StateType stateType)
    {
        StateGroup group = GetState(groupType);
        if (null == group) return null;

        return group.m_stateGroup.Find(rhs => rhs.StateType == stateType);
    }

    public State GetCurrentState(StateGroupType groupType)
    {
        StateGroup group = GetState(groupType);
        return null == group ? null : group.m_currentState;
    }

    public bool IsEnable(StateGroupType groupType, StateType stateType)
    {
        State state = GetCurrentState(groupType);
        return null != state && state.StateType == stateType && state.enabled;
    }

    public void EnableState(StateGroupType groupType, StateType stateType)
    {
        StateGroup group = GetState(groupType);
        State state = GetState(groupType, stateType);
        if (null == state) return;

        // Asking for the state that is already current disables it and enables it again, so its
        // OnEnable runs once more.
        if (null != group.m_currentState) group.m_currentState.enabled = false;

        group.m_currentState = state;
        state.enabled = true;
    }

    public void EnableDefaultState(StateGroupType groupType)
    {
        StateGroup group = GetState(groupType);
        if (null == group || null == group.m_defaultState) return;

        EnableState(groupType, group.m_defaultState.StateType);
    }

    public void DisableAllState(StateGroupType groupType)
    {
        StateGroup group = GetState(groupType);
        if (null == group) return;

        foreach (State state in group.m_stateGroup) state.enabled = false;
        // With nothing current, GetCurrentState returns null and StateController.IsFree is false.
        group.m_currentState = null;
    }
}
