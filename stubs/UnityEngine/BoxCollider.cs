// Stand-in for the Unity engine: a box collider (prefabs set the Collider's centre and size).
namespace UnityEngine
{
	public class BoxCollider : Collider { }
}
