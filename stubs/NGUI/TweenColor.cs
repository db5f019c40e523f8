// Stand-in for NGUI's TweenColor: blends the colour of its object's widget from one colour to another over frames.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private Color mColor = Color.white;

    /// <summary>
    /// The colour of the widget on this object, or else of the first one below it.
    /// </summary>
    public Color value
    {
        get
        {
            UIWidget w = Target<UIWidget>(true);
            return w != null ? w.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget w = Target<UIWidget>(true);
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
        comp.FinishIfInstant();
        return comp;
    }

    protected override void SetStartAndEndToCurrentValue()
    {
        from = to = value;
    }
}
