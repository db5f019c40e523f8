// Stand-in for NGUI's UILabel: a text widget that keeps its text and font settings and works out its printed size (plain glyph widths from the font size).
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Effect
    {
        None,
    }

    protected string mText = string.Empty;
    protected int mFontSize = 16;
    protected Overflow mOverflow = Overflow.ShrinkContent;
    protected int mSpacingX = 0;
    protected int mSpacingY = 0;
    protected bool mEncoding = true;
    protected int mMaxLineCount = 0;
    protected Font mTrueTypeFont;
    protected UIFont mFont;
    protected Effect mEffectStyle = Effect.None;
    protected Color mEffectColor = Color.black;
    protected string mProcessedText = string.Empty;
    protected Vector2 mPrintedSize = Vector2.zero;

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? string.Empty;
            if (mText == v)
            {
                return;
            }
            mText = v;
            ProcessText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = Mathf.Clamp(value, 0, 256);
            ProcessText();
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            ProcessText();
        }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set
        {
            mSpacingX = value;
            ProcessText();
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            ProcessText();
        }
    }

    /// <summary>
    /// Whether [rrggbb], [-] and similar markup is read as colour/style symbols.
    /// </summary>
    public bool supportEncoding
    {
        get { return mEncoding; }
        set
        {
            mEncoding = value;
            ProcessText();
        }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont; }
        set { mTrueTypeFont = value; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    /// <summary>
    /// The text as laid out: line breaks inserted where it wraps, lines that don't fit left out.
    /// </summary>
    public string processedText
    {
        get { return mProcessedText; }
    }

    public Vector2 printedSize
    {
        get { return mPrintedSize; }
    }

    public override void MarkAsChanged()
    {
        base.MarkAsChanged();
        ProcessText();
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        ProcessText();
    }

    /// <summary>
    /// Puts this label's settings into NGUIText, as measuring expects.
    /// </summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontScale = 1f;
        NGUIText.finalSize = Mathf.RoundToInt(mFontSize / NGUIText.pixelDensity);
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.finalSpacingX = mSpacingX;
        NGUIText.finalLineHeight = mFontSize + mSpacingY;
        NGUIText.encoding = mEncoding;
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
    }

    /// <summary>
    /// Lays the text out for the overflow method: ResizeFreely breaks only at '\n' and takes the
    /// printed size, ResizeHeight wraps at the width and takes the printed height, ShrinkContent
    /// wraps at the width and keeps every line, ClampContent also leaves out lines below the height.
    /// </summary>
    protected void ProcessText()
    {
        UpdateNGUIText();
        if (mOverflow == Overflow.ResizeFreely)
        {
            NGUIText.rectWidth = 1000000;
            NGUIText.rectHeight = 1000000;
        }
        else if (mOverflow == Overflow.ResizeHeight || mOverflow == Overflow.ShrinkContent)
        {
            NGUIText.rectHeight = 1000000;
        }

        NGUIText.WrapText(mText, out mProcessedText);
        mPrintedSize = NGUIText.CalculatePrintedSize(mProcessedText);

        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(minWidth, Mathf.RoundToInt(mPrintedSize.x));
            mHeight = Mathf.Max(minHeight, Mathf.RoundToInt(mPrintedSize.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Mathf.Max(minHeight, Mathf.RoundToInt(mPrintedSize.y));
        }
    }
}
