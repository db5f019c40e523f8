/*
 * Plays named actions on a model's Animator. PlayAction starts an action (cross-fading when a
 * fade time is given) unless it is already playing and no replay is asked, sets the playback
 * speed, and remembers when it began; the action's length is the table length (stStateData)
 * divided by the speed. Update calls the action's finish callback once that length has passed.
 */
using System;
using UnityEngine;

public class CAnimator
{
    private Animator m_animator;
    private int m_nLayer;
    private float m_fSpeed = 1f;
    private string m_strAction = string.Empty;
    private CAnimatorStateInfo m_stateInfo = new CAnimatorStateInfo();
    private Action m_finishCallback = null;

    public CAnimator(Animator animator, int nLayer = 0)
    {
        m_animator = animator;
        m_nLayer = nLayer;
    }

    public float Speed
    {
        get { return m_fSpeed; }
        set
        {
            m_fSpeed = value;
            if (m_animator != null)
            {
                m_animator.speed = value;
            }
        }
    }

    public void PlayAction(string name, float fSpeed = 1f, bool bReplay = false, Action finishCallback = null, float fFadeTime = 0f)
    {
        if (string.IsNullOrEmpty(name) || m_animator == null)
        {
            return;
        }
        Speed = fSpeed;
        // The same action keeps playing; only its speed and callback change.
        if (name == m_strAction && m_stateInfo.bStartPlay && !bReplay)
        {
            if (finishCallback != null)
            {
                m_finishCallback = finishCallback;
            }
            return;
        }
        m_strAction = name;
        if (fFadeTime > 0f)
        {
            m_animator.CrossFade(name, fFadeTime, m_nLayer);
        }
        else
        {
            m_animator.Play(name, m_nLayer, 0f);
        }
        m_stateInfo.startTime = Time.time;
        m_stateInfo.bStartPlay = true;
        m_stateInfo.originalLength = stStateData.GetActionTime(name);
        m_finishCallback = finishCallback;
    }

    /// <summary>
    /// 当前动作的播放时长(按速度)
    /// </summary>
    public float GetActionLength()
    {
        if (!m_stateInfo.bStartPlay)
        {
            return -1f;
        }
        float speed = m_fSpeed > 0.01f ? m_fSpeed : 0.01f;
        return m_stateInfo.originalLength / speed;
    }

    public void Update()
    {
        if (m_finishCallback == null || !m_stateInfo.bStartPlay)
        {
            return;
        }
        if (Time.time - m_stateInfo.startTime >= GetActionLength())
        {
            Action callback = m_finishCallback;
            m_finishCallback = null;
            callback();
        }
    }
}
