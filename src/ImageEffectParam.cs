/*
 * What one full-screen image effect is: its kind, the camera whose picture it changes and whether
 * it fades in over a time. ImageEffectManager keeps the open ones and advances their fade.
 */
using UnityEngine;

public class ImageEffectParam
{
    protected eImageEffect m_type;
    protected Camera m_camera;
    protected bool m_bFade;
    protected float m_fadeTime;
    protected float m_strength = 1f;

    public ImageEffectParam(eImageEffect type, Camera camera, bool bFade, float fadeTime)
    {
        m_type = type;
        m_camera = camera;
        m_bFade = bFade && fadeTime > 0f;
        m_fadeTime = fadeTime;
        m_strength = m_bFade ? 0f : 1f;
    }

    public eImageEffect Type
    {
        get { return m_type; }
    }

    public Camera Camera
    {
        get { return m_camera; }
    }

    /// <summary>
    /// Advances the fade by deltaTime (direction 1 in, -1 out); true once the fade is complete.
    /// </summary>
    public bool UpdateFade(float deltaTime, int direction)
    {
        if (!m_bFade)
        {
            m_strength = direction > 0 ? 1f : 0f;
            return true;
        }
        m_strength = Mathf.Clamp01(m_strength + direction * deltaTime / m_fadeTime);
        return direction > 0 ? m_strength >= 1f : m_strength <= 0f;
    }
}
