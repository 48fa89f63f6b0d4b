// Stand-in for the Unity engine: the screen size set by the host.
namespace UnityEngine
{
	public static class Screen
	{
		internal static int s_width = 960, s_height = 640;
		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
	}
}
