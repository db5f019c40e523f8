/*
 * Plays a heal label. Reset moves it up 1.5 and left 0.2 and picks start and end scales from
 * m_bEnemy. Update shrinks it to the end scale over 0.2 s and holds it for 0.2 s. It then fades it
 * over about 0.3 s while it rises, and finally hands fo to callback.
 */
using UnityEngine;

public class Flyword_heal : Flyword_base
{

    eFlyword_damage m_state;

    float m_startScale;
    float m_endScale;

    /// <summary>
    /// Only Reset reads this, so it must be set before Reset is called for the right size to apply.
    /// </summary>
    public bool m_bEnemy;

    public Flyword_heal()
    {
    }

    public override void Reset()
    {
        base.Reset();

        myTransform.position += Vector3.up * 1.5f - Vector3.right * 0.2f;

        m_state = eFlyword_damage.Scale;

        SetAlpha(1f);

        // Enemy heals shrink from 1.5 to 0.8 and all others from 2 to 1.2, so enemy labels always
        // end smaller.
        if (m_bEnemy)
        {
            m_startScale = 1.5f;

            m_endScale = 0.8f;
        }
        else
        {
            m_startScale = 2f;
            m_endScale = 1.2f;
        }

        SetScale(m_startScale);
    }

    void Update()
    {
        switch (m_state)
        {
            case eFlyword_damage.Scale:
                {
                    var t = Mathf.Clamp01((Time.time - m_startTime) / 0.2f);
                    m_scale = easeOutSine(m_startScale, m_endScale, t);
                    SetScale(m_scale);
                    if (m_scale <= m_endScale)
                    {
                        m_state = eFlyword_damage.Stay;
                        m_startTime = Time.time;
                    }
                }
                break;
            case eFlyword_damage.Stay:
                {
                    if (Time.time - m_startTime >= 0.2f)
                    {
                        m_state = eFlyword_damage.FadeOut;
                        m_startTime = Time.time;
                    }
                }
                break;
            case eFlyword_damage.FadeOut:
                {
                    // Alpha starts at 1 and loses deltaTime/0.3 each frame. Meanwhile the label
                    // climbs 2 units a second, about 0.6 units over the whole fade.
                    m_alpha -= Time.deltaTime / 0.3f;
                    SetAlpha(m_alpha);

                    var moveSpeed = 2f;
                    myTransform.position += moveSpeed * Time.deltaTime * Vector3.up;

                    if (m_alpha <= 0)
                    {
                        if (callback != null)
                        {
                            callback(fo);
                        }
                        m_state = eFlyword_damage.None;
                    }
                }
                break;
            default:
                break;
        }
    }
}
