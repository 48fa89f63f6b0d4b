// Stand-in for the Unity engine: a GUI skin (nothing is drawn, so it holds nothing).
namespace UnityEngine
{
	public class GUISkin : Object { }
}
