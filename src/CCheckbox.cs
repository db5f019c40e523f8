/*
 * Wrapper of a "(Toggle)" element: a check box with NGUI toggle rules. A tap flips it; in a group
 * checking one box unchecks the others, and a checked box cannot be unchecked unless the toggle
 * allows none (UIToggle.optionCanBeNone). The state-change delegate runs on every real change,
 * whether from a tap or from setting IsChecked.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCheckbox : CElementBase
{
    private static List<CCheckbox> s_groupList = new List<CCheckbox>();

    private bool m_bChecked;
    private int m_group;
    private uint m_soundID;
    private bool m_bEnable = true;
    private CheckboxClickDelegate m_clickDelegate;
    private OnCheckBoxStateChange m_stateChange;
    private CheckboxDurationPressDelegate m_pressDelegate;

    public CCheckbox(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
        UIToggle toggle = MyCheckBox;
        if (toggle != null)
        {
            m_bChecked = toggle.value;
            m_group = toggle.group;
        }
        if (m_group != 0)
        {
            s_groupList.Add(this);
        }
        HookEvent();
    }

    public UIToggle MyCheckBox
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIToggle>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    public bool IsChecked
    {
        get { return m_bChecked; }
        set
        {
            if (m_group != 0 && !value && !OptionCanBeNone())
            {
                return;
            }
            Set(value);
        }
    }

    public string Text
    {
        get
        {
            UILabel label = m_elementObj != null ? m_elementObj.GetComponentInChildren<UILabel>(true) : null;
            return label != null ? label.text : string.Empty;
        }
        set
        {
            UILabel label = m_elementObj != null ? m_elementObj.GetComponentInChildren<UILabel>(true) : null;
            if (label != null)
            {
                label.text = value;
            }
        }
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
            UIToggle toggle = MyCheckBox;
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
        m_pressDelegate = pressDelegate;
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
        IsChecked = !m_bChecked;
        if (m_clickDelegate != null)
        {
            m_clickDelegate(this);
        }
    }

    public override bool HasDurationPress()
    {
        return m_pressDelegate != null;
    }

    public override void OnElementDurationPress(bool pressed)
    {
        if (m_pressDelegate != null)
        {
            m_pressDelegate(this, pressed);
        }
    }

    private bool OptionCanBeNone()
    {
        UIToggle toggle = MyCheckBox;
        return toggle != null && toggle.optionCanBeNone;
    }

    private void SetGroup(int group)
    {
        m_group = group;
        UIToggle toggle = MyCheckBox;
        if (toggle != null)
        {
            toggle.group = group;
        }
        if (!s_groupList.Contains(this))
        {
            s_groupList.Add(this);
        }
    }

    private void Set(bool state)
    {
        if (m_bChecked == state)
        {
            return;
        }
        if (m_group != 0 && state)
        {
            // Boxes whose panel was destroyed leave the group list here.
            s_groupList.RemoveAll(delegate(CCheckbox box) { return box.m_elementObj == null; });
            List<CCheckbox> others = new List<CCheckbox>(s_groupList);
            for (int i = 0; i < others.Count; i++)
            {
                if (others[i] != this && others[i].m_group == m_group)
                {
                    others[i].Set(false);
                }
            }
        }
        m_bChecked = state;
        UIToggle toggle = MyCheckBox;
        if (toggle != null)
        {
            toggle.value = state;
        }
        if (m_stateChange != null)
        {
            m_stateChange(this, state);
        }
    }
}
