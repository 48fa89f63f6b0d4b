using UnityEngine;

/// <summary>
/// Sets the text a message effect shows.
/// </summary>
public class TextSetter : MonoBehaviour
{
	public string m_text;

	public void SetText(string text)
	{
		m_text = text;
	}
}
