// Stand-in for the Unity engine: whether SendMessage needs a receiver.
namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
