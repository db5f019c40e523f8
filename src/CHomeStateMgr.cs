/*
 * Holds the action states of a home-area avatar (idle and run, AIMachine.cs) and which one is
 * current. IdelInHome is the idle state under its home name. Entering the current state again
 * does nothing, so a walk refreshed every frame keeps its run action going.
 */
using System.Collections.Generic;
using UnityEngine;

public class CHomeStateMgr
{
    private Dictionary<eActionState, CBaseHomeState> m_stateDict = new Dictionary<eActionState, CBaseHomeState>();
    private CBaseHomeState m_pCurrState = null;

    public CHomeStateMgr(CBaseHomeAvatar pAvatar)
    {
        CHomeNormalState normal = new CHomeNormalState(pAvatar);
        m_stateDict[eActionState.Idle] = normal;
        m_stateDict[eActionState.IdelInHome] = normal;
        m_stateDict[eActionState.RunInHome] = new CHomeRunState(pAvatar);
    }

    public CBaseHomeState GetState(eActionState state)
    {
        CBaseHomeState result = null;
        m_stateDict.TryGetValue(state, out result);
        return result;
    }

    public eActionState GetActionState()
    {
        return m_pCurrState == null ? eActionState.Idle : m_pCurrState.GetState();
    }

    public void EnterState(eActionState state)
    {
        CBaseHomeState next = GetState(state);
        if (next == null || next == m_pCurrState)
        {
            return;
        }
        if (m_pCurrState != null)
        {
            m_pCurrState.LeaveState();
        }
        m_pCurrState = next;
        next.EnterState();
    }

    public void LeaveState(eActionState state)
    {
        CBaseHomeState leaving = GetState(state);
        if (leaving != null && leaving == m_pCurrState)
        {
            EnterState(eActionState.Idle);
        }
    }

    /// <summary>
    /// Forgets the current state (the avatar's model is gone), so the next EnterState plays again.
    /// </summary>
    public void Reset()
    {
        m_pCurrState = null;
    }

    public void Update()
    {
        if (m_pCurrState != null)
        {
            m_pCurrState.Update();
        }
    }
}
