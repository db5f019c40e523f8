// Stand-in for NGUI's TweenAlpha: fades the alpha of its object's widget or panel from one value to another over frames.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect mRect;
    private float mAlpha = 1f;

    /// <summary>
    /// The widget or panel faded: the one on this object, or else the first one below it.
    /// </summary>
    public UIRect cachedRect
    {
        get
        {
            if (mRect == null)
            {
                mRect = NGUITools.FindComponent<UIRect>(gameObject);
                if (mRect == null)
                {
                    mRect = NGUITools.FindComponentInChildren<UIRect>(gameObject);
                }
            }
            return mRect;
        }
    }

    public float value
    {
        get
        {
            UIRect rect = cachedRect;
            return rect != null ? rect.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect rect = cachedRect;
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
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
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
