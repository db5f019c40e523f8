// Stand-in for NGUI's UIButton: a button that runs its onClick delegates when a click message arrives while it is enabled, and swaps sprites by state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    /// <summary>
    /// The button whose onClick delegates are running.
    /// </summary>
    public static UIButton current;

    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap = false;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private UISprite mSprite;
    private string mNormalSprite;
    private bool mButtonEnabled = true;

    /// <summary>
    /// A disabled button ignores clicks and shows its disabled colour and sprite.
    /// </summary>
    public override bool isEnabled
    {
        // This stub tracks enabled state with a private flag; NGUI's UIButton reads and toggles
        // the object's collider instead.
        get { return enabled && mButtonEnabled; }
        set
        {
            if (mButtonEnabled != value)
            {
                mButtonEnabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null)
        {
            mNormalSprite = mSprite.spriteName;
        }
    }

    protected override void OnEnable()
    {
        if (isEnabled)
        {
            base.OnEnable();
        }
        else
        {
            SetState(State.Disabled, true);
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        switch (state)
        {
            case State.Normal:
                SetSprite(mNormalSprite);
                break;
            case State.Hover:
                SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite);
                break;
            case State.Pressed:
                SetSprite(string.IsNullOrEmpty(pressedSprite) ? mNormalSprite : pressedSprite);
                break;
            case State.Disabled:
                SetSprite(string.IsNullOrEmpty(disabledSprite) ? mNormalSprite : disabledSprite);
                break;
        }
    }

    protected void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
        {
            mSprite.spriteName = sp;
            if (pixelSnap)
            {
                mSprite.MakePixelPerfect();
            }
        }
    }
}
