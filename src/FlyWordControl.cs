/*
 * Animates one gold pickup panel of the fly-word screen. SetFlyword anchors the panel over a
 * world position; the word objects registered with SetWordArray are what fades. The panel rises
 * 1.5 units over 0.5 s (a GoldItem word also grows from 0.6 to full size meanwhile), stays 0.5 s,
 * fades over 0.5 s and is then removed from the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyWordControl : MonoBehaviour
{
    private const float RISE_TIME = 0.5f;
    private const float STAY_TIME = 0.5f;
    private const float FADE_TIME = 0.5f;
    private const float RISE_HEIGHT = 1.5f;

    private List<GameObject> m_wordList = new List<GameObject>();
    private CPanel m_panel = null;
    private BillboardMediator m_mediator = null;
    private Vector3 m_worldPos = Vector3.zero;
    private FlyWordType m_type = FlyWordType.None;
    private float m_startTime = 0f;

    public void SetFlyword(CPanel panel, BillboardMediator mediator, Vector3 worldPos)
    {
        m_panel = panel;
        m_mediator = mediator;
        m_worldPos = worldPos;
        m_type = FlyWordType.None;
        m_startTime = Time.time;
        m_mediator.UpdatePosition(m_panel, m_worldPos);
    }

    public void ClearWordList()
    {
        m_wordList.Clear();
    }

    public void SetWordArray(GameObject word)
    {
        if (word != null)
        {
            m_wordList.Add(word);
        }
    }

    /// <summary>
    /// 设置飘字类型(金币)并重新开始动画
    /// </summary>
    public void GetGoldItem(FlyWordType type)
    {
        m_type = type;
        m_startTime = Time.time;
    }

    void Update()
    {
        if (m_panel == null || m_mediator == null)
        {
            return;
        }
        float t = Time.time - m_startTime;
        float rise = Mathf.Clamp01(t / RISE_TIME);
        m_mediator.UpdatePosition(m_panel, m_worldPos + Vector3.up * (rise * RISE_HEIGHT));
        if (m_type == FlyWordType.GoldItem)
        {
            float scale = Mathf.Lerp(0.6f, 1f, rise);
            foreach (GameObject word in m_wordList)
            {
                if (word != null)
                {
                    word.transform.localScale = new Vector3(scale, scale, 1f);
                }
            }
        }
        if (t > RISE_TIME + STAY_TIME)
        {
            float alpha = 1f - (t - RISE_TIME - STAY_TIME) / FADE_TIME;
            foreach (GameObject word in m_wordList)
            {
                if (word == null)
                {
                    continue;
                }
                UIWidget widget = word.GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.alpha = Mathf.Clamp01(alpha);
                }
            }
        }
        if (t >= RISE_TIME + STAY_TIME + FADE_TIME)
        {
            CPanel panel = m_panel;
            m_panel = null;
            m_wordList.Clear();
            m_mediator.RemoveItem(panel);
        }
    }
}
