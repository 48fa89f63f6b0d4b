// Stand-in for the Unity engine: layer names from <assembly folder>/ProjectSettings/Layers.txt, one a line;
// a layer's number is its line number from 0.
using System;
using System.IO;

namespace UnityEngine
{
	public struct LayerMask
	{
		static string[] s_names;

		static string[] Names
		{
			get
			{
				string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				return s_names ?? (s_names = File.Exists(file) ? File.ReadAllLines(file) : new string[] { "Default" });
			}
		}

		public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < Names.Length ? Names[layer] : ""; }
	}
}
