// Stand-in for the Unity engine: immediate-mode GUI with the host as the user. Labels are recorded, windows
// call their function, groups and scroll views draw nothing; Button/Toggle answer a click the host queued for
// their caption; TextArea, HorizontalSlider and Toolbar return a queued value, else the one they were given.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		internal static List<string> s_labels = new List<string>(), s_clicks = new List<string>();
		internal static Queue<string> s_texts = new Queue<string>();
		internal static Queue<float> s_sliders = new Queue<float>();
		internal static Queue<int> s_toolbars = new Queue<int>();

		public static GUISkin skin;
		public static Matrix4x4 matrix;

		internal static void Clear() { s_labels.Clear(); s_clicks.Clear(); s_texts.Clear(); s_sliders.Clear(); s_toolbars.Clear(); skin = null; }

		static bool Clicked(string caption) { return s_clicks.Remove(caption); }

		public static void Label(Rect position, string text) { s_labels.Add(text); }
		public static bool Button(Rect position, string text) { return Clicked(text); }
		/// <summary>A click flips the toggle.</summary>
		public static bool Toggle(Rect position, bool value, string text) { return Clicked(text) ? !value : value; }
		public static string TextArea(Rect position, string text) { return s_texts.Count > 0 ? s_texts.Dequeue() : text; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return s_sliders.Count > 0 ? s_sliders.Dequeue() : value; }
		public static int Toolbar(Rect position, int selected, string[] texts) { return s_toolbars.Count > 0 ? s_toolbars.Dequeue() : selected; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
