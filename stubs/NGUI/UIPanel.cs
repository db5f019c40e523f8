// Stand-in for NGUI's UIPanel: a group of widgets with its own depth, alpha and clip rectangle (clip region plus the offset scrolling moves).
using UnityEngine;

public class UIPanel : UIRect
{
    public enum RenderQueue
    {
        Automatic,
        StartAt,
    }

    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public bool softBorderPadding = true;

    protected float mAlpha = 1f;
    protected int mDepth = 0;
    protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    protected Vector2 mClipSoftness = new Vector2(4f, 4f);
    protected Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    /// <summary>
    /// The clip rectangle as centre x, y and width, height, before the clip offset.
    /// </summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>
    /// How far the clip rectangle has been moved (scrolling moves the panel one way and this the
    /// other, so the rectangle stays put on screen).
    /// </summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>
    /// The clip rectangle in use: the base region moved by the clip offset; without clipping, the
    /// screen's size around the panel's origin.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (mClipping != UIDrawCall.Clipping.None)
            {
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            }
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    /// <summary>
    /// Width and height of the clip rectangle; without clipping, of the screen in UI units.
    /// </summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None)
        {
            return new Vector2(mClipRange.z, mClipRange.w);
        }
        Vector2 size = new Vector2(Screen.width, Screen.height);
        UIRoot rt = root;
        if (rt != null)
        {
            size *= rt.pixelSizeAdjustment;
        }
        return size;
    }

    public override float CalculateFinalAlpha(int frameID)
    {
        Transform parent = cachedTransform.parent;
        UIPanel parentPanel = parent != null ? NGUITools.FindInParents<UIPanel>(parent.gameObject) : null;
        return parentPanel != null ? mAlpha * parentPanel.finalAlpha : mAlpha;
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - 0.5f * cr.z;
            float y0 = cr.y - 0.5f * cr.w;
            return Corners(x0, y0, x0 + cr.z, y0 + cr.w);
        }
    }

    /// <summary>
    /// The offset that brings the rectangle min..max (in the panel's space) inside the clip
    /// rectangle, less the soft border when softBorderPadding is on.
    /// </summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float offsetX = cr.z * 0.5f;
        float offsetY = cr.w * 0.5f;
        Vector2 minArea = new Vector2(cr.x - offsetX, cr.y - offsetY);
        Vector2 maxArea = new Vector2(cr.x + offsetX, cr.y + offsetY);
        if (softBorderPadding && mClipping == UIDrawCall.Clipping.SoftClip)
        {
            minArea.x += mClipSoftness.x;
            minArea.y += mClipSoftness.y;
            maxArea.x -= mClipSoftness.x;
            maxArea.y -= mClipSoftness.y;
        }
        Vector2 offset = NGUIMath.ConstrainRect(min, max, minArea, maxArea);
        return new Vector3(offset.x, offset.y, 0f);
    }
}
