// Stand-in for the Unity engine: a blank sound placeholder (.wav in Resources); only its name matters.
namespace UnityEngine
{
	public class AudioClip : Object { }
}
