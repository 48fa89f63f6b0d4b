/*
 * Base for touchable UI elements drawn by an Image component found on m_image. Start builds the
 * image through CreateControl when none is assigned, caches its Image, and derives the offset and
 * center once. HitTest accepts a touch only when the object, component, enabled flag and renderer
 * are all on and the image's world rect contains the current position. Update repaints with the
 * default color when that color changes, or with the disable color every frame while disabled.
 */
using UnityEngine;

public abstract class TouchableUI : Touchable
{
	public string m_imageName; 
	[SerializeField] protected GameObject m_image   = null;	///< 텍스쳐 이름은 여러개가 될 수 있으므로 이미지를 가져온다.
    protected Image m_touchableImage  = null;
	[HideInInspector] public Vector3 m_offset = Vector3.zero;
	[HideInInspector] public Vector3 m_centerPos = Vector3.zero;
	
	
	//UI의 상태에 따른 색상 값
	public Color m_defaultColor = new Color(1f,1f,1f,1f);
	public Color m_pressedColor = new Color(1f,1f,1f,0.392f);
	public Color m_disableColor = Color.white;
	private Color m_oldDefaultColor;
	
	public GameObject Image {
		get { return m_image; }
		set { m_image = value; }
	}
	
	public string ImageName {
		get { return m_imageName; }
		set { m_imageName = value; }
	}
	
	public float Width {
		get { return m_touchableImage.Rect.width; }
	}
	
	public float Height {
		get { return m_touchableImage.Rect.height; }
	}
	
	public Image TouchableImage {
		get { return m_touchableImage; }
	}
	
	
	public override bool HitTest(TouchResult touchResult) {
		//비활성화 혹은 컴포넌트를 비활성화하면 이벤트 중지 
		 if(false == gameObject.active) return false; 
		 if(false == this.enabled) return false; 
		//update되기 전에 hittest해야 하기 때문에 체크해 줌. update밖에서 체크하자.
		 if(false == IsEnable) return false; 
 
		//보이지 않는 것은 이벤트도 중지
		if(false == m_touchableImage.renderer.enabled) return false;

		Rect imageRect = m_touchableImage.GetRectInWorld(); 
		return imageRect.Contains(touchResult.m_currentPos); 
	}
	
	public Vector3 GetOffset() {
		return m_offset;
	}
	
	public Vector3 GetCenterPos() {
		return m_centerPos;
	}


    public override void SetEnable(bool isEnable)
    {
		base.SetEnable(isEnable);
		// Black differs from most default colors, so the next Update sees a change and repaints
		// with m_defaultColor; a default that is itself black would not be repainted.
		if(isEnable) m_oldDefaultColor = Color.black;//Update에서 변경된다.
    }

	// Use this for initialization
	public virtual void Start () {
		if(null == m_image) CreateControl(this);
		
		m_touchableImage = m_image.GetComponent<Image>();
		// The offset is half the image size: a 100 by 40 rect gives (50, 20, 0). m_centerPos is
		// not recomputed if the object moves later.
		m_offset = new Vector3(m_touchableImage.Rect.width / 2.0f, m_touchableImage.Rect.height / 2.0f, 0);
		m_centerPos = this.transform.position + m_offset;
		m_oldDefaultColor = m_defaultColor;

	}
	
	//텍스쳐 색에 따른 버튼의 동작을 구분하는 예이다.
	public virtual void Update() {
		if(true == IsEnable) {
			if(m_oldDefaultColor != m_defaultColor) {
				m_oldDefaultColor = m_defaultColor;
				m_touchableImage.SetColor(m_defaultColor); 			
			}
		} else {
			m_touchableImage.SetColor(m_disableColor);
		}
	}	
	
	
	public static void CreateControl(TouchableUI touchableUI) {
		if(null != touchableUI.Image) GameObject.DestroyImmediate(touchableUI.Image);
		touchableUI.Image = ResourceManager.CreateImage(touchableUI.m_imageName,touchableUI.gameObject);
		touchableUI.m_touchableImage = touchableUI.Image.GetComponent<Image>();
	}
}
