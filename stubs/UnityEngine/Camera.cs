// Stand-in for the Unity engine: a camera; screen and world coordinates are the same here.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}
}
