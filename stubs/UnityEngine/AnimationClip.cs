// Stand-in for the Unity engine: a clip read from a prefab: length, wrap mode and events.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();
	}
}
