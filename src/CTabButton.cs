/*
 * Wrapper of a "(TabButton)" element: an on/off tab over an NGUI toggle. A tap flips it (a tab in
 * a toggle group stays on and turns the other tabs of its group off), and the state-change
 * delegate runs on every real change, from a tap or from setting ToggleValue.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTabButton : CElementBase
{
    public delegate void TabStateChangeDelegate(CTabButton tabButton, bool state);

    private static List<CTabButton> s_groupList = new List<CTabButton>();

    private bool m_bValue;
    private int m_group;
    private TabStateChangeDelegate m_stateChange;

    public CTabButton(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
        UIToggle toggle = MyToggle;
        if (toggle != null)
        {
            m_bValue = toggle.value;
            m_group = toggle.group;
        }
        if (m_group != 0)
        {
            s_groupList.Add(this);
        }
        HookEvent();
    }

    private UIToggle MyToggle
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIToggle>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    public bool ToggleValue
    {
        get { return m_bValue; }
        set
        {
            if (m_group != 0 && !value)
            {
                UIToggle toggle = MyToggle;
                if (toggle == null || !toggle.optionCanBeNone)
                {
                    return;
                }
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

    public void SetStateChange(TabStateChangeDelegate stateChange)
    {
        m_stateChange = stateChange;
    }

    public override void OnElementClick()
    {
        ToggleValue = !m_bValue;
    }

    private void Set(bool state)
    {
        if (m_bValue == state)
        {
            return;
        }
        if (m_group != 0 && state)
        {
            s_groupList.RemoveAll(delegate(CTabButton tab) { return tab.m_elementObj == null; });
            List<CTabButton> others = new List<CTabButton>(s_groupList);
            for (int i = 0; i < others.Count; i++)
            {
                if (others[i] != this && others[i].m_group == m_group)
                {
                    others[i].Set(false);
                }
            }
        }
        m_bValue = state;
        UIToggle toggle = MyToggle;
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
