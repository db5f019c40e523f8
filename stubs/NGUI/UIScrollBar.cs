// Stand-in for NGUI's UIScrollBar: a bar whose thumb covers barSize of its length at the position given by value.
using UnityEngine;

public class UIScrollBar : UISlider
{
    protected float mSize = 1f;

    /// <summary>
    /// Fraction of the bar the thumb covers: the visible part of the content.
    /// </summary>
    public float barSize
    {
        get { return mSize; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mSize != val)
            {
                mSize = val;
                ForceUpdate();
                if (current == null && NGUITools.GetActive(this))
                {
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = null;
                }
            }
        }
    }

    /// <summary>
    /// Draws the foreground as the thumb: barSize long, placed along the free length by value.
    /// </summary>
    public override void ForceUpdate()
    {
        if (mFG == null)
        {
            return;
        }
        float start = value * (1f - mSize);
        if (isInverted)
        {
            start = 1f - mSize - start;
        }
        if (isHorizontal)
        {
            mFG.drawRegion = new Vector4(start, 0f, start + mSize, 1f);
        }
        else
        {
            mFG.drawRegion = new Vector4(0f, start, 1f, start + mSize);
        }
    }
}
