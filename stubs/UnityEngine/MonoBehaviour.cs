// Stand-in for the Unity engine: the base of the game's scripts; Invoke runs on scaled time.
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public void Invoke(string methodName, float time) { Scene.s_invokes.Add(new Scene.Invoked(this, methodName, Time.time + time)); }

		internal override void Tick()
		{
			if (!m_started)
			{
				m_started = true;
				Scene.Call(this, "Start");
				if (!m_isEnabledNow) return;
			}
			Scene.Call(this, "Update");
		}
	}
}
