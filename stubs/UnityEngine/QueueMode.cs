// Stand-in for the Unity engine: when a queued clip starts.
namespace UnityEngine
{
	public enum QueueMode { PlayNow = 2 }
}
