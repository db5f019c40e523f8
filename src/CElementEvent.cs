/*
 * Behaviour that CElementBase puts on a tappable element object. NGUI (or a test) sends the
 * element object OnClick and OnPress messages; this hands a tap to the element's click delegate
 * and times a held press: after PressTime the press delegate gets true, again every IntervalTime
 * while held, and false on release. A tap that ends a long press (same frame as the release) is not passed on as a click.
 */
using UnityEngine;

public class CElementEvent : MonoBehaviour
{
    private CElementBase m_owner;
    private bool m_bPressing;
    private bool m_bPressFired;
    private float m_pressStart;
    private float m_lastFire;
    private int m_longPressEndFrame = -1;

    public CElementBase Owner
    {
        get { return m_owner; }
        set { m_owner = value; }
    }

    void OnClick()
    {
        if (m_owner == null)
        {
            return;
        }
        if (m_longPressEndFrame == Time.frameCount)
        {
            return;
        }
        if (m_owner.CanReceiveEvent())
        {
            m_owner.OnElementClick();
        }
    }

    void OnPress(bool isPressed)
    {
        if (m_owner == null)
        {
            return;
        }
        if (isPressed)
        {
            if (!m_owner.CanReceiveEvent())
            {
                return;
            }
            m_bPressing = true;
            m_bPressFired = false;
            m_pressStart = Time.realtimeSinceStartup;
        }
        else
        {
            bool bFired = m_bPressFired;
            m_bPressing = false;
            m_bPressFired = false;
            if (bFired && m_owner.HasDurationPress())
            {
                m_longPressEndFrame = Time.frameCount;
                m_owner.OnElementDurationPress(false);
            }
        }
    }

    void Update()
    {
        if (!m_bPressing || m_owner == null || !m_owner.HasDurationPress())
        {
            return;
        }
        if (!m_owner.CanReceiveEvent())
        {
            // The element was hidden or switched off under the finger: the press ends here.
            m_bPressing = false;
            if (m_bPressFired)
            {
                m_bPressFired = false;
                m_owner.OnElementDurationPress(false);
            }
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (!m_bPressFired)
        {
            if (now - m_pressStart >= m_owner.PressTime)
            {
                m_bPressFired = true;
                m_lastFire = now;
                m_owner.OnElementDurationPress(true);
            }
        }
        else if (now - m_lastFire >= m_owner.IntervalTime)
        {
            m_lastFire = now;
            m_owner.OnElementDurationPress(true);
        }
    }
}
