/*
 * The hit-stun and dead states of a battle NPC: each plays its action once and holds the NPC
 * still. When the hit action is over the NPC returns to idle; when the dead action is over
 * RemoveNpc runs once, and only Resurrect takes the NPC out of the dead state.
 */
using UnityEngine;

public class CActionState : CBaseState
{
    private float m_fActionTime = 0f;
    private bool m_bRemoved = false;

    public CActionState(CBaseNpc pNpc, eActionState state)
        : base(pNpc, state, false, false, false, false)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_bRemoved = false;
        m_pNpc.StopMove();
        m_fActionTime = stStateData.GetActionTime(stStateData.GetActionName(m_state));
        m_pNpc.PlayAction(m_state, 1f, true, m_state == eActionState.Dead ? 0.1f : 0.05f);
    }

    public override void Update()
    {
        base.Update();
        if (Time.time - m_fEnterTime < m_fActionTime)
        {
            return;
        }
        if (m_state != eActionState.Dead)
        {
            m_pNpc.EnterState(eActionState.Idle);
        }
        else if (!m_bRemoved)
        {
            m_bRemoved = true;
            m_pNpc.RemoveNpc();
        }
    }
}
