// Stand-in for the Unity engine: preferences kept in "PlayerPrefs.txt" in the persistent data folder
// (one "key<TAB>type<TAB>value" line each), written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's PlayerPrefs, there is no DeleteKey or DeleteAll here.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();

		static string FilePath { get { return Application.persistentDataPath + "PlayerPrefs.txt"; } }

		internal static void Load()
		{
			s_values.Clear();
			if (string.IsNullOrEmpty(Application.persistentDataPath) || !File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] part = line.Split(new char[] { '\t' }, 3);
				if (part.Length < 3) continue;
				s_values[part[0]] = part[1] == "i" ? (object)int.Parse(part[2]) : part[1] == "f" ? (object)float.Parse(part[2], CultureInfo.InvariantCulture) : part[2];
			}
		}

		public static void Save()
		{
			if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in s_values)
				lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : pair.Value is float ? "f" : "s") + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value));
			File.WriteAllLines(FilePath, lines);
		}

		/// <summary>
		/// Writes the whole file on every set, whereas Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, object value) { s_values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
	}
}
