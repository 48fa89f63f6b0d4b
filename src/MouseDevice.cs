using UnityEngine;

public class MouseDevice : InputDevice
{
	/// <summary>
	/// Window in seconds within which a second press on the same Touchable counts as a double
	/// touch.
	/// </summary>
	public const float DblTouchTime = 0.5f;	///<시간 안에 두번 누르면 DblTouch 이벤트 처리
	
	public Touchable m_lastTouchable;	///<두번 누르기를 했을 때 DblTouch의 이벤트 대상(이미지)
	public Camera m_camera;	
	public float m_dblTouchTime = DblTouchTime;	///<이 시간 안에 터치를 다시하면 DblTouch로 인식됨
	public TouchResult m_touchResult = new TouchResult();	///<터치 결과 상태 값, 전자 기기마다 다른 정보는 여기 추가

    	
	public MouseDevice() : base(InputDeviceType.Mouse) {}
	
	protected void OnLeftBtnDown() {
		// Touchables are sorted by ascending z just before this runs, so Find returns the hit with
		// the lowest z.
		Touchable targetTouchable = Touchable.Touchables.Find( (rhs) => { return rhs.HitTest(m_touchResult); } );
		if(null == targetTouchable) return;
		
		// The first press only records the target and restarts the timer. A second press on the
		// same target before Update clears m_lastTouchable fires DblTouch before TouchBegin.
		if(null == m_lastTouchable) {
			m_lastTouchable = targetTouchable;
			m_dblTouchTime = DblTouchTime;
		} else if(m_lastTouchable == targetTouchable) {
			m_lastTouchable.DblTouch(m_touchResult);
		}

		// The press position is kept for the whole gesture. Reset does not clear it, so it holds
		// until the next press.
		m_touchResult.m_beginPos = m_touchResult.m_currentPos;

		targetTouchable.TouchBegin(m_touchResult);
		
		m_touchResult.m_beganTouchable = targetTouchable;
	}
	
	protected void OnLeftBtnUp() {
		// A release with no recorded press, such as one that started off every Touchable, is
		// ignored.
		if(null == m_touchResult.m_beganTouchable) return;
		
		Touchable end = Touchable.Touchables.Find( (rhs) => { return rhs.HitTest(m_touchResult); } );
		
		// m_endedTouchable may be null or differ from the began target. TouchEnd gets both and
		// decides what a release elsewhere means.
		m_touchResult.m_endedTouchable = end;
			
		m_touchResult.m_beganTouchable.TouchEnd(m_touchResult);
		// Reset runs after TouchEnd so the handler still sees the began and ended targets.
		m_touchResult.Reset();
		
		
	}
	
	protected void OnLeftBtnPressed() {
		if(null == m_touchResult.m_beganTouchable) return;
		
		// A held button that has not moved this frame sends neither DragStart nor TouchMove.
		if(m_touchResult.m_deltaPos.magnitude == 0) return;	//움직이지 않았다면 이벤트 x
		
		//이전에 한번도 시작된 드래그가 호출되지 않았다면 드래그 시작 이벤트 호출
		if(m_touchResult.m_isDragStart == false) {
			m_touchResult.m_isDragStart = true;
			m_touchResult.m_beganTouchable.DragStart(m_touchResult);
		}

		m_touchResult.m_beganTouchable.TouchMove(m_touchResult);
	}
	
	private void UpdateMouse() {
		bool isDown = Input.GetMouseButtonDown(0);
		bool isUp = Input.GetMouseButtonUp(0);
		bool isPressed = Input.GetMouseButton(0);
		// With the button idle, the sort and the position update are skipped.
		if(false == isDown && false == isUp && false == isPressed) return;
	
		Touchable.SortTouchables();
		m_touchResult.m_currentPos = m_camera.ScreenToWorldPoint(Input.mousePosition);
		// Depth is dropped so only screen-plane x and y are compared.
		m_touchResult.m_currentPos.z = 0;
		// The delta is measured against the position stored at the end of the previous handled
		// frame.
		m_touchResult.m_deltaPos = m_touchResult.m_currentPos - m_touchResult.m_previousPos;
		
		
		if(isDown) OnLeftBtnDown();
		else if(isUp) OnLeftBtnUp();
		else if(isPressed) OnLeftBtnPressed();

		// This is stored after the handlers so that they see this frame's delta.
		m_touchResult.m_previousPos = m_touchResult.m_currentPos;
	}
			
	 public void Start () {
		//Android, IPhone에서는 이 컴포넌트가 필요없다.
		if(RuntimePlatform.Android == Application.platform || RuntimePlatform.IPhonePlayer == Application.platform) {
			enabled = false;
		}
	}
	
	 public void Update () {
		//터치결과 좌표를 갱신
	
		if(m_dblTouchTime <= 0) m_lastTouchable = null;
		
		UpdateMouse();
		
		//더블터치 시간을 갱신
		m_dblTouchTime -= Time.deltaTime;
	}
}
