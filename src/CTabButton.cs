/*
 * Wrapper of a "(TabButton)" element: an on/off tab over an NGUI toggle (see CToggleBase). A tap
 * flips it, and the state-change delegate runs on every real change, from a tap or from setting
 * ToggleValue.
 */
using UnityEngine;

public class CTabButton : CToggleBase
{
    public delegate void TabStateChangeDelegate(CTabButton tabButton, bool state);

    private TabStateChangeDelegate m_stateChange;

    public CTabButton(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public bool ToggleValue
    {
        get { return IsOn; }
        set { IsOn = value; }
    }

    public void SetStateChange(TabStateChangeDelegate stateChange)
    {
        m_stateChange = stateChange;
    }

    public override void OnElementClick()
    {
        IsOn = !IsOn;
    }

    protected override void StateChanged(bool state)
    {
        if (m_stateChange != null)
        {
            m_stateChange(this, state);
        }
    }
}
