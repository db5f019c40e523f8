/*
 * Plays a combo-hit label. Reset shifts it up and to the left, makes it opaque and sets its scale
 * to 3. Update then shrinks it to 2 over 0.2 s, holds it for 0.2 s, and fades it while it rises.
 * When it has faded it hands fo to callback so the label can be reused.
 */
using UnityEngine;

public class Flyword_bingo : Flyword_base
{

    eFlyword_damage m_state;

    float m_startScale;
    float m_endScale;

    public Flyword_bingo()
    {
    }

    public override void Reset()
    {
        base.Reset();

        m_state = eFlyword_damage.Scale;

        // Adds (-1, 1.2, 0) to the current position, so the label appears above and to the left of
        // where it was placed.
        myTransform.position += Vector3.up * 1.2f - Vector3.right;
        SetAlpha(1f);
        m_startScale = 3f;
        m_endScale = 2f;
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
                    // The phase ends once the eased scale is at or below m_endScale. t is clamped,
                    // and it reaches 1 at 0.2 s after m_startTime.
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
                    // Alpha starts at 1 and loses deltaTime/0.3 each frame, so it empties in about
                    // 0.3 s. Over that time the label climbs about 0.6 units at 2 units a second.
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
                        // None falls to the default case, so Update does nothing after this until
                        // the next Reset.
                        m_state = eFlyword_damage.None;
                    }
                }
                break;
            default:
                break;
        }
    }
}
