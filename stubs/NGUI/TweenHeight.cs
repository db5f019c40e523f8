// Stand-in for NGUI's TweenHeight: changes the height of its widget from one value to another over frames.
using UnityEngine;

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    private int mValue = 100;

    public int value
    {
        get
        {
            UIWidget w = Target<UIWidget>(false);
            return w != null ? w.height : mValue;
        }
        set
        {
            mValue = value;
            UIWidget w = Target<UIWidget>(false);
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

    protected override void SetStartAndEndToCurrentValue()
    {
        from = to = value;
    }
}
