// Stand-in for the Unity engine: a skinned mesh renderer; its bones are kept.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
	}
}
