// Sound manager (music, the engine channel and sound effects, with their switches).
using UnityEngine;

/// <summary>
/// 三路声音：背景音乐、引擎（另一路音乐）和音效。开关由 SaveEnable 存入 PlayerPrefs，
/// 建立声源时读回；开关关闭时不播放。
/// </summary>
public static class SoundManger
{
    /// <summary>
    /// Play checks this switch for both the music and engine channels. Init overwrites both
    /// switches from PlayerPrefs whenever it rebuilds the sources, so a change not stored through
    /// SaveEnable is lost at that point.
    /// </summary>
    public static bool isMusicEnabled = true;   //音乐开关（背景音乐与引擎）
    public static bool isButtonSound = true;    //音效开关

    private static GameObject m_Obj;
    private static AudioSource m_Music;
    private static AudioSource m_AnotherMusic;
    private static AudioSource m_Sound;
    private static bool m_bSoundPause;

    // The sources are made on first use, and again if their object is gone; the switches are
    // read back from the profile each time.
    private static void Init()
    {
        // Unity's Object bool test is false for a destroyed object. A destroyed holder therefore
        // makes the next call rebuild all three sources.
        if (m_Obj)
        {
            return;
        }
        isMusicEnabled = PlayerPrefs.GetInt("moto_music_enable", 1) == 1;
        isButtonSound = PlayerPrefs.GetInt("moto_sound_enable", 1) == 1;
        m_bSoundPause = false;

        m_Obj = new GameObject();
        m_Obj.name = "SoundManger";
        m_Music = m_Obj.AddComponent<AudioSource>();
        m_AnotherMusic = m_Obj.AddComponent<AudioSource>();
        m_Sound = m_Obj.AddComponent<AudioSource>();
    }

    public static void SaveEnable()
    {
        PlayerPrefs.SetInt("moto_music_enable", isMusicEnabled ? 1 : 0);
        PlayerPrefs.SetInt("moto_sound_enable", isButtonSound ? 1 : 0);
    }

    private static void Play(AudioSource source, string strName, bool bLoop, float nVolume)
    {
        // The clip, loop and volume are set even with music off. resumeMusic can then start the
        // stored clip once the switch is back on.
        source.Stop();
        source.clip = Resources.Load("Sound/" + strName) as AudioClip;
        source.loop = bLoop;
        source.volume = nVolume;
        if (isMusicEnabled)
        {
            source.Play();
        }
    }

    //背景音乐
    public static void playMusic(string strName, bool bLoop, float nVolume)
    {
        Init();
        Play(m_Music, strName, bLoop, nVolume);
    }

    public static void pauseMusic()
    {
        Init();
        m_Music.Pause();
    }

    public static void resumeMusic()
    {
        Init();
        // Guarded by isPlaying so that a track already playing is not restarted from the
        // beginning.
        if (isMusicEnabled && !m_Music.isPlaying)
        {
            m_Music.Play();
        }
    }

    //引擎
    public static void playAnotherMusic(string strName, bool bLoop, float nVolume)
    {
        Init();
        Play(m_AnotherMusic, strName, bLoop, nVolume);
    }

    public static void PauseAnotherMusic()
    {
        Init();
        // Pause keeps the clip position; StopAnotherMusic below rewinds it.
        m_AnotherMusic.Pause();
    }

    public static void StopAnotherMusic()
    {
        Init();
        m_AnotherMusic.Stop();
    }

    //音效
    public static void playOneShot(string strName, float nVolume = 1f)
    {
        Init();
        // Effects obey only isButtonSound and the pause flag, not the music switch. The clip is
        // loaded from Resources on every call.
        if (isButtonSound && !m_bSoundPause)
        {
            m_Sound.PlayOneShot(Resources.Load("Sound/" + strName) as AudioClip, nVolume);
        }
    }

    public static void PauseSound()
    {
        Init();
        // Only blocks later one-shots; effects already playing continue.
        m_bSoundPause = true;
    }

    public static void PlaySound()
    {
        Init();
        m_bSoundPause = false;
    }
}
