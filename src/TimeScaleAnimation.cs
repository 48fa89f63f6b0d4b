/*
 * Applies the serialized time scale to the global Time.timeScale whenever it changes.
 */
using UnityEngine;


[RequireComponent (typeof(Animation))]
public class TimeScaleAnimation : MonoBehaviour
{
    [SerializeField]
    private float m_timeScale = 1.0f;

    /// <summary>
    /// Starts at 1, so an unchanged 1.0 is never written.
    /// </summary>
    private float m_previousTimeScale = 1.0f;

    public void Update ()
    {
        if (m_previousTimeScale != m_timeScale) {
            Time.timeScale = m_timeScale;
            m_previousTimeScale = m_timeScale;
        }
    }
}
