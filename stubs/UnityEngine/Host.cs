// Stand-in for the Unity engine: the host's side of the engine - what the device, the user and the frame
// clock would do, for the example and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> LevelLoader;
		public static float FrameSeconds = 1f / 30f;
		public static List<string> Log = new List<string>();
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> Sounds = new List<string>();
		public static List<string> Labels { get { return GUI.s_labels; } }
		public static bool HasQuit { get { return Application.s_hasQuit; } }

		public static string DataPath { get { return Application.s_dataPath; } set { Application.s_dataPath = value; } }
		public static string PersistentDataPath { get { return Application.s_persistentDataPath; } set { Application.s_persistentDataPath = value; } }
		public static RuntimePlatform Platform { set { Application.s_platform = value; } }
		public static string DeviceId { set { SystemInfo.s_deviceId = value; } }
		public static bool IsDebugBuild { set { Debug.s_isDebugBuild = value; } }
		public static int ScreenWidth { set { Screen.s_width = value; } }
		public static int ScreenHeight { set { Screen.s_height = value; } }

		/// <summary>A fresh engine: the scene dropped without callbacks, clocks, input, queues and records cleared, prefs reloaded.</summary>
		public static void Reset()
		{
			Scene.Clear();
			Time.s_time = Time.s_deltaTime = 0;
			Time.s_timeScale = 1;
			Input.Clear();
			GUI.Clear();
			Log.Clear(); OpenedUrls.Clear(); Sounds.Clear();
			Application.s_loadedLevelName = "";
			Application.s_hasQuit = false;
			LevelLoader = null;
			Platform = RuntimePlatform.WindowsPlayer;
			ScreenWidth = 960; ScreenHeight = 640;
			DeviceId = "test-device";
			IsDebugBuild = false;
			NativeToolkitBinding.PayNextPurchase = false;
			PlayerPrefs.Load();
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			Time.s_deltaTime = FrameSeconds * Time.s_timeScale;
			Time.s_time += Time.s_deltaTime;
			Scene.Step();
			Input.EndFrame();
		}

		/// <summary>Steps frames for that many seconds of frame time, or until the game quits.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0 && !HasQuit; i--) Step();
		}

		public static void Click(string caption) { GUI.s_clicks.Add(caption); }
		public static void QueueText(string text) { GUI.s_texts.Enqueue(text); }
		public static void QueueSlider(float value) { GUI.s_sliders.Enqueue(value); }
		public static void QueueToolbar(int index) { GUI.s_toolbars.Enqueue(index); }

		public static void SetKey(KeyCode key, bool pressed) { Input.s_keys[key.ToString()] = pressed; }
		public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }
		public static void SetMouse(Vector3 position, bool pressed) { Input.s_mousePosition = position; Input.s_keys["mouse:0"] = pressed; }
		public static void SetTouches(params Touch[] touches) { Input.s_touches = touches; }
	}
}
