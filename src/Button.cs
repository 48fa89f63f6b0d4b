using UnityEngine;

/// <summary>
/// A TouchableUI that sends its Action to its Target with its Parameter: by default when released
/// on itself, or on press or on each move as its reaction type says.
/// </summary>
public class Button : TouchableUI
{
	public MonoBehaviour m_target;
	public string m_action;
	public ReactionType m_reactionType = ReactionType.ButtonUp;
	// Off for a button whose action takes no parameter, such as the shop's Buy: the action's
	// overload without one is reached.
	public bool m_sendParameter = true;

	protected ReactionParameter m_parameter = new ReactionParameter();

	public MonoBehaviour Target
	{
		get { return m_target; }
		set { m_target = value; }
	}

	public string Action
	{
		get { return m_action; }
		set { m_action = value; }
	}

	public ReactionParameter Parameter
	{
		get { return m_parameter; }
	}

	public void Enable()
	{
		SetEnable(true);
	}

	public void Disable()
	{
		SetEnable(false);
	}

	public override void TouchBegin(TouchResult touchResult)
	{
		m_touchableImage.SetColor(m_pressedColor);
		if (ReactionType.ButtonDown == m_reactionType) SendAction(m_target, m_action, touchResult);
	}

	public override void TouchMove(TouchResult touchResult)
	{
		if (ReactionType.ButtonMove == m_reactionType) SendAction(m_target, m_action, touchResult);
	}

	public override void TouchEnd(TouchResult touchResult)
	{
		m_touchableImage.SetColor(m_defaultColor);
		if (ReactionType.ButtonUp == m_reactionType && this == touchResult.m_endedTouchable) SendAction(m_target, m_action, touchResult);
	}

	/// <summary>
	/// Sends this button's parameter, filled with the touch, to the target; a button without a
	/// target sends nothing.
	/// </summary>
	protected void SendAction(MonoBehaviour target, string action, TouchResult touchResult)
	{
		if (null == target) return;

		m_parameter.owner = this;
		m_parameter.to = touchResult.m_endedTouchable;
		m_parameter.delta = touchResult.m_deltaPos;
		if (m_sendParameter) target.SendMessage(action, m_parameter);
		else target.SendMessage(action);
	}
}
