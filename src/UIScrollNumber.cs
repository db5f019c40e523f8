/*
 * Behaviour on a label that shows a count: StartScroll makes the shown number run from the
 * number on the label to a new one over a short time instead of jumping.
 */
using UnityEngine;

public class UIScrollNumber : MonoBehaviour
{
    private const float SCROLL_TIME = 0.5f;

    private UILabel m_label;
    private int m_from;
    private int m_to;
    private float m_elapsed;
    private bool m_bScrolling;

    public void StartScroll(int target)
    {
        if (m_label == null)
        {
            m_label = gameObject.GetComponent<UILabel>();
        }
        if (m_label == null)
        {
            return;
        }
        int current = 0;
        int.TryParse(m_label.text, out current);
        m_from = current;
        m_to = target;
        m_elapsed = 0f;
        m_bScrolling = m_from != m_to;
        if (!m_bScrolling)
        {
            m_label.text = target.ToString();
        }
    }

    void Update()
    {
        if (!m_bScrolling || m_label == null)
        {
            return;
        }
        m_elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(m_elapsed / SCROLL_TIME);
        int shown = Mathf.RoundToInt(Mathf.Lerp(m_from, m_to, t));
        m_label.text = shown.ToString();
        if (t >= 1f)
        {
            m_bScrolling = false;
        }
    }
}
