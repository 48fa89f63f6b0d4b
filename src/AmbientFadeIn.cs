using UnityEngine;

/// <summary>
/// Brings the ambient light up from black over m_lifeTime seconds, then removes its object.
/// </summary>
public class AmbientFadeIn : MonoBehaviour
{
    public float m_lifeTime;
    protected Color m_from = Color.black;
    protected Color m_to = Color.white;
    private float m_time;

    public void Update()
    {
        m_time += Time.deltaTime;
        RenderSettings.ambientLight = Color.Lerp(m_from, m_to, m_time / m_lifeTime);

        if (m_time >= m_lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
