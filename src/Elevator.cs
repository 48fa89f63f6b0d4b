using UnityEngine;

/// <summary>
/// The elevator dropped when a tower stage is clear: once the knight stands in its collider it
/// tells the play screen, once.
/// </summary>
public class Elevator : MonoBehaviour
{
    private GamePlay m_target;

    public GamePlay Target
    {
        get { return m_target; }
        set { m_target = value; }
    }

    public void Update()
    {
        if (collider.bounds.Contains(m_target.Player.transform.position))
        {
            enabled = false;
            m_target.TakeElevator();
        }
    }
}
