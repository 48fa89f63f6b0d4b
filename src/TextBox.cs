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
	/// Seconds as m:ss.ff between the prefix and the suffix, e.g. 75.5 gives "1:15.50" and -11.57 gives "-0:11.57".
	/// </summary>
	public void SetTextByTime(string prefix, float seconds, string suffix = "")
	{
		string sign = seconds < 0 ? "-" : "";
		seconds = Mathf.Abs(seconds);
		m_text = string.Format("{0}{1}{2}:{3:00.00}{4}", prefix, sign, (int)(seconds / 60), seconds % 60, suffix);
	}
}
