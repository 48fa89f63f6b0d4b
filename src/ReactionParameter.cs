using UnityEngine;

/// <summary>
/// What a control sends with its action: the control touched, the one released on, the drag
/// delta and the control's own parameter.
/// </summary>
public class ReactionParameter
{
	public Touchable owner;
	public Touchable to;
	public Vector3 delta;
	public object parameter1;
}
