// Stand-in for NGUI's UIScrollBar: a bar whose thumb covers barSize of its length at the position given by value; nothing is drawn.
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
    private float mSize = 1f;

    /// <summary>
    /// Fraction of the bar the thumb covers: the visible part of the content.
    /// </summary>
    public float barSize
    {
        get { return mSize; }
        set { mSize = Mathf.Clamp01(value); }
    }
}
