// Stand-in for NGUI's UIProgressBar: a bar holding a value from 0 to 1; nothing is drawn.
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    private float mValue = 1f;

    public float alpha { get; set; } = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
