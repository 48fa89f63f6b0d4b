// Stand-in for the Unity engine: the base of the game's scripts; Invoke runs on scaled time.
namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public void Invoke(string methodName, float time) { Scene.s_invokes.Add(new Scene.Invoked(this, methodName, Time.time + time)); }

		/// <summary>Runs Start once, before the first Update.</summary>
		internal void StartOnce()
		{
			if (m_started) return;
			m_started = true;
			Scene.Call(this, "Start");
		}

		internal override void Tick()
		{
			StartOnce();
			if (m_isEnabledNow) Scene.Call(this, "Update");
		}
	}
}
