using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks to buy an item: a title, rows of the item's bonuses, the item and its skills. The OK
/// button, a child of the box, calls the shop's Buy with the item.
/// </summary>
public class BuyMessageBox : MonoBehaviour
{
    public TextBox m_titleMessage1;
    public List<TextBox> m_rows = new List<TextBox>();
    public ItemIcon m_itemIcon;
    public SkillIcon m_skillIcon1;
    public SkillIcon m_skillIcon2;
    public Button m_okButton;

    public TextBox TitleMessage1
    {
        get { return m_titleMessage1; }
    }
    public ItemIcon ItemIcon
    {
        get { return m_itemIcon; }
    }
    public SkillIcon SkillIcon1
    {
        get { return m_skillIcon1; }
    }
    public SkillIcon SkillIcon2
    {
        get { return m_skillIcon2; }
    }
    public Button OKButton
    {
        get { return m_okButton; }
    }

    public void SetText(int row, string text)
    {
        m_rows[row].SetText(text);
    }
}
