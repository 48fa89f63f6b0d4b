// Stand-in for the Unity engine: the playing state of one clip in an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationClip m_clip;
		internal float m_targetWeight, m_fadeRate;
		public float time, speed = 1, weight;
		public bool enabled;

		internal AnimationState(AnimationClip clip) { m_clip = clip; }

		public string name { get { return m_clip.name; } }
		public float length { get { return m_clip.length; } }
	}
}
