/*
 * Plays the game's music and sounds. It keeps the music and sound switches of the settings screen
 * (saved, so they survive a restart); a scene's music loops on the music source, which is muted
 * while music is off; with sound off no sound is started, and switching it off stops the sounds
 * playing. UI sounds play on the manager's own object, other sounds on the object they come from;
 * the listener follows FollowObj (the player). Update removes the sounds that have ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class CMusicManager : SingletonObject<CMusicManager>
{
    private const string MUSIC_STATE_KEY = "MusicState";
    private const string SOUND_STATE_KEY = "SoundState";

    private bool m_bMusic = true;
    private bool m_bSound = true;
    private bool m_bStateLoaded;
    private GameObject m_soundRoot;
    private AudioSource m_musicSource;
    private GameObject m_followObj;
    private List<CSound> m_soundList = new List<CSound>();

    public void Init()
    {
        LoadState();
        CreateRoot();
    }

    public void Update()
    {
        if (m_followObj != null && m_soundRoot != null)
        {
            m_soundRoot.transform.position = m_followObj.transform.position;
        }
        for (int i = m_soundList.Count - 1; i >= 0; i--)
        {
            if (m_soundList[i].IsOver())
            {
                m_soundList[i].Destroy();
                m_soundList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// The object the listener stays with.
    /// </summary>
    public GameObject FollowObj
    {
        set { m_followObj = value; }
    }

    /// <summary>
    /// Plays an interface sound; null while sound is off.
    /// </summary>
    public CSound CreateUISound(uint soundID)
    {
        CreateRoot();
        return CreateSound(m_soundRoot, soundID);
    }

    /// <summary>
    /// Plays a sound on obj; null while sound is off.
    /// </summary>
    public CSound CreateSound(GameObject obj, uint soundID)
    {
        LoadState();
        if (!m_bSound || soundID == 0)
        {
            return null;
        }
        CSound sound = new CSound(soundID, obj, false);
        m_soundList.Add(sound);
        return sound;
    }

    /// <summary>
    /// Plays a scene's music (sound id) on the music source.
    /// </summary>
    public void PlayMusic(uint musicID)
    {
        CreateRoot();
        m_musicSource.clip = Resources.Load(CSound.SOUND_PATH + musicID, typeof(AudioClip)) as AudioClip;
        m_musicSource.Play();
    }

    public void SetMusicState(bool bOn)
    {
        LoadState();
        m_bMusic = bOn;
        MyPlayerPref.SetInt(MUSIC_STATE_KEY, bOn ? 1 : 0);
        if (m_musicSource != null)
        {
            m_musicSource.mute = !bOn;
        }
    }

    public void SetSoundState(bool bOn)
    {
        LoadState();
        m_bSound = bOn;
        MyPlayerPref.SetInt(SOUND_STATE_KEY, bOn ? 1 : 0);
        if (!bOn)
        {
            for (int i = 0; i < m_soundList.Count; i++)
            {
                m_soundList[i].Destroy();
            }
            m_soundList.Clear();
        }
    }

    public bool GetMusicState()
    {
        LoadState();
        return m_bMusic;
    }

    public bool GetSoundState()
    {
        LoadState();
        return m_bSound;
    }

    /// <summary>
    /// Reads the saved switches once (both are on when never saved).
    /// </summary>
    private void LoadState()
    {
        if (m_bStateLoaded)
        {
            return;
        }
        m_bStateLoaded = true;
        m_bMusic = !MyPlayerPref.HasKey(MUSIC_STATE_KEY) || MyPlayerPref.GetInt(MUSIC_STATE_KEY) != 0;
        m_bSound = !MyPlayerPref.HasKey(SOUND_STATE_KEY) || MyPlayerPref.GetInt(SOUND_STATE_KEY) != 0;
    }

    private void CreateRoot()
    {
        if (m_soundRoot != null)
        {
            return;
        }
        m_soundRoot = new GameObject("SoundRoot");
        m_soundRoot.AddComponent<AudioListener>();
        m_musicSource = m_soundRoot.AddComponent<AudioSource>();
        m_musicSource.loop = true;
        m_musicSource.mute = !m_bMusic;
        Object.DontDestroyOnLoad(m_soundRoot);
    }
}
