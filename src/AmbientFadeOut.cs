using UnityEngine;

/// <summary>
/// Takes the ambient light down to black over m_lifeTime seconds, then removes its object.
/// </summary>
public class AmbientFadeOut : MonoBehaviour
{
    public float m_lifeTime;
    private float m_time;

    public void Update()
    {
        m_time += Time.deltaTime;
        RenderSettings.ambientLight = Color.Lerp(Color.white, Color.black, m_time / m_lifeTime);

        if (m_time >= m_lifeTime)
        {
            Destroy(gameObject);
        }
    }
}
