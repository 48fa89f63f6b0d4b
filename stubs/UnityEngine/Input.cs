// Stand-in for the Unity engine: input as the host sets it; Down/Up hold in the first frame after a change.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static Dictionary<string, bool> s_keys = new Dictionary<string, bool>(), s_previous = new Dictionary<string, bool>();
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();
		internal static Vector3 s_mousePosition;
		internal static Touch[] s_touches = new Touch[0];

		internal static void Clear() { s_keys.Clear(); s_previous.Clear(); s_axes.Clear(); s_mousePosition = Vector3.zero; s_touches = new Touch[0]; }
		internal static void EndFrame() { s_previous = new Dictionary<string, bool>(s_keys); }

		static bool Now(string key) { bool v; return s_keys.TryGetValue(key, out v) && v; }
		static bool Before(string key) { bool v; return s_previous.TryGetValue(key, out v) && v; }

		public static bool GetKey(KeyCode key) { return Now(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return !Now(key.ToString()) && Before(key.ToString()); }
		/// <summary>The engine's default input settings: "Fire1" is the left mouse button.</summary>
		public static bool GetButton(string name) { return "Fire1" == name && GetMouseButton(0); }
		/// <summary>
		/// Any name but Fire1 gives false here, where Unity throws for a button that is not set up.
		/// </summary>
		public static bool GetButtonDown(string name) { return "Fire1" == name && GetMouseButtonDown(0); }
		public static bool GetButtonUp(string name) { return "Fire1" == name && GetMouseButtonUp(0); }
		public static bool GetMouseButton(int button) { return Now("mouse:" + button); }
		public static bool GetMouseButtonDown(int button) { return Now("mouse:" + button) && !Before("mouse:" + button); }
		public static bool GetMouseButtonUp(int button) { return !Now("mouse:" + button) && Before("mouse:" + button); }
		/// <summary>
		/// An axis the host never set reads 0 here, whereas Unity throws for an axis missing from
		/// its input settings.
		/// </summary>
		public static float GetAxis(string name) { float v; return s_axes.TryGetValue(name, out v) ? v : 0; }
		/// <summary>
		/// Gives the same value as GetAxis, whereas Unity's raw axis skips smoothing.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static Touch[] touches { get { return s_touches; } }
	}
}
