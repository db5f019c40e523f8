/*
 * Wrapper of a "(Label)" element: the NGUI label's text, colour and alpha, and its printed size
 * for screens that fit a background around a text.
 */
using UnityEngine;

public class CLabel : CElementBase
{
    public CLabel(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UILabel MyLabel
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UILabel>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return MyLabel; }
    }

    public string Text
    {
        get { return GetText(MyLabel); }
        set { SetText(MyLabel, value); }
    }

    public void SetColor(Color color)
    {
        UILabel label = MyLabel;
        if (label != null)
        {
            label.color = color;
        }
    }

    public Color GetColor()
    {
        UILabel label = MyLabel;
        return label != null ? label.color : Color.white;
    }

    /// <summary>
    /// Sets the label's alpha (0 to 1).
    /// </summary>
    public float SetAlpha
    {
        set
        {
            UILabel label = MyLabel;
            if (label != null)
            {
                label.alpha = value;
            }
        }
    }

    /// <summary>
    /// Size the current text takes when printed.
    /// </summary>
    public Vector2 CalculatePrintedSize()
    {
        UILabel label = MyLabel;
        return label != null ? label.printedSize : Vector2.zero;
    }

    /// <summary>
    /// The label's widget size.
    /// </summary>
    public Vector2 LabelSize
    {
        get
        {
            UILabel label = MyLabel;
            return label != null ? new Vector2(label.width, label.height) : Vector2.zero;
        }
    }

    /// <summary>
    /// The label's line spacing, the margin a bubble keeps around its text.
    /// </summary>
    public float setY
    {
        get
        {
            UILabel label = MyLabel;
            return label != null ? label.spacingY : 0f;
        }
    }

    public void MakePixelPerfect()
    {
        UILabel label = MyLabel;
        if (label != null)
        {
            label.MakePixelPerfect();
        }
    }
}
