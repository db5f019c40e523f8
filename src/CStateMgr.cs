/*
 * Holds the action states of one battle NPC and which one is current. EnterState leaves the
 * current state and enters the asked one (again only with bReEnter); a dead NPC only enters the
 * dead state. LeaveState returns to idle when the state named is the current one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CStateMgr
{
    private CBaseNpc m_pNpc;
    private Dictionary<eActionState, CBaseState> m_stateDict = new Dictionary<eActionState, CBaseState>();
    private CBaseState m_pCurrState = null;

    public CStateMgr(CBaseNpc pNpc)
    {
        m_pNpc = pNpc;
        AddState(new CNormalState(pNpc));
        AddState(new CRunState(pNpc));
        AddState(new CSkillState(pNpc));
        AddState(new CActionState(pNpc, eActionState.BeHit));
        AddState(new CRollState(pNpc));
        AddState(new CActionState(pNpc, eActionState.Dead));
        AddState(new CBeTauntState(pNpc));
    }

    private void AddState(CBaseState state)
    {
        m_stateDict[state.GetState()] = state;
    }

    public CBaseState GetState(eActionState state)
    {
        CBaseState result = null;
        m_stateDict.TryGetValue(state, out result);
        return result;
    }

    public CBaseState GetCurrState()
    {
        return m_pCurrState;
    }

    public eActionState GetCurrActState()
    {
        return m_pCurrState == null ? eActionState.Idle : m_pCurrState.GetState();
    }

    public bool EnterState(eActionState state, bool bReEnter)
    {
        CBaseState next = GetState(state);
        if (next == null)
        {
            return false;
        }
        if (m_pNpc.IsDead() && state != eActionState.Dead)
        {
            return false;
        }
        if (next == m_pCurrState && !bReEnter)
        {
            return false;
        }
        if (m_pCurrState != null)
        {
            m_pCurrState.LeaveState();
        }
        m_pCurrState = next;
        next.EnterState();
        return true;
    }

    public void LeaveState(eActionState state)
    {
        if (m_pCurrState != null && m_pCurrState.GetState() == state)
        {
            EnterState(eActionState.Idle, true);
        }
    }

    public void Update()
    {
        if (m_pCurrState != null)
        {
            m_pCurrState.Update();
        }
    }
}
