using UnityEngine;

/// <summary>
/// A weapon trail drawn by its renderer; an auto destructing trail goes when it is disabled.
/// </summary>
public class Trail : MonoBehaviour
{
    private bool m_isAutoDestruct;

    public bool IsAutoDestruct
    {
        get { return m_isAutoDestruct; }
        set { m_isAutoDestruct = value; }
    }

    public void EnableTrail()
    {
        renderer.enabled = true;
    }

    public void DisableTrail()
    {
        renderer.enabled = false;
        if (m_isAutoDestruct)
            Destroy(gameObject);
    }
}
