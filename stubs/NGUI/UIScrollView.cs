// Stand-in for NGUI's UIScrollView: scrolls the content of its clipped panel by moving the panel and its clip offset in opposite directions; drags, momentum and spring-back into bounds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;

    /// <summary>
    /// When the content fits inside the panel, drags don't move it.
    /// </summary>
    public bool disableDragIfFits = false;

    /// <summary>
    /// How much of a drag carries on as momentum after release.
    /// </summary>
    public float momentumAmount = 35f;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public OnDragNotification onDragFinished;
    public UICenterOnChild centerOnChild;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Vector3 mMomentum = Vector3.zero;
    protected Bounds mBounds;
    protected bool mCalculatedBounds = false;
    protected bool mShouldMove = false;
    protected bool mPressed = false;
    protected bool mDragStarted = false;

    public UIPanel panel
    {
        get { return mPanel; }
    }

    /// <summary>
    /// Bounds of the content's widgets in the panel's own space (worked out again after
    /// InvalidateBounds, a press or ResetPosition).
    /// </summary>
    public virtual Bounds bounds
    {
        get
        {
            if (!mCalculatedBounds)
            {
                mCalculatedBounds = true;
                mTrans = transform;
                mBounds = NGUIMath.CalculateRelativeWidgetBounds(mTrans, mTrans);
            }
            return mBounds;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical; }
    }

    /// <summary>
    /// Whether a drag may move the content: always, unless disableDragIfFits is set and the content
    /// lies inside the clip rectangle along the directions it can move.
    /// </summary>
    protected virtual bool shouldMove
    {
        get
        {
            if (!disableDragIfFits)
            {
                return true;
            }
            if (mPanel == null)
            {
                return false;
            }
            Vector4 clip = mPanel.finalClipRegion;
            Bounds b = bounds;
            float hx = clip.z * 0.5f;
            float hy = clip.w * 0.5f;
            if (canMoveHorizontally)
            {
                if (b.min.x < clip.x - hx || b.max.x > clip.x + hx)
                {
                    return true;
                }
            }
            if (canMoveVertically)
            {
                if (b.min.y < clip.y - hy || b.max.y > clip.y + hy)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The speed the content keeps moving at; setting it lets the view move again.
    /// </summary>
    public Vector3 currentMomentum
    {
        get { return mMomentum; }
        set
        {
            mMomentum = value;
            mShouldMove = true;
        }
    }

    protected virtual void Awake()
    {
        mTrans = transform;
        mPanel = NGUITools.FindComponent<UIPanel>(gameObject);
        if (mPanel == null)
        {
            mPanel = gameObject.AddComponent<UIPanel>();
        }
        if (mPanel.clipping == UIDrawCall.Clipping.None)
        {
            mPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
        }
    }

    /// <summary>
    /// Brings content that has been dragged out of the clip rectangle back inside it by a spring.
    /// </summary>
    private void RestrictWithinBounds()
    {
        Bounds b = bounds;
        Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
        if (!canMoveHorizontally)
        {
            constraint.x = 0f;
        }
        if (!canMoveVertically)
        {
            constraint.y = 0f;
        }
        if (constraint.sqrMagnitude > 0.1f)
        {
            Vector3 pos = mTrans.localPosition + constraint;
            pos.x = Mathf.Round(pos.x);
            pos.y = Mathf.Round(pos.y);
            SpringPanel.Begin(mPanel.gameObject, pos, 8f);
        }
    }

    /// <summary>
    /// Stops a spring moving this view.
    /// </summary>
    public void DisableSpring()
    {
        SpringPanel sp = NGUITools.FindComponent<SpringPanel>(gameObject);
        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    /// <summary>
    /// Scrolls back to the content's top-left edge.
    /// </summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this) || mPanel == null)
        {
            return;
        }
        mCalculatedBounds = false;
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y)
        {
            return;
        }
        Vector4 clip = mPanel.finalClipRegion;
        float ox = b.min.x + clip.z * 0.5f;
        float oy = b.max.y - clip.w * 0.5f;
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            ox -= mPanel.clipSoftness.x;
            oy += mPanel.clipSoftness.y;
        }
        Vector3 pos = mTrans.localPosition;
        if (canMoveHorizontally)
        {
            pos.x += clip.x - ox;
            clip.x = ox;
        }
        if (canMoveVertically)
        {
            pos.y += clip.y - oy;
            clip.y = oy;
        }
        mTrans.localPosition = pos;
        Vector4 cr = mPanel.clipping == UIDrawCall.Clipping.None ? Vector4.zero : mPanel.baseClipRegion;
        mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
    }

    /// <summary>
    /// Moves the content by relative (in the panel's parent space): the panel moves, the clip
    /// offset moves back by as much, so the clip rectangle stays where it is on screen.
    /// </summary>
    public virtual void MoveRelative(Vector3 relative)
    {
        mTrans.localPosition += relative;
        Vector2 co = mPanel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        mPanel.clipOffset = co;
    }

    /// <summary>
    /// Called by a SpringPanel after each step it moved this view by; there are no scroll bars to
    /// keep in step here.
    /// </summary>
    public virtual void AdjustSpring(Vector3 relative)
    {
    }

    /// <summary>
    /// A press on the view (or on an item with UIDragScrollView) starts or ends a drag; on release
    /// the content is brought back within bounds and onDragFinished runs.
    /// </summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            mDragStarted = false;
        }
        if (!enabled || !NGUITools.GetActive(gameObject))
        {
            return;
        }
        mCalculatedBounds = false;
        mShouldMove = shouldMove;
        if (!mShouldMove)
        {
            return;
        }
        mPressed = pressed;
        if (pressed)
        {
            mMomentum = Vector3.zero;
            DisableSpring();
        }
        else
        {
            if (mPanel.clipping != UIDrawCall.Clipping.None)
            {
                RestrictWithinBounds();
            }
            if (mDragStarted && onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    /// <summary>
    /// Drags the content by a screen movement (turned into UI units), along the directions it may
    /// move; part of the movement is kept as momentum.
    /// </summary>
    public void Drag(Vector2 delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || !mShouldMove)
        {
            return;
        }
        mDragStarted = true;

        float scale = UIRoot.GetPixelSizeAdjustment(gameObject);
        Vector3 offset = new Vector3(delta.x * scale, delta.y * scale, 0f);
        if (movement == Movement.Horizontal)
        {
            offset.y = 0f;
        }
        else
        {
            offset.x = 0f;
        }

        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);

        // Past the edge the content follows the finger at half speed.
        Bounds b = bounds;
        Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
        if (!canMoveHorizontally)
        {
            constraint.x = 0f;
        }
        if (!canMoveVertically)
        {
            constraint.y = 0f;
        }
        if (constraint.magnitude > 1f)
        {
            MoveRelative(offset * 0.5f);
            mMomentum *= 0.5f;
        }
        else
        {
            MoveRelative(offset);
        }
    }

    /// <summary>
    /// After a release the content glides on with its momentum, slowing down, and is kept within
    /// bounds.
    /// </summary>
    protected virtual void LateUpdate()
    {
        float delta = RealTime.deltaTime;
        if (!mShouldMove)
        {
            return;
        }
        if (mPressed)
        {
            NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
            return;
        }
        if (mMomentum.magnitude > 0.0001f)
        {
            Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
            MoveRelative(offset);
            if (mPanel.clipping != UIDrawCall.Clipping.None)
            {
                if (NGUITools.GetActive(centerOnChild))
                {
                    centerOnChild.Recenter();
                }
                else
                {
                    RestrictWithinBounds();
                }
            }
        }
        else
        {
            mMomentum = Vector3.zero;
            SpringPanel sp = NGUITools.FindComponent<SpringPanel>(gameObject);
            if (sp != null && sp.enabled)
            {
                return;
            }
            mShouldMove = false;
        }
    }
}
