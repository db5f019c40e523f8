/*
 * Base of one day of the seven-day sign-in: the day's panel, its number, its reward list (from
 * SignInHolder) and its state (not yet, can sign today, signed). Init shows the day number and the
 * state; UpdateState shows the signed mark on a signed day. Subclasses draw the reward and do the
 * signing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseSign
{
    protected CPanel m_panel;
    protected eSignInState m_state;
    protected byte m_byDay;
    protected List<int> m_itemList;

    private CLabel lab_day;
    private CSprite spr_signed;

    public BaseSign(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
    {
        m_panel = panel;
        m_state = state;
        m_byDay = byDay;
        m_itemList = itemList != null ? itemList : new List<int>();
        if (m_panel != null)
        {
            lab_day = m_panel.GetElementBase("(Label)day", true) as CLabel;
            spr_signed = m_panel.GetElementBase("(Sprite)signed", true) as CSprite;
        }
    }

    protected virtual void Init()
    {
        if (lab_day != null)
        {
            lab_day.Text = m_byDay.ToString();
        }
    }

    protected virtual void UpdateState()
    {
        if (spr_signed != null)
        {
            spr_signed.SetActive(m_state == eSignInState.Signed);
        }
    }

    /// <summary>
    /// Lets go of what the day shows when the sign-in screen closes.
    /// </summary>
    public virtual void Close()
    {
        if (m_panel != null)
        {
            m_panel.ReleaceParticle(eObjectDestroyType.Memory);
        }
    }
}
