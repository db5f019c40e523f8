/*
 * Small state objects for home-area avatars. Each holds its avatar and the eActionState it stands
 * for, and offers EnterState, Update and LeaveState hooks. The idle state stops nav mesh movement.
 * The run state plays the run animation and asks to leave once the avatar reports it has reached
 * its goal.
 */
using UnityEngine;

#region CBaseHomeState
public class CBaseHomeState
{
    protected CBaseHomeAvatar m_pHomeAvatar;
    protected eActionState m_state;

    public CBaseHomeState(CBaseHomeAvatar pAvatar, eActionState state)
    {
        m_pHomeAvatar = pAvatar;
        m_state = state;
    }

    public virtual void EnterState()
    {
    }

    public virtual void LeaveState()
    {

    }

    public virtual void Update()
    {
    }

    public eActionState GetState()
    {
        return m_state;
    }
}
#endregion

#region CHomeNormalState
public class CHomeNormalState : CBaseHomeState
{
    public CHomeNormalState(CBaseHomeAvatar pAvatar)
        : base(pAvatar, eActionState.Idle)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        // Blends into the idle action over 0.2, then halts the nav mesh agent.
        m_pHomeAvatar.PlayAction(m_state, 1f, false, 0.2f);
        m_pHomeAvatar.StopNavMeshAgent();
    } 
}
#endregion

#region CHomeRunState
public class CHomeRunState : CBaseHomeState
{
    /// <summary>
    /// Starts at 0, so unless SetActionSpeed is called before EnterState the run action is played
    /// with speed 0.
    /// </summary>
    private float m_fActionSpeed;

    public CHomeRunState(CBaseHomeAvatar pAvatar)
        : base(pAvatar, eActionState.RunInHome)
    {
    }

    public override void EnterState()
    {
        base.EnterState();
        m_pHomeAvatar.PlayAction(m_state, m_fActionSpeed, false, 0.05f);
    }

    public void SetActionSpeed(float fSpeed)
    {
        m_fActionSpeed = fSpeed;
    }

    public override void Update()
    {
        base.Update();

        // Once the avatar reports arrival, the state asks it to leave RunInHome.
        if (m_pHomeAvatar.CheckReached())
        {
            m_pHomeAvatar.LeaveState(m_state);
        }
    }
}
#endregion
