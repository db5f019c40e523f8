/*
 * The run state of a battle NPC: it plays the run action at a speed matched to the move speed and
 * moves the NPC toward its destination every frame, returning to idle on arrival.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRunState : CBaseState
{
    public CRunState(CBaseNpc pNpc)
        : base(pNpc, eActionState.Run, true, true, true, true)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        // The run clip is made for the last animation move speed: running 6 with a clip made for
        // 4 plays it at 1.5.
        float fActionSpeed = 1f;
        List<float> aniMoveSpeed = m_pNpc.GetAniMoveSpeed();
        if (aniMoveSpeed != null && aniMoveSpeed.Count > 0 && aniMoveSpeed[aniMoveSpeed.Count - 1] > 0f)
        {
            fActionSpeed = m_pNpc.MoveSpeed / aniMoveSpeed[aniMoveSpeed.Count - 1];
        }
        m_pNpc.PlayAction(m_state, fActionSpeed, false, 0.05f);
    }

    public override void Update()
    {
        base.Update();
        m_pNpc.Move(m_pNpc.MoveSpeed, true, true, 0f);
    }
}
