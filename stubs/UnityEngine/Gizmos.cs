// Stand-in for the Unity engine: editor drawing, recorded as nothing (the editor never runs here).
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
