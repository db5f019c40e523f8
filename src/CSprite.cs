/*
 * Wrapper of a "(Sprite)" element: the NGUI sprite's name, size, fill and alpha, and the tweens
 * that screens run on its width and height.
 */
using UnityEngine;

/// <summary>
/// The sprite members look up the UISprite component on every call through MySprite, so when the
/// element object or its component is missing, setters do nothing and getters give an empty name or
/// a zero size. The width and height tween controls are instead built once, on first request, and
/// then reused.
/// </summary>
public class CSprite : CElementBase
{
    /// <summary>
    /// Stays null until GetTweenWidth first runs; that call builds it, and every later call hands
    /// back the same control.
    /// </summary>
    private UITweenControl<TweenWidth> m_tweenWidth;
    private UITweenControl<TweenHeight> m_tweenHeight;

    public CSprite(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UISprite MySprite
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return MySprite; }
    }

    public string spriteName
    {
        get
        {
            UISprite sprite = MySprite;
            return sprite != null ? sprite.spriteName : string.Empty;
        }
        set
        {
            UISprite sprite = MySprite;
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    /// <summary>
    /// Shows another sprite of the atlas, at its own pixel size unless bPixelPerfect is false.
    /// </summary>
    public void SetSprite(string name, bool bPixelPerfect = true)
    {
        UISprite sprite = MySprite;
        if (sprite == null)
        {
            return;
        }
        sprite.spriteName = name;
        // NGUI's MakePixelPerfect resizes the widget to the new sprite's own size, replacing any
        // width and height set before; pass false to keep them.
        if (bPixelPerfect)
        {
            sprite.MakePixelPerfect();
        }
    }

    public void SetAlpha(float alpha)
    {
        UISprite sprite = MySprite;
        if (sprite != null)
        {
            sprite.alpha = alpha;
        }
    }

    public void SetFillAmount(float amount)
    {
        UISprite sprite = MySprite;
        if (sprite != null)
        {
            sprite.fillAmount = amount;
        }
    }

    public void SetSpriteSize(Vector2 size)
    {
        // Each component is rounded to the nearest whole pixel: (10.6, 20.4) becomes 11 by 20.
        SetWidthHeight(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
    }

    public Vector2 GetSpriteSize()
    {
        UISprite sprite = MySprite;
        return sprite != null ? new Vector2(sprite.width, sprite.height) : Vector2.zero;
    }

    public void SetWidthHeight(int width, int height)
    {
        UISprite sprite = MySprite;
        if (sprite != null)
        {
            sprite.width = width;
            sprite.height = height;
        }
    }

    public void MakePixelPerfect()
    {
        UISprite sprite = MySprite;
        if (sprite != null)
        {
            sprite.MakePixelPerfect();
        }
    }

    public UITweenControl<TweenWidth> GetTweenWidth()
    {
        if (m_tweenWidth == null)
        {
            // AddTweener runs only here, when the control is first built, so it runs once per
            // sprite however often the control is asked for.
            m_tweenWidth = new UITweenControl<TweenWidth>();
            m_tweenWidth.AddTweener(m_elementObj);
        }
        return m_tweenWidth;
    }

    public UITweenControl<TweenHeight> GetTweenHeight()
    {
        if (m_tweenHeight == null)
        {
            m_tweenHeight = new UITweenControl<TweenHeight>();
            m_tweenHeight.AddTweener(m_elementObj);
        }
        return m_tweenHeight;
    }
}
