/*
 * The idle state of a battle NPC: it stops any movement, turns path finding back on (a taunt
 * turns it off) and plays the idle action; the NPC may move, turn, be interrupted and be
 * commanded.
 */
using UnityEngine;

public class CNormalState : CBaseState
{
    public CNormalState(CBaseNpc pNpc)
        : base(pNpc, eActionState.Idle, true, true, true, true)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_pNpc.StopMove();
        m_pNpc.EnablePathFinding(true);
        m_pNpc.PlayAction(m_state, 1f, false, 0.2f);
    }
}
