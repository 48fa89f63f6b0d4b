// Stand-in for the Unity engine: a blank image placeholder (.png in Resources).
namespace UnityEngine
{
	public class Texture2D : Object { }
}
