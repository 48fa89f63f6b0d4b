// Stand-in for the Unity engine: a component that can be enabled; toggling calls OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] internal bool m_enabled = true;
		internal bool m_awoken, m_isEnabledNow;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Scene.Refresh(this);
			}
		}
	}
}
