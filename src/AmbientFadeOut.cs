using UnityEngine;

/// <summary>
/// Takes the ambient light down to black over m_lifeTime seconds, then removes its object.
/// </summary>
public class AmbientFadeOut : AmbientFadeIn
{
    public AmbientFadeOut()
    {
        m_from = Color.white;
        m_to = Color.black;
    }
}
