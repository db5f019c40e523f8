// Stand-in for NGUI's TweenColor: blends the colour of its object's widget from one colour to another over frames.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private UIWidget mWidget;
    private Color mColor = Color.white;

    /// <summary>
    /// The widget coloured: the one on this object, or else the first one below it.
    /// </summary>
    public UIWidget cachedWidget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = NGUITools.FindComponent<UIWidget>(gameObject);
                if (mWidget == null)
                {
                    mWidget = NGUITools.FindComponentInChildren<UIWidget>(gameObject);
                }
            }
            return mWidget;
        }
    }

    public Color value
    {
        get
        {
            UIWidget w = cachedWidget;
            return w != null ? w.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget w = cachedWidget;
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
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
