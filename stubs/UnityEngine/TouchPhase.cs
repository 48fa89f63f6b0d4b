// Stand-in for the Unity engine: where a finger is in its touch.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended, Canceled }
}
