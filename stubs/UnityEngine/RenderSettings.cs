// Stand-in for the Unity engine: scene lighting settings, kept and not rendered.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
	}
}
