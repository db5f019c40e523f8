/*
 * Base of the battle action states (idle, run, attack, hit, roll, dead, taunted). A state belongs
 * to one NPC and stands for one eActionState. On entering it applies whether the NPC may move and
 * turn; Breakable says whether a hit may interrupt it with the hit state, Controllable whether the
 * player's commands are taken while it lasts. GetActionTime gives the length of the NPC's current
 * action, -1 when it has none.
 */
using UnityEngine;

public class CBaseState
{
    protected CBaseNpc m_pNpc;
    protected eActionState m_state;
    private bool m_bCanMove;
    private bool m_bCanTurn;
    private bool m_bBreakable;
    private bool m_bControllable;
    //进入状态的时间
    protected float m_fEnterTime = 0f;

    public CBaseState(CBaseNpc pNpc, eActionState state, bool bCanMove, bool bCanTurn, bool bBreakable, bool bControllable)
    {
        m_pNpc = pNpc;
        m_state = state;
        m_bCanMove = bCanMove;
        m_bCanTurn = bCanTurn;
        m_bBreakable = bBreakable;
        m_bControllable = bControllable;
    }

    public virtual void EnterState()
    {
        m_fEnterTime = Time.time;
        m_pNpc.CanMove = m_bCanMove;
        m_pNpc.CanTurn = m_bCanTurn;
    }

    public virtual void LeaveState()
    {
        // Movement and turning come back with whatever state follows; until then both are free.
        m_pNpc.CanMove = true;
        m_pNpc.CanTurn = true;
    }

    public virtual void Update()
    {
    }

    public eActionState GetState()
    {
        return m_state;
    }

    public bool Breakable
    {
        get { return m_bBreakable; }
    }

    public bool Controllable
    {
        get { return m_bControllable; }
    }

    protected float GetActionTime()
    {
        return m_pNpc.GetActionTime();
    }
}
