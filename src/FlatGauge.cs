using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of point marks: as many show as the points, at most the maximum.
/// </summary>
public class FlatGauge : MonoBehaviour
{
	public List<GameObject> m_points = new List<GameObject>();

	private int m_maxPoint;
	private int m_point;

	public void SetMaxPoint(int maxPoint)
	{
		m_maxPoint = maxPoint;
		UpdatePoints();
	}

	public void SetPoint(int point)
	{
		m_point = point;
		UpdatePoints();
	}

	private void UpdatePoints()
	{
		for (int i = 0; i < m_points.Count; ++i)
		{
			GameUtil.SetActiveGameObject(m_points[i], i < Mathf.Min(m_point, m_maxPoint));
		}
	}
}
