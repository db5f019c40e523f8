/*
 * The attack state of a battle NPC: on entering it starts the skill the UseSkill command left
 * pending, and it returns to idle once that skill's action is over (or could not start). A hit
 * may interrupt it; the player's commands are still taken.
 */
using UnityEngine;

public class CSkillState : CBaseState
{
    public CSkillState(CBaseNpc pNpc)
        : base(pNpc, eActionState.Attack, false, false, true, true)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        if (!m_pNpc.StartPendingSkill())
        {
            m_pNpc.EnterState(eActionState.Idle);
        }
    }

    public override void LeaveState()
    {
        base.LeaveState();
        // Leaving early (hit, roll, death, a new skill) cancels the rest of the action.
        m_pNpc.FinishSkill();
    }

    public override void Update()
    {
        base.Update();
        if (!m_pNpc.IsCasting)
        {
            m_pNpc.EnterState(eActionState.Idle);
        }
    }
}
