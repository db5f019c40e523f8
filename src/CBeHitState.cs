/*
 * The hit-stun state of a battle NPC: it plays the hit action and holds the NPC still for that
 * action's length, then returns to idle.
 */
using UnityEngine;

public class CBeHitState : CBaseState
{
    private float m_fActionTime = 0f;

    public CBeHitState(CBaseNpc pNpc)
        : base(pNpc, eActionState.BeHit, false, false, false, false)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_pNpc.StopMove();
        m_fActionTime = stStateData.GetActionTime(stStateData.GetActionName(m_state));
        m_pNpc.PlayAction(m_state, 1f, true, 0.05f);
    }

    public override void Update()
    {
        base.Update();
        if (Time.time - m_fEnterTime >= m_fActionTime)
        {
            m_pNpc.EnterState(eActionState.Idle);
        }
    }
}
