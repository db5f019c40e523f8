// Stand-in for NGUI's TweenHeight: changes the height of its widget from one value to another over frames.
using UnityEngine;

public class TweenHeight : UITweener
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
            return w != null ? w.height : mValue;
        }
        set
        {
            mValue = value;
            UIWidget w = cachedWidget;
            if (w != null)
            {
                w.height = value;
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
