/*
 * Plays a plain damage number. Reset moves it up 1.5 and picks start and end scales: a monster's
 * number (m_bEnemy) shrinks from 1.5 to 0.8, a hero's from 2 to 1.2, both times EnemyScale. Update
 * shrinks it over 0.2 s, holds it 0.2 s, then fades it over about 0.3 s while it rises, and hands
 * fo to callback.
 */
using UnityEngine;

public class Flyword_damage : Flyword_base
{
    eFlyword_damage m_state;

    float m_startScale;
    float m_endScale;

    /// <summary>
    /// Read only by Reset, so both must be set before Reset.
    /// </summary>
    public bool m_bEnemy;
    public float EnemyScale = 1f;

    public Flyword_damage()
    {
    }

    public override void Reset()
    {
        base.Reset();

        myTransform.position += Vector3.up * 1.5f;

        m_state = eFlyword_damage.Scale;

        SetAlpha(1f);

        if (m_bEnemy)
        {
            m_startScale = 1.5f * EnemyScale;
            m_endScale = 0.8f * EnemyScale;
        }
        else
        {
            m_startScale = 2f * EnemyScale;
            m_endScale = 1.2f * EnemyScale;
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
                    if (t >= 1f)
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
                    m_alpha -= Time.deltaTime / 0.3f;
                    SetAlpha(m_alpha);

                    var moveSpeed = 2f;
                    myTransform.position += moveSpeed * Time.deltaTime * Vector3.up;

                    if (m_alpha <= 0)
                    {
                        m_state = eFlyword_damage.None;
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
