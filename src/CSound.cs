/*
 * One sound being played: an AudioSource object with the clip of a sound id (AudioHolder key),
 * under the object it comes from. It is over when its clip has played through (never, while it
 * loops) or when Stop is called; CMusicManager then removes it.
 */
using UnityEngine;

public class CSound
{
    public const string SOUND_PATH = "sound/";

    private GameObject m_soundObj;
    private AudioSource m_source;
    private float m_startTime;
    private bool m_bStopped;

    public CSound(uint soundID, GameObject parent, bool bLoop)
    {
        m_soundObj = new GameObject("sound_" + soundID);
        if (parent != null)
        {
            m_soundObj.transform.parent = parent.transform;
        }
        m_soundObj.transform.localPosition = Vector3.zero;
        m_source = m_soundObj.AddComponent<AudioSource>();
        m_source.clip = Resources.Load(SOUND_PATH + soundID, typeof(AudioClip)) as AudioClip;
        m_source.loop = bLoop;
        m_source.Play();
        m_startTime = Time.time;
    }

    public void Stop()
    {
        m_bStopped = true;
        if (m_source != null)
        {
            m_source.Stop();
        }
    }

    /// <summary>
    /// True once the sound has ended or its object is gone.
    /// </summary>
    public bool IsOver()
    {
        if (m_bStopped || m_source == null)
        {
            return true;
        }
        if (m_source.loop)
        {
            return false;
        }
        float length = m_source.clip != null ? m_source.clip.length : 0f;
        return Time.time - m_startTime >= length;
    }

    /// <summary>
    /// Removes the sound's object.
    /// </summary>
    public void Destroy()
    {
        Stop();
        if (m_soundObj != null)
        {
            Object.Destroy(m_soundObj);
            m_soundObj = null;
        }
    }
}
