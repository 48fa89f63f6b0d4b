// Stand-in for the Unity engine: plays nothing; each clip played is recorded by name in Host.Sounds.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[SerializeField] internal AudioClip m_clip;
		public bool loop, mute;
		bool m_playing;

		public AudioClip clip { set { m_clip = value; } }
		public bool isPlaying { get { return m_playing; } }
		public void Play() { if (m_clip == null) return; m_playing = true; Host.Sounds.Add(m_clip.name); }
		public void Stop() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { Host.Sounds.Add(clip.name); }
	}
}
