// Stand-in for the Unity engine: the platform the game runs on.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
}
