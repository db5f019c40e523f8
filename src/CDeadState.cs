/*
 * The dead state of a battle NPC: it plays the dead action and, once that action is over, calls
 * RemoveNpc once. Only Resurrect takes an NPC out of it.
 */
using UnityEngine;

public class CDeadState : CBaseState
{
    private float m_fActionTime = 0f;
    private bool m_bRemoved = false;

    public CDeadState(CBaseNpc pNpc)
        : base(pNpc, eActionState.Dead, false, false, false, false)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_bRemoved = false;
        m_pNpc.StopMove();
        m_fActionTime = stStateData.GetActionTime(stStateData.GetActionName(m_state));
        m_pNpc.PlayAction(m_state, 1f, true, 0.1f);
    }

    public override void LeaveState()
    {
        base.LeaveState();
        m_bRemoved = false;
    }

    public override void Update()
    {
        if (!m_bRemoved && Time.time - m_fEnterTime >= m_fActionTime)
        {
            m_bRemoved = true;
            m_pNpc.RemoveNpc();
        }
    }
}
