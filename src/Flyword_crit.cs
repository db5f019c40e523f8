/*
 * Plays a critical-strike label as a zoom. It eases from scale 4 down to 2 over 0.5 s and holds
 * for 0.2 s. It then eases from 2 to 0 over another 0.5 s and hands fo to callback. Alpha stays at
 * 1 the whole time.
 */
using UnityEngine;

public class Flyword_crit : Flyword_base
{
    eFlyword_crit m_state;

    public Flyword_crit()
    {
    }

    public override void Reset()
    {
        base.Reset();

        m_state = eFlyword_crit.ZoomOut;
        SetScale(4f);
        SetAlpha(1f);
    }

    void Update()
    {
        switch (m_state)
        {
            case eFlyword_crit.ZoomOut:
                {
                    var t = Mathf.Clamp01((Time.time - m_startTime) / 0.5f);
                    m_scale = easeOutSine(4f, 2f, t);
                    SetScale(m_scale);
                    // The phase ends once the eased scale is at or below 2. t is clamped, and it
                    // reaches 1 at 0.5 s after m_startTime.
                    if (m_scale <= 2f)
                    {
                        m_state = eFlyword_crit.Stay;
                        m_startTime = Time.time;
                    }
                }
                break;
            case eFlyword_crit.Stay:
                {
                    if (Time.time - m_startTime >= 0.2f)
                    {
                        m_startTime = Time.time;
                        m_state = eFlyword_crit.ZoomIn;
                    }
                }
                break;
            case eFlyword_crit.ZoomIn:
                {
                    var t = Mathf.Clamp01((Time.time - m_startTime) / 0.5f);
                    m_scale = easeInSine(2f, 0f, t);
                    SetScale(m_scale);
                    if (m_scale <= 0f)
                    {
                        // The state is cleared before the callback runs, so a Reset made from
                        // inside the callback is not overwritten afterwards.
                        m_state = eFlyword_crit.None;
                        if (callback != null)
                        {
                            callback(fo);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }
}
