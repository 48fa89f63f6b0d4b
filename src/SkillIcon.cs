using UnityEngine;

/// <summary>
/// Shows one skill's image and level in a message box.
/// </summary>
public class SkillIcon : MonoBehaviour
{
    public TextBox m_levelTextBox;
    private SkillProperty m_skillProperty;

    public SkillProperty Property
    {
        get { return m_skillProperty; }
        set { m_skillProperty = value; }
    }

    public void SetLevel()
    {
        m_levelTextBox.SetText(string.Format("Lv.{0}", m_skillProperty.Level));
    }

    public void SetIconImage()
    {
        ResourceManager.CreateImage(m_skillProperty.Icon, gameObject);
    }
}
