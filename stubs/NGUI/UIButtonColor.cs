// Stand-in for NGUI's UIButtonColor: tints a widget by button state (normal, hover, pressed, disabled) as press and hover messages arrive.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    /// <summary>
    /// The object whose widget is tinted; this object when not set.
    /// </summary>
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected Color mDefaultColor = Color.white;
    protected bool mInitDone = false;
    protected UIWidget mWidget;
    protected State mState = State.Normal;

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        // Only a UIWidget is tinted in this stub; NGUI falls back to a Renderer's material or a
        // Light colour when there is no widget.
        mWidget = NGUITools.FindComponent<UIWidget>(tweenTarget);
        if (mWidget != null)
        {
            mDefaultColor = mWidget.color;
        }
    }

    protected virtual void Start()
    {
        if (!mInitDone)
        {
            OnInit();
        }
        if (!isEnabled)
        {
            SetState(State.Disabled, true);
        }
    }

    protected virtual void OnEnable()
    {
        if (mInitDone)
        {
            SetState(UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal, true);
        }
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && tweenTarget != null)
        {
            SetState(State.Normal, true);
        }
    }

    protected virtual void OnHover(bool isOver)
    {
        if (isEnabled)
        {
            if (!mInitDone)
            {
                OnInit();
            }
            if (tweenTarget != null)
            {
                SetState(isOver ? State.Hover : State.Normal, false);
            }
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            if (!mInitDone)
            {
                OnInit();
            }
            if (tweenTarget != null)
            {
                // Release always returns to Normal here; NGUI returns to Hover when the pointer is
                // still over the button.
                SetState(isPressed ? State.Pressed : State.Normal, false);
            }
        }
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone)
        {
            OnInit();
        }
        if (mState != state)
        {
            mState = state;
            UpdateColor(instant);
        }
    }

    /// <summary>
    /// Moves the widget's colour to the state's colour, over the duration unless instant.
    /// </summary>
    public void UpdateColor(bool instant)
    {
        if (tweenTarget == null)
        {
            return;
        }
        Color c;
        switch (mState)
        {
            case State.Hover:
                c = hover;
                break;
            case State.Pressed:
                c = pressed;
                break;
            case State.Disabled:
                c = disabledColor;
                break;
            default:
                c = mDefaultColor;
                break;
        }
        if (instant || duration <= 0f)
        {
            if (mWidget != null)
            {
                mWidget.color = c;
            }
            TweenColor running = NGUITools.FindComponent<TweenColor>(tweenTarget);
            if (running != null)
            {
                running.to = c;
                running.enabled = false;
            }
        }
        else if (mWidget != null)
        {
            TweenColor.Begin(tweenTarget, duration, c);
        }
    }
}
