// Stand-in for the Unity engine: loads from <assembly folder>/Resources by path without extension, case-insensitive.
// .prefab files are prefabs (templates outside the scene), .bytes/.xml/.txt TextAssets, .mat/.wav blank art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, List<string>> s_files;
		static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static Dictionary<string, List<string>> Files
		{
			get
			{
				if (s_files != null) return s_files;
				s_files = new Dictionary<string, List<string>>();
				if (!Directory.Exists(Root)) return s_files;
				List<string> all = new List<string>(Directory.GetFiles(Root, "*", SearchOption.AllDirectories));
				all.Sort(StringComparer.Ordinal);
				foreach (string file in all)
				{
					string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
					string key = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length).ToLowerInvariant();
					if (!s_files.ContainsKey(key)) s_files[key] = new List<string>();
					s_files[key].Add(file);
				}
				return s_files;
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			List<string> files;
			if (!Files.TryGetValue(path.ToLowerInvariant(), out files)) return null;
			foreach (string file in files)
			{
				Object asset = LoadFile(file);
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return null;
		}

		/// <summary>Every asset under the folder, subfolders included.</summary>
		public static Object[] LoadAll(string path)
		{
			string prefix = path.ToLowerInvariant().TrimEnd('/') + "/";
			List<Object> assets = new List<Object>();
			foreach (KeyValuePair<string, List<string>> pair in Files)
				if (pair.Key.StartsWith(prefix, StringComparison.Ordinal))
					foreach (string file in pair.Value)
					{
						Object asset = LoadFile(file);
						if (asset != null) assets.Add(asset);
					}
			return assets.ToArray();
		}

		/// <summary>
		/// Unlike Unity, where this returns an AsyncOperation and unloads assets nothing references
		/// any more, this stub does nothing, so every file loaded stays cached in s_loaded and
		/// later loads give the same objects.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		/// <summary>One asset file by its extension; the same file gives the same object.</summary>
		internal static Object LoadFile(string file)
		{
			Object asset;
			if (s_loaded.TryGetValue(file, out asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab": asset = PrefabReader.Read(file); break;
				case ".bytes": case ".xml": case ".txt": asset = new TextAsset(File.ReadAllBytes(file)); break;
				case ".mat": asset = new Material((Shader)null); break;
				case ".wav": asset = new AudioClip(); break;
				default: return null;
			}
			asset.name = name;
			return s_loaded[file] = asset;
		}
	}
}
