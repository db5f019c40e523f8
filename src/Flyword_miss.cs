/*
 * Plays a miss label. It shrinks from 1.5 to 1 over 0.2 s and then waits 0.2 s. After that it
 * slides along its own right axis while fading over about 0.2 s, and then hands fo to callback.
 */
using UnityEngine;

public class Flyword_miss : Flyword_base
{
    /// <summary>
    /// Scales the slide along -right. 1 moves the label toward its local left, -1 toward its right,
    /// and 0 keeps it in place.
    /// </summary>
    public int moveDir;

    eFlyword_miss m_state;

    float m_delaytime;

    public Flyword_miss()
    {
    }

    public override void Reset()
    {
        base.Reset();

        m_delaytime = 0f;
        SetAlpha(1f);
        SetScale( 1.5f );
        EnterState(eFlyword_miss.Scale);
    }

    void EnterState(eFlyword_miss state)
    {
        m_state = state;
    }

    void Update()
    {
        switch (m_state)
        {
            case eFlyword_miss.Scale:
                {
                    var t = Mathf.Clamp01((Time.time - m_startTime) / 0.2f);
                    m_scale = easeOutSine(1.5f, 1f, t);
                    if(m_scale <= 1f)
                    {
                        SetScale(1f);
                        EnterState(eFlyword_miss.Move);
                        m_startTime = Time.time;
                        m_delaytime = 0.2f;
                    }
                    else
                        SetScale(m_scale);
                }
                break;
            case eFlyword_miss.Move:
                // Returns early, leaving alpha and position unchanged, until m_delaytime has
                // passed since the scale phase ended.
                if (Time.time - m_startTime < m_delaytime)
                    return;

                m_alpha -= Time.deltaTime / 0.2f;
                SetAlpha(m_alpha);

                var moveSpeed = 5f;
                myTransform.position += moveSpeed * moveDir * -myTransform.right * Time.deltaTime;
                // The test is strictly below zero, so one more frame of fading and sliding runs
                // when alpha lands exactly on 0.
                if (m_alpha < 0)
                {
                    EnterState(eFlyword_miss.None);
                    if (callback != null)
                        callback(fo);
                }
                break;
            default:
                break;
        }
    }
}
