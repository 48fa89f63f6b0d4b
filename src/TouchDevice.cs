using UnityEngine;

/// <summary>
/// The MouseDevice's gestures made by touches, on Android and iPhone where the MouseDevice turns itself off:
/// one gesture at a time, followed by its finger id from its begin to its end.
/// </summary>
public class TouchDevice : MouseDevice
{
	// Unlike the MouseDevice, it stays on for every platform.
	public new void Start() {
	}

	private void UpdateTouch() {
		foreach(Touch touch in Input.touches) {
			// With no gesture under way a beginning touch starts one; during one, only its finger counts.
			bool isBegan = TouchPhase.Began == touch.phase;
			if(-1 == m_touchResult.m_fingerId ? false == isBegan : touch.fingerId != m_touchResult.m_fingerId) continue;

			Touchable.SortTouchables();
			m_touchResult.m_currentPos = m_camera.ScreenToWorldPoint(touch.position);
			m_touchResult.m_currentPos.z = 0;
			m_touchResult.m_deltaPos = m_touchResult.m_currentPos - m_touchResult.m_previousPos;

			if(isBegan) {
				OnLeftBtnDown();
				// A touch that begins off every Touchable is not followed.
				if(null != m_touchResult.m_beganTouchable) m_touchResult.m_fingerId = touch.fingerId;
			}
			// The release resets the finger id, so the next beginning touch starts a gesture.
			else if(TouchPhase.Ended == touch.phase || TouchPhase.Canceled == touch.phase) OnLeftBtnUp();
			else OnLeftBtnPressed();

			m_touchResult.m_previousPos = m_touchResult.m_currentPos;
			return;
		}
	}

	public new void Update() {
		if(m_dblTouchTime <= 0) m_lastTouchable = null;

		UpdateTouch();

		m_dblTouchTime -= Time.deltaTime;
	}
}
