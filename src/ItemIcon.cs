/*
 * Shows one item as a clickable icon: level text, price or cubic-count text, an image button, and
 * optional disabled and cubic-mark overlays instantiated from UI prefabs. The owning slot assigns
 * Property right after instantiation. It then calls the public SetLevel and SetIconImage and the
 * show/hide methods, each of which reads the assigned ItemProperty. Awake runs during
 * instantiation, before Property is set, and only blanks the price box; Start later copies the
 * property into the button's parameter.
 */
using UnityEngine;

public class ItemIcon : MonoBehaviour 
{
    [SerializeField]
    private int m_index;
    [SerializeField]    
    private ItemProperty m_itemProperty;
    
    public TextBox m_levelTextBox;
    public TextBox m_priceTextBox;
    
    public RadioButton m_imageButton;
    
    public string m_disableImageName;
    public GameObject m_disableImage;
    
    public string m_cubicImageName;
    public GameObject m_cubicImage;

    public ItemProperty Property
    {
        get { return m_itemProperty; }
        set { m_itemProperty = value; }
    }    
    public RadioButton RadioButton
    {
        get { return m_imageButton; }
    }
    public string Action
    {
        set { m_imageButton.Action = value; }
    }
    
    private void SetLevel(int level)
    {
        if(null == m_levelTextBox)
            return;

        // A level of 0 shows no text; any other value shows as "Lv." followed by the number, so 3
        // gives "Lv.3".
        if(level == 0)
        {
            m_levelTextBox.SetText(string.Empty);
        }
        else
        {
            string levelText = string.Format("Lv.{0}", level);
            m_levelTextBox.SetText(levelText);
        }
    }
    
    private void SetPrice(int price)
    {
        // A zero price clears the price box. Awake calls this with 0.
        if(price == 0)
        {
            m_priceTextBox.SetText(string.Empty);
        }
        else
        {
            // For example, 150 shows as "150 G".
            string priceText = string.Format("{0} G", price);
            m_priceTextBox.SetText(priceText);
        }
    }  
    
    private void SetCubic(int cubicCount)
    {
        if(cubicCount == 0)
        {
            m_levelTextBox.SetText(string.Empty);
        }
        else
        {
            // A non-zero count shows as the bare number in the price box, adds the cubic mark, and
            // moves the box 25 units left. HideCubicMark moves it back by the same 25.
            string cubicCountText = string.Format("{0}", cubicCount);
            m_priceTextBox.Text = cubicCountText;
            ShowCubicMark();
            Vector3 pos = m_priceTextBox.transform.localPosition;
            pos.x -= 25;
            m_priceTextBox.transform.localPosition = pos;
        }
    }  


    private void SetIconImage(string imageName)
    {
        if(null == m_imageButton)
            return;

        // The control is rebuilt only when the image name changes, so repeated calls with the same
        // icon leave it alone.
        if(imageName != m_imageButton.ImageName)
        {
            m_imageButton.ImageName = imageName;
            TouchableUI.CreateControl(m_imageButton);
        }
    }
    
    public void SetLevel()
    {
        SetLevel(m_itemProperty.Level);    
    }
    public void SetPrice()
    {
        // A positive cubic price takes priority over the normal price.
        if(m_itemProperty.priceOfCubic > 0)
            SetCubic(m_itemProperty.priceOfCubic);
        else
            SetPrice(m_itemProperty.Price);
    }
    public void SetIconImage()
    {
        SetIconImage(m_itemProperty.Icon);
    }

    public void Awake()
    {
        SetPrice(0);
    }

    public void Start()
    {
        this.RadioButton.Parameter.parameter1 = m_itemProperty;
    }
    
    public void DisableIcon()
    {
        GameObject prefab = ResourceManager.Instance.RetrieveUI(m_disableImageName);
        
        // Each call creates a new overlay in place of any earlier one.
        if(null != m_disableImage)
            Destroy(m_disableImage);
        m_disableImage = Instantiate(prefab) as GameObject;
        
        // The prefab's own local offset and rotation are read before reparenting and written back
        // after. Setting parent keeps the world pose, so reapplying them makes them relative to
        // this icon.
        Vector3 position = m_disableImage.transform.localPosition;
        Quaternion rotation = m_disableImage.transform.localRotation;
        m_disableImage.transform.parent = this.gameObject.transform;
        m_disableImage.transform.localPosition = position;
        m_disableImage.transform.localRotation = rotation;
        m_disableImage.transform.localScale = Vector3.one;

        RadioButton.Disable();
    }
    public void EnableIcon()
    {
        // This returns early when there is no disable overlay, so the button is re-enabled only
        // after DisableIcon has run.
        if(null == m_disableImage)
            return;
        
        Destroy(m_disableImage);        
        RadioButton.Enable();
    }
    public void ShowIcon()
    {
        GameUtil.SetActiveGameObject(this.gameObject, true);
        
        // The overlay's own active flag is kept in step with the icon.
        if(null != m_disableImage)        
            GameUtil.SetActiveGameObject(m_disableImage, true);
    }
    public void HideIcon()
    {
        GameUtil.SetActiveGameObject(this.gameObject, false);
        
        if(null != m_disableImage)
            GameUtil.SetActiveGameObject(m_disableImage, false);
    }
    
    public void ShowCubicMark()
    {
        GameObject prefab = ResourceManager.Instance.RetrieveUI(m_cubicImageName);
        
        m_cubicImage = Instantiate(prefab) as GameObject;
        
        Vector3 position = m_cubicImage.transform.localPosition;
        Quaternion rotation = m_cubicImage.transform.localRotation;
        m_cubicImage.transform.parent = this.gameObject.transform;
        // The same reapply as in DisableIcon, with the mark placed one unit lower in z than its
        // prefab offset.
        position.z--;
        m_cubicImage.transform.localPosition = position;
        m_cubicImage.transform.localRotation = rotation;
        m_cubicImage.transform.localScale = Vector3.one;
    }
    public void HideCubicMark()
    {
        // The 25-unit shift is undone only when a mark exists, matching the shift SetCubic made
        // when it called ShowCubicMark.
        if(null != m_cubicImage)
        {
           Vector3 pos = m_priceTextBox.transform.localPosition;
            pos.x += 25;
            m_priceTextBox.transform.localPosition = pos;
            Destroy(m_cubicImage);
        }
    }
}
