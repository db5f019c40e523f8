/*
 * Wrapper of a "(ScrollBar)" element: hands out the NGUI scroll bar that a scroll view drives.
 */
using UnityEngine;

public class CScrollBar : CElementBase
{
    public CScrollBar(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UIScrollBar MyScrollBar
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIScrollBar>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }
}
