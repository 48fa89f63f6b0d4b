// Stand-in for the Unity engine: the playing state of one clip in an Animation.
namespace UnityEngine
{
	public class AnimationState
	{
		internal AnimationClip m_clip;
		internal float m_targetWeight, m_fadeRate;
		public float time, speed, weight;
		public bool enabled;
		public WrapMode wrapMode;

		internal AnimationState(AnimationClip clip) { m_clip = clip; speed = clip.m_speed; wrapMode = clip.wrapMode; }

		public string name { get { return m_clip.name; } }
		public float length { get { return m_clip.length; } }
	}
}
