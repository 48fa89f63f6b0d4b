// Stand-in for the Unity engine: a function a clip calls, by SendMessage, when its time passes.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		internal object m_argument;
	}
}
