using UnityEngine;

/// <summary>
/// A Button that a touch released on it checks or unchecks before it sends its action; the check
/// mark shows the state.
/// </summary>
public class CheckBox : Button
{
	public GameObject m_checkImage;

	private bool m_checked;

	public bool Checked
	{
		get { return m_checked; }
	}

	public void SetChecked(bool isChecked)
	{
		m_checked = isChecked;
		GameUtil.SetActiveGameObject(m_checkImage, isChecked);
	}

	public override void TouchEnd(TouchResult touchResult)
	{
		if (this == touchResult.m_endedTouchable) SetChecked(!m_checked);
		base.TouchEnd(touchResult);
	}
}
