// Stand-in for the Unity engine: the keys the game reads.
namespace UnityEngine
{
	public enum KeyCode { None, A, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Space, Return }
}
