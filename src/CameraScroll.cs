using UnityEngine;

/// <summary>
/// Follows its target at m_offset from it, closing m_smoothness of the gap each second.
/// </summary>
public class CameraScroll : MonoBehaviour
{
    public Vector3 m_offset;
    public float m_smoothness = 5;

    private Transform m_target;

    public void SetTargetAtOnce(Transform target)
    {
        m_target = target;
        transform.position = target.position + m_offset;
    }

    public void Update()
    {
        if (null != m_target)
            transform.position = Vector3.Lerp(transform.position, m_target.position + m_offset, m_smoothness * Time.deltaTime);
    }
}
