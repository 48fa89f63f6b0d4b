using UnityEngine;

/// <summary>
/// Plays the music and the sounds, kept across levels. Clips are loaded from Resources/Sound by
/// name. Music plays only while the "BGM" pref is 1 and sounds only while "Sound" is 1.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager s_instance;

	private AudioSource m_music;
	private AudioSource m_sound;

	public static SoundManager Instance
	{
		get
		{
			if (null == s_instance)
			{
				GameObject soundManager = new GameObject("SoundManager");
				DontDestroyOnLoad(soundManager);
				s_instance = soundManager.AddComponent<SoundManager>();
			}
			return s_instance;
		}
	}

	public void Awake()
	{
		m_music = gameObject.AddComponent<AudioSource>();
		m_music.loop = true;
		m_sound = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The music is kept while the BGM pref is 0, so turning it on plays it.
	/// </summary>
	public void PlayMusic(string name)
	{
		m_music.clip = LoadClip(name);
		UpdateMusicOnOff();
	}

	public void PlaySound(string name)
	{
		if (1 != PlayerPrefs.GetInt("Sound")) return;

		m_sound.PlayOneShot(LoadClip(name));
	}

	public void UpdateMusicOnOff()
	{
		if (1 == PlayerPrefs.GetInt("BGM")) m_music.Play();
		else m_music.Stop();
	}

	public void UpdateSoundOnOff()
	{
		m_sound.mute = 1 != PlayerPrefs.GetInt("Sound");
	}

	private AudioClip LoadClip(string name)
	{
		return ResourceManager.Instance.RetrieveObject<AudioClip>("Resources/Sound/" + name);
	}
}
