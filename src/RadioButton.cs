using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Button of a group of which one holds the focus: the one last released on. With the DragOut
/// option a drag released off it sends the drag-out action; released on a radio button with the
/// DragIn option, that button's drag-in action gets this button's parameter.
/// </summary>
public class RadioButton : Button
{
	public List<RadioButton> m_group;
	public TouchableOption m_option = TouchableOption.None;
	public string m_dragOutAction;
	public MonoBehaviour m_dragOutTarget;
	public string m_dragInAction;
	public MonoBehaviour m_dragInTarget;
	private bool m_isFocus;

	public List<RadioButton> Group
	{
		get { return m_group; }
		set { m_group = value; }
	}

	public bool IsFocus
	{
		get { return m_isFocus; }
	}

	public TouchableOption Option
	{
		get { return m_option; }
		set { m_option = value; }
	}

	public string DragOutAction
	{
		set { m_dragOutAction = value; }
	}

	public MonoBehaviour DragOutTarget
	{
		set { m_dragOutTarget = value; }
	}

	public string DragInAction
	{
		set { m_dragInAction = value; }
	}

	public MonoBehaviour DragInTarget
	{
		set { m_dragInTarget = value; }
	}

	/// <summary>
	/// Buttons under the same top object are of one panel.
	/// </summary>
	public Transform Root
	{
		get { return transform.root; }
	}

	public void Initialize()
	{
		SetFocus(false);
	}

	/// <summary>
	/// Focusing a button takes the focus from the others of its group. A button that gains the
	/// focus sends its action, as a tab does when it is chosen.
	/// </summary>
	public void SetFocus(bool isFocus)
	{
		bool isGained = isFocus && !m_isFocus;
		if (isFocus && null != m_group)
		{
			foreach (RadioButton button in m_group) button.m_isFocus = false;
		}
		m_isFocus = isFocus;

		if (isGained && null != m_target)
		{
			m_parameter.owner = this;
			m_target.SendMessage(m_action, m_parameter);
		}
	}

	public override void TouchEnd(TouchResult touchResult)
	{
		if (this == touchResult.m_endedTouchable)
		{
			if (m_isFocus) base.TouchEnd(touchResult);
			else
			{
				m_touchableImage.SetColor(m_defaultColor);
				m_parameter.to = this;
				m_parameter.delta = touchResult.m_deltaPos;
				SetFocus(true);
			}
			return;
		}

		base.TouchEnd(touchResult);
		if (0 != (m_option & TouchableOption.DragOut)) SendAction(m_dragOutTarget, m_dragOutAction, touchResult);

		RadioButton to = touchResult.m_endedTouchable as RadioButton;
		if (null != to && 0 != (to.m_option & TouchableOption.DragIn)) SendAction(to.m_dragInTarget, to.m_dragInAction, touchResult);
	}

	/// <summary>
	/// The focused button keeps the pressed colour.
	/// </summary>
	public override void Update()
	{
		if (IsEnable) m_touchableImage.SetColor(m_isFocus ? m_pressedColor : m_defaultColor);
		else base.Update();
	}
}
