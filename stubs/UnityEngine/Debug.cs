// Stand-in for the Unity engine: log lines go to standard output and to Host.Log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		internal static bool s_isDebugBuild;
		public static bool isDebugBuild { get { return s_isDebugBuild; } }

		static void Write(string line) { Console.WriteLine(line); Host.Log.Add(line); }
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void Break() { }
	}
}
