using System.Collections.Generic;

/// <summary>
/// The states of one group of a StateManager and which of them is current.
/// </summary>
public class StateGroup
{
    public List<State> m_stateGroup = new List<State>();
    public State m_currentState;
    public State m_defaultState;
}
