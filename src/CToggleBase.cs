/*
 * Base of the wrappers over an NGUI toggle: "(Toggle)" check boxes (CCheckbox) and "(TabButton)"
 * tabs (CTabButton). It keeps the on/off state by NGUI toggle rules: turning one on turns the
 * others of its group off, and one that is on cannot be turned off unless the toggle allows none
 * (UIToggle.optionCanBeNone). Every real change, from a tap or from code, goes to StateChanged.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class CToggleBase : CElementBase
{
    private static List<CToggleBase> s_groupList = new List<CToggleBase>();

    private bool m_bOn;
    private int m_group;

    protected CToggleBase(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
        UIToggle toggle = Toggle;
        if (toggle != null)
        {
            m_bOn = toggle.value;
            m_group = toggle.group;
        }
        if (m_group != 0)
        {
            s_groupList.Add(this);
        }
        HookEvent();
    }

    protected UIToggle Toggle
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIToggle>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    public string Text
    {
        get { return GetText(ChildLabel); }
        set { SetText(ChildLabel, value); }
    }

    protected bool IsOn
    {
        get { return m_bOn; }
        set
        {
            if (m_group != 0 && !value)
            {
                UIToggle toggle = Toggle;
                if (toggle == null || !toggle.optionCanBeNone)
                {
                    return;
                }
            }
            Set(value);
        }
    }

    protected void SetGroup(int group)
    {
        m_group = group;
        UIToggle toggle = Toggle;
        if (toggle != null)
        {
            toggle.group = group;
        }
        if (!s_groupList.Contains(this))
        {
            s_groupList.Add(this);
        }
    }

    /// <summary>
    /// A real change of the state.
    /// </summary>
    protected abstract void StateChanged(bool state);

    private void Set(bool state)
    {
        if (m_bOn == state)
        {
            return;
        }
        if (m_group != 0 && state)
        {
            // Toggles whose panel was destroyed leave the group list here.
            s_groupList.RemoveAll(delegate(CToggleBase other) { return other.m_elementObj == null; });
            List<CToggleBase> others = new List<CToggleBase>(s_groupList);
            for (int i = 0; i < others.Count; i++)
            {
                if (others[i] != this && others[i].m_group == m_group)
                {
                    others[i].Set(false);
                }
            }
        }
        m_bOn = state;
        UIToggle toggle = Toggle;
        if (toggle != null)
        {
            toggle.value = state;
        }
        StateChanged(state);
    }
}
