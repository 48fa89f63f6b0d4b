using UnityEngine;

/// <summary>
/// Keeps the camera at a fixed offset from its target, so the target stays in view.
/// </summary>
public class CameraScroll3D : MonoBehaviour
{
    [SerializeField] private Vector3 m_offset = new Vector3(0, 1, -5);
    private Transform m_target;

    public Transform Target
    {
        get { return m_target; }
        set { m_target = value; }
    }

    public void Update()
    {
        transform.position = m_target.position + m_offset;
    }
}
