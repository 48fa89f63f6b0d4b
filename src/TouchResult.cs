/*
 * Carries the state of one press from begin to end: the touchables hit, the world positions and
 * per-frame delta, whether drag start fired, and an optional vehicle object.
 */
using UnityEngine;

public class TouchResult {
	public Touchable m_beganTouchable;
	public Touchable m_endedTouchable;
	
	public int m_fingerId = -1;
	public Vector3 m_beginPos = Vector3.zero;
	public Vector3 m_currentPos = Vector3.zero;
	public Vector3 m_previousPos = Vector3.zero;
	public Vector3 m_deltaPos = Vector3.zero;
	public bool m_isDragStart = false;	///<드래그 시작이 호출되었는가?
	public GameObject m_vehicle;	//CarryableObject일 때 실체가 없는 운반체의 표현체
	
	
	/// <summary>
	/// Leaves m_beginPos and m_previousPos untouched.
	/// </summary>
	public void Reset() {
		m_fingerId = -1;
		m_currentPos = Vector3.zero;
		m_deltaPos = Vector3.zero;
		m_beganTouchable = null;
		m_endedTouchable = null;
		m_isDragStart = false;
		if(null != m_vehicle) {
			MonoBehaviour.Destroy(m_vehicle);
		}
	}
}
