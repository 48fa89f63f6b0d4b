using UnityEngine;

/// <summary>
/// Asks to unlock a weapon slot for its price in gold.
/// </summary>
public class UnLockWeaponslotMessageBox : MonoBehaviour
{
    public Button m_okButton;
    public TextBox m_titleMessage1;
    public TextBox m_titleMessage2;
    public TextBox m_priceText;

    public Button OKButton
    {
        get { return m_okButton; }
    }
    public TextBox TitleMessage1
    {
        get { return m_titleMessage1; }
    }
    public TextBox TitleMessage2
    {
        get { return m_titleMessage2; }
    }
    public int Price
    {
        set { m_priceText.SetText(string.Format("{0} G", value)); }
    }
}
