// Stand-in for the Unity engine: platform and folders set by the host; OpenURL prints the address in place of
// the system browser; LoadLevel happens at the end of the frame; Quit is recorded and ends the host's run.
using System;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_dataPath = "", s_persistentDataPath = "", s_loadedLevelName = "";
		internal static RuntimePlatform s_platform = RuntimePlatform.WindowsPlayer;
		internal static bool s_hasQuit;

		public static RuntimePlatform platform { get { return s_platform; } }
		public static string dataPath { get { return s_dataPath; } }
		public static string persistentDataPath { get { return s_persistentDataPath; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }

		public static void LoadLevel(string name) { Scene.s_levelToLoad = name; }
		public static void LoadLevel(int index) { LoadLevel(index.ToString()); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); Host.OpenedUrls.Add(url); }
		public static void Quit() { Console.WriteLine("Quit"); s_hasQuit = true; }
	}
}
