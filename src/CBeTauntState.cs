/*
 * Drives a taunted NPC by choosing between attacking the taunter with its default skill and
 * running toward it, first on entry and then again after each attack's timer expires or on every
 * frame while running. A null or dead taunter gives the error behaviour, so the next Update leaves
 * the state. The Taunter setter has to be called before EnterState, because the first choice is
 * made there.
 */
using UnityEngine;

public class CBeTauntState : CBaseState
{
    private CBaseNpc m_pTaunter = null;
    private Timer m_pAttackTimer = null;
    private bool m_bGetAttackTime = false;

    private eTauntBehaviour m_eBehaviour = eTauntBehaviour.error;

    public CBeTauntState(CBaseNpc pNpc)
        : base(pNpc, eActionState.BeTauntState, false, false, false, false)
    {
        m_pAttackTimer = new Timer();
    }

    public CBaseNpc Taunter
    {
        set
        {
            m_pTaunter = value;
        }
    }

    public override void EnterState()
    {
        base.EnterState();

        m_bGetAttackTime = false;

        m_pNpc.CanMove = true;
        m_pNpc.CanTurn = true;
        m_pNpc.EnablePathFinding(false);

        m_eBehaviour = CheckBehaviour();
    }

    /// <summary>
    /// Issues the matching command as a side effect as well as returning the behaviour, so in run
    /// mode a fresh RunTo goes out every frame.
    /// </summary>
    private eTauntBehaviour CheckBehaviour()
    {
        if (m_pTaunter == null)
        {
            return eTauntBehaviour.error;
        }

        if (!m_pTaunter.IsDead())
        {
            bool bInRange = m_pNpc.IsInSkillRange(m_pNpc.DefaultSkillID, m_pTaunter, eEffectRangeType.JudgeType);
            if (bInRange)
            {
                m_pNpc.Command(eCommandType.UseSkill, new UseSkillCommandArg( m_pNpc.DefaultSkillID, m_pNpc.TargetList, false, null ));
                m_pNpc.ApplyRootMotion = true;
                return eTauntBehaviour.attack;
            }
            else
            {
                // The run target is one unit ahead of the taunter along its facing direction, not
                // its exact position.
                Vector3 vecPos = m_pTaunter.GetPosition() + m_pTaunter.GetTransform().forward * 1.0f;
                m_pNpc.Command(eCommandType.RunTo, new RunToCommandArg(vecPos, true, true));
                m_pNpc.PlayAction(eActionState.Run, 1.0f, false, 0.05f);
                m_pNpc.ApplyRootMotion = false;
                return eTauntBehaviour.run;
            }
        }

        return eTauntBehaviour.error;
    }

    public override void Update()
    {
        base.Update();

        if (m_eBehaviour == eTauntBehaviour.attack)
        {
            if (!m_bGetAttackTime)
            {
                // Results of -1 or 0 are not accepted, so this polling repeats every frame until
                // some other duration comes back.
                float fActionTime = GetActionTime();
                if (fActionTime != -1 && fActionTime != 0)
                {
                    m_bGetAttackTime = true;
                    m_pAttackTimer.SetTimer(fActionTime);
                }
            }
            else
            {
                if (m_pAttackTimer.IsExpired(false))
                {
                    m_bGetAttackTime = false;
                    m_eBehaviour = CheckBehaviour();
                    
                }
            }
        }
        else if (m_eBehaviour == eTauntBehaviour.run)
        {
            m_eBehaviour = CheckBehaviour();
        }
        else
        {
            m_pNpc.LeaveState(eActionState.BeTauntState);
        }

        // Runs on every frame whichever branch was taken, including the frame that leaves the
        // state.
        m_pNpc.Move(m_pNpc.MoveSpeed, false, true, 0.0f);
    }
}
