/*
 * Wrapper of a "(Toggle)" element: a check box over an NGUI toggle (see CToggleBase for the group
 * rules). A tap flips it; the state-change delegate runs on every real change, whether from a tap
 * or from setting IsChecked.
 */
using UnityEngine;

public class CCheckbox : CToggleBase
{
    private uint m_soundID;
    private bool m_bEnable = true;
    private CheckboxClickDelegate m_clickDelegate;
    private OnCheckBoxStateChange m_stateChange;

    public CCheckbox(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UIToggle MyCheckBox
    {
        get { return Toggle; }
    }

    public bool IsChecked
    {
        get { return IsOn; }
        set { IsOn = value; }
    }

    /// <summary>
    /// A box that is not enabled keeps its state and takes no taps.
    /// </summary>
    public bool Enable
    {
        get { return m_bEnable; }
        set
        {
            m_bEnable = value;
            UIToggle toggle = Toggle;
            if (toggle != null)
            {
                toggle.enabled = value;
            }
        }
    }

    public bool EnalbeCollider
    {
        set { EnabledEvent(value); }
    }

    public void SetClickDelegate(CheckboxClickDelegate clickDelegate, uint soundID = 0u)
    {
        m_clickDelegate = clickDelegate;
        m_soundID = soundID;
    }

    /// <summary>
    /// Sets the state-change delegate and the box's group (None keeps the toggle's own group).
    /// </summary>
    public void SetStateChange(OnCheckBoxStateChange stateChange, eToggleGroup group = eToggleGroup.None, uint soundID = 0u)
    {
        m_stateChange = stateChange;
        if (group != eToggleGroup.None)
        {
            SetGroup((int)group);
        }
        if (soundID != 0u)
        {
            m_soundID = soundID;
        }
    }

    public void SetDurationPressDelegate(CheckboxDurationPressDelegate pressDelegate)
    {
        SetDurationPress(pressDelegate == null ? null : (pressed => pressDelegate(this, pressed)));
    }

    public override bool CanReceiveEvent()
    {
        return m_bEnable && base.CanReceiveEvent();
    }

    public override void OnElementClick()
    {
        if (m_soundID != 0u)
        {
            SingletonObject<CMusicManager>.GetInst().CreateUISound(m_soundID);
        }
        IsOn = !IsOn;
        if (m_clickDelegate != null)
        {
            m_clickDelegate(this);
        }
    }

    protected override void StateChanged(bool state)
    {
        if (m_stateChange != null)
        {
            m_stateChange(this, state);
        }
    }
}
