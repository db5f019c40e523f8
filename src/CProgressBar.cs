/*
 * Wrapper of a "(ProgressBar)" element: the fill of an NGUI progress bar, from 0 to 1.
 */
using UnityEngine;

public class CProgressBar : CElementBase
{
    public CProgressBar(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UIProgressBar MyProgressBar
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIProgressBar>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    public void SetValue(float value)
    {
        UIProgressBar bar = MyProgressBar;
        if (bar != null)
        {
            bar.value = Mathf.Clamp01(value);
        }
    }
}
