/*
 * Keeps the full-screen image effects that are open (the blur behind a screen), one per owner id:
 * opening an effect for an id replaces the one that id had. CloseEffect closes the effects of a
 * kind (on one camera, or on all); a closing effect with a fade fades out first. Rendering is not
 * done here; the list says what is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImageEffectManager : SingletonObject<ImageEffectManager>
{
    private class EffectEntry
    {
        public int m_id;
        public ImageEffectParam m_param;
        public bool m_bClosing;
    }

    private List<EffectEntry> m_effectList = new List<EffectEntry>();

    /// <summary>
    /// Opens the effect param for owner id (the screen's own number).
    /// </summary>
    public void CreateImageEffect(ImageEffectParam param, int id = 0)
    {
        if (param == null || param.Camera == null)
        {
            return;
        }
        m_effectList.RemoveAll(delegate(EffectEntry entry) { return entry.m_id == id; });
        EffectEntry effect = new EffectEntry();
        effect.m_id = id;
        effect.m_param = param;
        m_effectList.Add(effect);
    }

    /// <summary>
    /// Closes the effects of kind type, only those on camera when one is given; with bFade an
    /// effect that faded in fades out before it goes.
    /// </summary>
    public void CloseEffect(eImageEffect type, Camera camera = null, bool bFade = false)
    {
        for (int i = m_effectList.Count - 1; i >= 0; i--)
        {
            EffectEntry entry = m_effectList[i];
            if (entry.m_param.Type != type || (camera != null && entry.m_param.Camera != camera))
            {
                continue;
            }
            if (bFade)
            {
                entry.m_bClosing = true;
            }
            else
            {
                m_effectList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Advances the fades; effects whose camera is gone or whose fade-out ended are dropped.
    /// </summary>
    public void Update()
    {
        for (int i = m_effectList.Count - 1; i >= 0; i--)
        {
            EffectEntry entry = m_effectList[i];
            if (entry.m_param.Camera == null)
            {
                m_effectList.RemoveAt(i);
                continue;
            }
            bool bDone = entry.m_param.UpdateFade(Time.unscaledDeltaTime, entry.m_bClosing ? -1 : 1);
            if (entry.m_bClosing && bDone)
            {
                m_effectList.RemoveAt(i);
            }
        }
    }
}
