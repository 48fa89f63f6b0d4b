/*
 * Groups the background-music and sound-effect switches; the getters return the same
 * DelegateProperty objects, created once per instance.
 */
using UnityEngine;

public class OptionProperty
{
	private DelegateProperty<bool> m_isBGM = new DelegateProperty<bool>();
	private DelegateProperty<bool> m_isSoundEffect = new DelegateProperty<bool>();

	public DelegateProperty<bool> IsBGM
	{
		get { return m_isBGM; }
	}

	public DelegateProperty<bool> IsSoundEffect
	{
		get { return m_isSoundEffect; }
	}
}
