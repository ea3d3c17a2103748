/*
 * Keeps three AudioSources on one object created on first use: background music, a second music
 * track and one-shot effects. Every public entry calls Init first, so the object and both saved
 * switches exist before use. Switch changes stay in memory until SaveEnble writes them back to
 * PlayerPrefs.
 */
using UnityEngine;

// 声音管理: 背景音乐, 第二音轨(摩托引擎声) 和音效; 音乐与音效开关存在PlayerPrefs里
public static class SoundManger
{
	private static GameObject m_Obj;// 挂声音的对象
	private static AudioSource m_Music;// 背景音乐
	private static AudioSource m_AnotherMusic;// 第二音轨
	private static AudioSource m_Sound;// 音效
	private static bool m_bMusicEnabled;
	private static bool m_bButtonSound;
	private static bool m_bSoundPause;// 音效暂停

	public static bool isMusicEnabled { get { Init(); return m_bMusicEnabled; } set { Init(); m_bMusicEnabled = value; } }
	public static bool isButtonSound { get { Init(); return m_bButtonSound; } set { Init(); m_bButtonSound = value; } }

	// 第一次使用时创建声音对象, 读取开关
	private static void Init()
	{
		if (m_Obj != null)
			return;
		m_Obj = new GameObject("SoundManger");
		m_Music = m_Obj.AddComponent<AudioSource>();
		m_AnotherMusic = m_Obj.AddComponent<AudioSource>();
		m_Sound = m_Obj.AddComponent<AudioSource>();
		// A missing key reads as 1, so music and sounds start enabled on a fresh prefs file.
		m_bMusicEnabled = PlayerPrefs.GetInt("moto_music_enable", 1) == 1;
		m_bButtonSound = PlayerPrefs.GetInt("moto_sound_enable", 1) == 1;
		m_bSoundPause = false;
	}

	private static AudioClip Load(string clip)
	{
		return Resources.Load("Sound/" + clip, typeof(AudioClip)) as AudioClip;
	}

	private static void Play(AudioSource source, string clip, bool loop, float volume)
	{
		source.clip = Load(clip);
		source.loop = loop;
		source.volume = volume;
		// The music switch gates both music tracks here: with it off, the clip, loop and volume
		// are still set but nothing starts.
		if (m_bMusicEnabled)
			source.Play();
	}

	public static void SaveEnble()
	{
		Init();
		PlayerPrefs.SetInt("moto_music_enable", m_bMusicEnabled ? 1 : 0);
		PlayerPrefs.SetInt("moto_sound_enable", m_bButtonSound ? 1 : 0);
	}

	public static void playMusic(string clip, bool loop, float volume)
	{
		Init();
		Play(m_Music, clip, loop, volume);
	}

	public static void pauseMusic()
	{
		Init();
		m_Music.Pause();
	}

	public static void resumeMusic()
	{
		Init();
		m_Music.Play();
	}

	public static void playAnotherMusic(string clip, bool loop, float volume)
	{
		Init();
		Play(m_AnotherMusic, clip, loop, volume);
	}

	public static void PauseAnotherMusic()
	{
		Init();
		m_AnotherMusic.Pause();
	}

	public static void StopAnotherMusic()
	{
		Init();
		m_AnotherMusic.Stop();
	}

	public static void playOneShot(string clip, float volume)
	{
		Init();
		// A muted or paused one-shot is dropped, not queued, so it is not heard later.
		if (m_bButtonSound && !m_bSoundPause)
			m_Sound.PlayOneShot(Load(clip), volume);
	}

	// 暂停/恢复音效
	public static void PaseSound()
	{
		Init();
		// Only sets the flag: effects already playing continue, and only later playOneShot calls
		// are skipped.
		m_bSoundPause = true;
	}

	public static void PlaySound()
	{
		Init();
		m_bSoundPause = false;
	}
}
