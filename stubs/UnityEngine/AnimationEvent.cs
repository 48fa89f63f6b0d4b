// Stand-in for the Unity engine: a function a clip calls, by SendMessage, when its time passes.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time, floatParameter;
		public int intParameter;
		public string functionName, stringParameter;
		internal object m_argument;
	}
}
