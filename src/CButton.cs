/*
 * Wrapper of a "(Button)" element: the button's background sprite, its caption label and its
 * tap and hold delegates. A tap (an OnClick message to the element object) plays the button's
 * sound and calls the click delegate with this button; a held press calls the press delegate
 * (see CElementEvent).
 */
using UnityEngine;
using Games.Item;

public class CButton : CElementBase
{
    private ClickDelegate m_clickDelegate;
    private uint m_soundID;
    private bool m_bMute;
    private bool m_bEnabled = true;

    public CButton(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
        HookEvent();
    }

    public UISprite MySprite
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    public UILabel MyLabel
    {
        get { return ChildLabel; }
    }

    protected override UIWidget Widget
    {
        get { return MySprite; }
    }

    public string Text
    {
        get { return GetText(MyLabel); }
        set { SetText(MyLabel, value); }
    }

    /// <summary>
    /// A disabled button shows its disabled state and takes no taps.
    /// </summary>
    public bool Enabled
    {
        get { return m_bEnabled; }
        set
        {
            m_bEnabled = value;
            if (m_elementObj != null)
            {
                UIButton button = m_elementObj.GetComponent<UIButton>();
                if (button != null)
                {
                    button.isEnabled = value;
                }
            }
        }
    }

    /// <summary>
    /// Sets what a tap does. soundID is a sound (AudioHolder key) played on the tap, 0 for the
    /// button's own click sound; bMute silences the tap; bScale keeps the press scale effect.
    /// </summary>
    public void SetClickDelegate(ClickDelegate clickDelegate, uint soundID = 0u, bool bMute = false, bool bScale = true)
    {
        m_clickDelegate = clickDelegate;
        m_soundID = soundID;
        m_bMute = bMute;
        if (m_elementObj != null)
        {
            UIPlaySound playSound = m_elementObj.GetComponent<UIPlaySound>();
            if (playSound != null)
            {
                playSound.enabled = !bMute && soundID == 0u;
            }
            UIButtonScale buttonScale = m_elementObj.GetComponent<UIButtonScale>();
            if (buttonScale != null)
            {
                buttonScale.enabled = bScale;
            }
        }
    }

    public void SetDurationPressDelegate(DurationPressDelegate pressDelegate)
    {
        SetDurationPress(pressDelegate == null ? null : (pressed => pressDelegate(this, pressed)));
    }

    public override bool CanReceiveEvent()
    {
        return m_bEnabled && base.CanReceiveEvent();
    }

    public override void OnElementClick()
    {
        if (!m_bMute && m_soundID != 0u)
        {
            SingletonObject<CMusicManager>.GetInst().CreateUISound(m_soundID);
        }
        if (m_clickDelegate != null)
        {
            m_clickDelegate(this);
        }
    }
}
