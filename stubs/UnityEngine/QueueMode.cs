// Stand-in for the Unity engine: when a queued clip starts.
namespace UnityEngine
{
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
}
