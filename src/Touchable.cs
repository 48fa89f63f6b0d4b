using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A control the input devices can touch. Every Touchable woken is in Touchables, which the devices
/// sort by z before they hit-test, so the nearest control takes the touch; sorting drops the
/// destroyed ones.
/// </summary>
public abstract class Touchable : MonoBehaviour
{
	private static List<Touchable> s_touchables = new List<Touchable>();
	private static ZCompare s_zCompare = new ZCompare();

	private bool m_isEnable = true;

	public static List<Touchable> Touchables
	{
		get { return s_touchables; }
	}

	public bool IsEnable
	{
		get { return m_isEnable; }
	}

	public static void SortTouchables()
	{
		s_touchables.RemoveAll(rhs => null == rhs);
		s_touchables.Sort(s_zCompare);
	}

	public virtual void SetEnable(bool isEnable)
	{
		m_isEnable = isEnable;
	}

	public virtual bool HitTest(TouchResult touchResult) { return false; }
	public virtual void TouchBegin(TouchResult touchResult) {}
	public virtual void TouchEnd(TouchResult touchResult) {}
	public virtual void TouchMove(TouchResult touchResult) {}
	public virtual void DragStart(TouchResult touchResult) {}
	public virtual void DblTouch(TouchResult touchResult) {}

	protected virtual void Awake()
	{
		s_touchables.Add(this);
	}
}
