// Stand-in for the Unity engine: the frame clock the host steps; time is scaled time.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_time, s_deltaTime, s_timeScale = 1;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
	}
}
