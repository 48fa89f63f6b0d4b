using UnityEngine;

/// <summary>
/// A line of text of the UI.
/// </summary>
public class TextBox : MonoBehaviour
{
	public string m_text;

	public string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}

	public void SetText(string text)
	{
		m_text = text;
	}

	public void SetTextByInt(int value)
	{
		m_text = value.ToString();
	}

	/// <summary>
	/// Seconds as m:ss.ff between the prefix and the suffix, e.g. 75.5 gives "1:15.50".
	/// </summary>
	public void SetTextByTime(string prefix, float seconds, string suffix = "")
	{
		m_text = string.Format("{0}{1}:{2:00.00}{3}", prefix, (int)(seconds / 60), seconds % 60, suffix);
	}
}
