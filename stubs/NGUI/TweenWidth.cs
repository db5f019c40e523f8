// Stand-in for NGUI's TweenWidth: changes the width of its widget from one value to another over frames.
using UnityEngine;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    private UIWidget mWidget;
    private int mValue = 100;

    public UIWidget cachedWidget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = NGUITools.FindComponent<UIWidget>(gameObject);
            }
            return mWidget;
        }
    }

    public int value
    {
        get
        {
            UIWidget w = cachedWidget;
            return w != null ? w.width : mValue;
        }
        set
        {
            mValue = value;
            UIWidget w = cachedWidget;
            if (w != null)
            {
                w.width = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }

    public override void SetStartToCurrentValue()
    {
        from = value;
    }

    public override void SetEndToCurrentValue()
    {
        to = value;
    }
}
