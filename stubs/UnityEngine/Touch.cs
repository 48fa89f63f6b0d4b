// Stand-in for the Unity engine: one finger on the screen, as the host sets it.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}
}
