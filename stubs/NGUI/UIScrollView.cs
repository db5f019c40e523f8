// Stand-in for NGUI's UIScrollView: scrolls the content of its clipped panel by moving the panel and its clip offset in opposite directions; drags, momentum, spring-back into bounds and scroll bars.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;

    /// <summary>
    /// When the content fits inside the panel, drags don't move it.
    /// </summary>
    public bool disableDragIfFits = false;

    /// <summary>
    /// How much of a drag carries on as momentum after release.
    /// </summary>
    public float momentumAmount = 35f;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public Vector2 customMovement = new Vector2(1f, 0f);

    /// <summary>
    /// Which edge of the content ResetPosition lines up with the panel.
    /// </summary>
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;
    public OnDragNotification onMomentumMove;
    public OnDragNotification onStoppedMoving;
    public UICenterOnChild centerOnChild;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected Vector3 mMomentum = Vector3.zero;
    protected Bounds mBounds;
    protected bool mCalculatedBounds = false;
    protected bool mShouldMove = false;
    protected bool mIgnoreCallbacks = false;
    protected bool mPressed = false;
    protected bool mDragStarted = false;
    protected bool mStarted = false;

    public UIPanel panel
    {
        get { return mPanel; }
    }

    public bool isDragging
    {
        get { return mPressed && mDragStarted; }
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
        get
        {
            return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f);
        }
    }

    public bool canMoveVertically
    {
        get
        {
            return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f);
        }
    }

    public virtual bool shouldMoveHorizontally
    {
        get
        {
            float size = bounds.size.x;
            if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                size += mPanel.clipSoftness.x * 2f;
            }
            return Mathf.RoundToInt(size - mPanel.finalClipRegion.z) > 0;
        }
    }

    public virtual bool shouldMoveVertically
    {
        get
        {
            float size = bounds.size.y;
            if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                size += mPanel.clipSoftness.y * 2f;
            }
            return Mathf.RoundToInt(size - mPanel.finalClipRegion.w) > 0;
        }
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

    protected virtual void OnEnable()
    {
        if (mStarted)
        {
            CheckScrollbars();
        }
    }

    protected virtual void Start()
    {
        mStarted = true;
        CheckScrollbars();
    }

    private void CheckScrollbars()
    {
        if (horizontalScrollBar != null)
        {
            EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
            horizontalScrollBar.alpha = (showScrollBars == ShowCondition.Always || shouldMoveHorizontally) ? 1f : 0f;
        }
        if (verticalScrollBar != null)
        {
            EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
            verticalScrollBar.alpha = (showScrollBars == ShowCondition.Always || shouldMoveVertically) ? 1f : 0f;
        }
    }

    public bool RestrictWithinBounds(bool instant)
    {
        return RestrictWithinBounds(instant, true, true);
    }

    /// <summary>
    /// Brings content that has been dragged out of the clip rectangle back inside it: at once, or
    /// (for MomentumAndSpring unless instant) by a spring. Returns whether it had to move.
    /// </summary>
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (mPanel == null)
        {
            return false;
        }
        Bounds b = bounds;
        Vector3 constraint = mPanel.CalculateConstrainOffset(b.min, b.max);
        if (!horizontal)
        {
            constraint.x = 0f;
        }
        if (!vertical)
        {
            constraint.y = 0f;
        }
        if (constraint.sqrMagnitude > 0.1f)
        {
            if (!instant && dragEffect == DragEffect.MomentumAndSpring)
            {
                Vector3 pos = mTrans.localPosition + constraint;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                SpringPanel.Begin(mPanel.gameObject, pos, 8f);
            }
            else
            {
                MoveRelative(constraint);
                if (Mathf.Abs(constraint.x) > 0.01f)
                {
                    mMomentum.x = 0f;
                }
                if (Mathf.Abs(constraint.y) > 0.01f)
                {
                    mMomentum.y = 0f;
                }
                if (Mathf.Abs(constraint.z) > 0.01f)
                {
                    mMomentum.z = 0f;
                }
            }
            return true;
        }
        return false;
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

    public void UpdateScrollbars()
    {
        UpdateScrollbars(true);
    }

    /// <summary>
    /// Sets the scroll bars from the content's position: value is the share of the hidden content
    /// that lies before the view (left, or above), barSize the share of the content that is visible.
    /// </summary>
    public virtual void UpdateScrollbars(bool recalculateBounds)
    {
        if (mPanel == null || (horizontalScrollBar == null && verticalScrollBar == null))
        {
            return;
        }
        if (recalculateBounds)
        {
            mCalculatedBounds = false;
            mShouldMove = shouldMove;
        }
        Bounds b = bounds;
        Vector4 clip = mPanel.finalClipRegion;
        if (horizontalScrollBar != null && b.max.x > b.min.x)
        {
            float extents = clip.z * 0.5f;
            float hiddenBefore = (clip.x - extents) - b.min.x;
            float hiddenAfter = b.max.x - (clip.x + extents);
            UpdateScrollbars(horizontalScrollBar, hiddenBefore, hiddenAfter, b.max.x - b.min.x, clip.z);
        }
        if (verticalScrollBar != null && b.max.y > b.min.y)
        {
            float extents = clip.w * 0.5f;
            float hiddenBefore = b.max.y - (clip.y + extents);
            float hiddenAfter = (clip.y - extents) - b.min.y;
            UpdateScrollbars(verticalScrollBar, hiddenBefore, hiddenAfter, b.max.y - b.min.y, clip.w);
        }
    }

    protected virtual void UpdateScrollbars(UIProgressBar slider, float hiddenBefore, float hiddenAfter, float contentSize, float viewSize)
    {
        mIgnoreCallbacks = true;
        hiddenBefore = Mathf.Max(hiddenBefore, 0f);
        hiddenAfter = Mathf.Max(hiddenAfter, 0f);
        float hidden = hiddenBefore + hiddenAfter;
        slider.value = hidden > 0.001f ? hiddenBefore / hidden : 0f;
        UIScrollBar sb = slider as UIScrollBar;
        if (sb != null)
        {
            sb.barSize = contentSize > 0f ? Mathf.Clamp01(viewSize / contentSize) : 1f;
        }
        mIgnoreCallbacks = false;
    }

    /// <summary>
    /// Scrolls so that the view shows the content at x (0 left edge, 1 right edge) and y (0 top
    /// edge, 1 bottom edge). With updateScrollbars the clip offset and the bars are set without
    /// moving the panel again.
    /// </summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        if (mPanel == null)
        {
            return;
        }
        DisableSpring();

        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y)
        {
            return;
        }
        Vector4 clip = mPanel.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = b.min.x + hx;
        float right = b.max.x - hx;
        float bottom = b.min.y + hy;
        float top = b.max.y - hy;
        if (mPanel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= mPanel.clipSoftness.x;
            right += mPanel.clipSoftness.x;
            bottom -= mPanel.clipSoftness.y;
            top += mPanel.clipSoftness.y;
        }

        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);

        if (!updateScrollbars)
        {
            Vector3 pos = mTrans.localPosition;
            if (canMoveHorizontally)
            {
                pos.x += clip.x - ox;
            }
            if (canMoveVertically)
            {
                pos.y += clip.y - oy;
            }
            mTrans.localPosition = pos;
        }
        if (canMoveHorizontally)
        {
            clip.x = ox;
        }
        if (canMoveVertically)
        {
            clip.y = oy;
        }
        Vector4 cr = mPanel.baseClipRegion;
        if (mPanel.clipping == UIDrawCall.Clipping.None)
        {
            cr = Vector4.zero;
        }
        mPanel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);

        if (updateScrollbars)
        {
            UpdateScrollbars(!mPressed);
        }
    }

    public void InvalidateBounds()
    {
        mCalculatedBounds = false;
    }

    /// <summary>
    /// Scrolls back to the content's starting edge (given by contentPivot, top-left by default).
    /// </summary>
    public void ResetPosition()
    {
        if (NGUITools.GetActive(this))
        {
            mCalculatedBounds = false;
            Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
            SetDragAmount(pv.x, 1f - pv.y, false);
            SetDragAmount(pv.x, 1f - pv.y, true);
        }
    }

    /// <summary>
    /// Scrolls to where the scroll bars point.
    /// </summary>
    public void UpdatePosition()
    {
        if (!mIgnoreCallbacks && (horizontalScrollBar != null || verticalScrollBar != null))
        {
            mIgnoreCallbacks = true;
            mCalculatedBounds = false;
            Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
            float x = horizontalScrollBar != null ? horizontalScrollBar.value : pv.x;
            float y = verticalScrollBar != null ? verticalScrollBar.value : 1f - pv.y;
            SetDragAmount(x, y, false);
            UpdateScrollbars(true);
            mIgnoreCallbacks = false;
        }
    }

    /// <summary>
    /// A scroll bar was moved: scroll to match.
    /// </summary>
    public void OnScrollBar()
    {
        if (!mIgnoreCallbacks)
        {
            mIgnoreCallbacks = true;
            float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
            float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
            SetDragAmount(x, y, false);
            mIgnoreCallbacks = false;
        }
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
        UpdateScrollbars(false);
    }

    /// <summary>
    /// Moves the content by a world-space offset.
    /// </summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = mTrans.InverseTransformPoint(absolute);
        Vector3 b = mTrans.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    /// <summary>
    /// Called by a SpringPanel after each step it moved this view by; keeps the scroll bars in
    /// step.
    /// </summary>
    public virtual void AdjustSpring(Vector3 relative)
    {
        UpdateScrollbars(false);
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
            if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
            {
                RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
            }
            if (mDragStarted && onDragFinished != null)
            {
                onDragFinished();
            }
            if (!mShouldMove && onStoppedMoving != null)
            {
                onStoppedMoving();
            }
        }
    }

    /// <summary>
    /// Drags the content by the current touch's movement.
    /// </summary>
    public void Drag()
    {
        Drag(UICamera.currentTouch.delta);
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
        if (!mDragStarted)
        {
            mDragStarted = true;
            if (onDragStarted != null)
            {
                onDragStarted();
            }
        }

        float scale = UIRoot.GetPixelSizeAdjustment(gameObject);
        Vector3 offset = new Vector3(delta.x * scale, delta.y * scale, 0f);
        if (movement == Movement.Horizontal)
        {
            offset.y = 0f;
        }
        else if (movement == Movement.Vertical)
        {
            offset.x = 0f;
        }
        else if (movement == Movement.Custom)
        {
            offset.x *= customMovement.x;
            offset.y *= customMovement.y;
        }

        mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);

        if (dragEffect == DragEffect.MomentumAndSpring && restrictWithinPanel)
        {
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
        else
        {
            MoveRelative(offset);
        }

        if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
        {
            RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
        }
    }

    /// <summary>
    /// After a release the content glides on with its momentum, slowing down, and is kept within
    /// bounds; when it stops, onStoppedMoving runs. Scroll bars are shown or hidden per
    /// showScrollBars.
    /// </summary>
    protected virtual void LateUpdate()
    {
        float delta = RealTime.deltaTime;

        if (showScrollBars != ShowCondition.Always && (verticalScrollBar != null || horizontalScrollBar != null))
        {
            if (verticalScrollBar != null)
            {
                bool show = shouldMoveVertically && (showScrollBars == ShowCondition.OnlyIfNeeded || isDragging);
                verticalScrollBar.alpha = show ? 1f : 0f;
            }
            if (horizontalScrollBar != null)
            {
                bool show = shouldMoveHorizontally && (showScrollBars == ShowCondition.OnlyIfNeeded || isDragging);
                horizontalScrollBar.alpha = show ? 1f : 0f;
            }
        }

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
            if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
            {
                if (NGUITools.GetActive(centerOnChild))
                {
                    centerOnChild.Recenter();
                }
                else
                {
                    RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
                }
            }
            if (onMomentumMove != null)
            {
                onMomentumMove();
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
            if (onStoppedMoving != null)
            {
                onStoppedMoving();
            }
        }
    }
}
