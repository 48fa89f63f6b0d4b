// Stand-in for the Unity engine: plays the clips read from the prefab. Each frame a playing state's time
// advances by deltaTime x speed, its events fire once as their time passes (SendMessage on this object), a
// non-looping clip stops at its end, and fades move weights to their targets. The clip named by the "clip"
// attribute plays automatically.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		[SerializeField] internal List<AnimationClip> m_clips = new List<AnimationClip>();
		[SerializeField] internal string m_clip = null;
		List<AnimationState> m_states;
		bool m_autoPlayed;

		List<AnimationState> States { get { return m_states ?? (m_states = m_clips.ConvertAll(c => new AnimationState(c))); } }

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
		public AnimationClip GetClip(string name) { return m_clips.Find(c => c.name == name); }
		public bool isPlaying { get { return States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in States) if (s != state) Stop(s);
			Start(state);
			Fade(state, 1, 0);
			return true;
		}

		public void CrossFade(string name, float fadeLength)
		{
			AnimationState state = this[name];
			foreach (AnimationState s in States) if (s != state && s.enabled) Fade(s, 0, fadeLength);
			Start(state);
			Fade(state, 1, fadeLength);
		}

		/// <summary>Only QueueMode.PlayNow (what the game uses): a crossfade that starts at once.</summary>
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue)
		{
			CrossFade(name, fadeLength);
			return this[name];
		}

		public void Blend(string name)
		{
			AnimationState state = this[name];
			Start(state);
			Fade(state, 1, 0.3f);
		}

		public void Rewind(string name) { this[name].time = 0; }
		public void Stop() { foreach (AnimationState s in States) Stop(s); }

		static void Start(AnimationState s) { if (!s.enabled) { s.enabled = true; s.time = 0; } }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0; s.weight = 0; s.m_fadeRate = 0; }
		static void Fade(AnimationState s, float target, float length)
		{
			s.m_targetWeight = target;
			s.m_fadeRate = length > 0 ? 1 / length : 0;
			if (length <= 0) s.weight = target;
			if (s.weight == 0 && target == 0) Stop(s);
		}

		internal override void Tick()
		{
			if (!m_autoPlayed)
			{
				m_autoPlayed = true;
				if (m_clip != null && !isPlaying) Play(m_clip);
			}
			float dt = Time.deltaTime;
			foreach (AnimationState s in States)
			{
				if (!s.enabled) continue;
				if (s.m_fadeRate > 0)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.m_targetWeight, s.m_fadeRate * dt);
					if (s.weight == s.m_targetWeight) s.m_fadeRate = 0;
					if (s.weight == 0 && s.m_targetWeight == 0) { Stop(s); continue; }
				}
				float from = s.time;
				s.time += dt * s.speed;
				if (s.time < s.length) { Fire(s, from, s.time, false); continue; }
				Fire(s, from, s.length, true);
				if (s.m_clip.wrapMode == WrapMode.Loop && s.length > 0)
				{
					s.time %= s.length;
					Fire(s, 0, s.time, false);
				}
				else Stop(s);
			}
		}

		void Fire(AnimationState s, float from, float to, bool toIncluded)
		{
			foreach (AnimationEvent e in s.m_clip.m_events)
				if (e.time >= from && (e.time < to || toIncluded && e.time <= to) && !m_destroyed)
					gameObject.SendMessage(e.functionName, e.m_argument);
		}
	}
}
