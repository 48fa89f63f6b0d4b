using UnityEngine;

/// <summary>
/// A bar scaled to value / maximum along the direction of its type.
/// </summary>
public class Gauge : MonoBehaviour
{
	public GameObject m_bar;
	public GaugeType m_gaugeType = GaugeType.LeftRight;

	private float m_maxValue = 1f;
	private float m_value;

	public void SetMaxValue(float maxValue)
	{
		m_maxValue = maxValue;
		UpdateBar();
	}

	public void SetValue(float value)
	{
		m_value = value;
		UpdateBar();
	}

	private void UpdateBar()
	{
		float ratio = Mathf.Clamp01(m_value / m_maxValue);
		Vector3 scale = m_bar.transform.localScale;
		if (GaugeType.LeftRight == m_gaugeType || GaugeType.RightLeft == m_gaugeType) scale.x = ratio;
		else scale.y = ratio;
		m_bar.transform.localScale = scale;
	}
}
