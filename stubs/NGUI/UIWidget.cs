// Stand-in for NGUI's UIWidget: a drawable rectangle that keeps its colour, alpha, depth, size and pivot.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
    }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth = 0;
    protected Material mMat;
    protected Texture mTex;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public virtual int minWidth
    {
        get { return 2; }
    }

    public virtual int minHeight
    {
        get { return 2; }
    }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = Mathf.Max(value, minWidth);
            MarkAsChanged();
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = Mathf.Max(value, minHeight);
            MarkAsChanged();
        }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = Mathf.Max(w, minWidth);
        mHeight = Mathf.Max(h, minHeight);
        MarkAsChanged();
    }

    /// <summary>
    /// Called when the size changes; a widget that lays out content (a label) does it again.
    /// </summary>
    public virtual void MarkAsChanged()
    {
    }

    public virtual Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    public virtual Texture mainTexture
    {
        get { return mTex; }
        set { mTex = value; }
    }

    /// <summary>
    /// The nearest UIPanel on this object or above it.
    /// </summary>
    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(cachedGameObject); }
    }

    public override float CalculateFinalAlpha(int frameID)
    {
        UIPanel p = panel;
        return p != null ? mColor.a * p.finalAlpha : mColor.a;
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            return Corners(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    /// <summary>
    /// Rounds the position to whole units and the scale to plus or minus one.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Transform t = cachedTransform;
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 ls = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }
}
