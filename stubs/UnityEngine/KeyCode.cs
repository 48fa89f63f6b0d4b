// Stand-in for the Unity engine: the keys the game reads.
namespace UnityEngine
{
	public enum KeyCode { A, Escape, LeftArrow }
}
