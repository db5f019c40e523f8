// Stand-in for NGUI's UIProgressBar: a bar holding a value from 0 to 1; the foreground widget shows the filled part and onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    /// <summary>
    /// The bar whose onChange delegates are running.
    /// </summary>
    public static UIProgressBar current;

    public Transform thumb;

    /// <summary>
    /// With more than one step, the value snaps to that many evenly spaced values.
    /// </summary>
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected UIWidget mBG;
    protected UIWidget mFG;
    protected float mValue = 1f;
    protected FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set
        {
            mFG = value;
            ForceUpdate();
        }
    }

    public UIWidget backgroundWidget
    {
        get { return mBG; }
        set { mBG = value; }
    }

    public FillDirection fillDirection
    {
        get { return mFill; }
        set
        {
            mFill = value;
            ForceUpdate();
        }
    }

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val)
            {
                return;
            }
            float before = this.value;
            mValue = val;
            if (before != this.value)
            {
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
    /// Alpha of the bar's widgets (foreground, background, thumb).
    /// </summary>
    public float alpha
    {
        get
        {
            if (mFG != null)
            {
                return mFG.alpha;
            }
            if (mBG != null)
            {
                return mBG.alpha;
            }
            return 1f;
        }
        set
        {
            if (mFG != null)
            {
                mFG.alpha = value;
            }
            if (mBG != null)
            {
                mBG.alpha = value;
            }
            if (thumb != null)
            {
                UIWidget w = NGUITools.FindComponent<UIWidget>(thumb.gameObject);
                if (w != null)
                {
                    w.alpha = value;
                }
            }
        }
    }

    protected bool isHorizontal
    {
        get { return mFill == FillDirection.LeftToRight || mFill == FillDirection.RightToLeft; }
    }

    protected bool isInverted
    {
        get { return mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom; }
    }

    /// <summary>
    /// Shows the value on the foreground: a Filled sprite gets it as its fill amount, any other
    /// widget as the part of it that is drawn.
    /// </summary>
    public virtual void ForceUpdate()
    {
        if (mFG == null)
        {
            return;
        }
        float v = value;
        UIBasicSprite sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
        {
            sprite.fillAmount = v;
            sprite.invert = isInverted;
            return;
        }
        if (isHorizontal)
        {
            mFG.drawRegion = isInverted ? new Vector4(1f - v, 0f, 1f, 1f) : new Vector4(0f, 0f, v, 1f);
        }
        else
        {
            mFG.drawRegion = isInverted ? new Vector4(0f, 1f - v, 1f, 1f) : new Vector4(0f, 0f, 1f, v);
        }
    }

    protected virtual void Start()
    {
        ForceUpdate();
    }
}
