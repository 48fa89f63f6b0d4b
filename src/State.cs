using UnityEngine;

/// <summary>
/// One state of a StateManager on the same object. The current state of each group is the one
/// enabled; the others stay disabled.
/// </summary>
public class State : MonoBehaviour
{
    public StateGroupType m_group;
    public StateType m_stateType;
    public bool m_isDefault;

    protected StateManager m_stateManager;

    public StateGroupType Group
    {
        get { return m_group; }
    }

    public StateType StateType
    {
        get { return m_stateType; }
    }

    public StateManager StateManager
    {
        get { return m_stateManager; }
        set { m_stateManager = value; }
    }

    public void EnableState()
    {
        m_stateManager.EnableState(m_group, m_stateType);
    }

    public void SetDefaultState()
    {
        m_stateManager.GetState(m_group).m_defaultState = this;
    }

    /// <summary>
    /// Puts the state back to how it starts; the states that keep progress override it.
    /// </summary>
    public virtual void Reset()
    {
    }
}
