// Stand-in for NGUI's TweenAlpha: fades the alpha of its object's widget or panel from one value to another over frames.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private float mAlpha = 1f;

    /// <summary>
    /// The alpha of the widget or panel on this object, or else of the first one below it.
    /// </summary>
    public float value
    {
        get
        {
            UIRect rect = Target<UIRect>(true);
            return rect != null ? rect.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect rect = Target<UIRect>(true);
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }

    protected override void SetStartAndEndToCurrentValue()
    {
        from = to = value;
    }
}
