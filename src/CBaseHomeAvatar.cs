/*
 * The hero walking in the home area. Init loads the hero model (PlayerHolder) at a position; when
 * it is in, LoadAvatarCompleted gives it a nav mesh agent, its weapons, its animator controller
 * ("_model" → "_ctrl") and its relic, and sets it idle. SetDestPosition walks it on the nav mesh in
 * the run state until CheckReached; the idle state stops the agent. UpdatePlayerSpeed follows the
 * hero's speed attribute. Release removes model, weapons and relic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Init starts an asynchronous model load that calls back into LoadAvatarCompleted, which then
/// starts a second load for the animator controller handled by LoadAnimatorCompleted. Until the
/// model is in, Update does nothing and GetPosition gives the born position. Until the controller
/// is in, PlayAction plays nothing. The state manager is built once in the constructor and reset on
/// each load, controller arrival and release. Release clears the model, agent and animator, so a
/// later Init starts the same sequence again.
/// </summary>
public class CBaseHomeAvatar
{
    protected CObject m_pObject = null;
    protected Transform m_myTrans = null;
    protected NavMeshAgent m_nma = null;
    protected CHomeStateMgr m_stateMgr = null;
    private CAnimator m_pAnimator = null;
    private PlayerContent m_pPlayerContent = null;
    private Vector3 m_bornPosition = Vector3.zero;
    private ReliceLoad m_pReliceLoad = null;
    /// <summary>
    /// Starts empty and is set back to empty after release, never null.
    /// </summary>
    private CObject[] m_weaponObjs = new CObject[0];
    /// <summary>
    /// Ratio of nav speed to the run animation's speed, computed by UpdatePlayerSpeed and handed to
    /// the run state.
    /// </summary>
    private float m_fActionSpeed = 1f;

    public CBaseHomeAvatar()
    {
        m_stateMgr = new CHomeStateMgr(this);
    }

    public void Init(int playerID, Vector3 position, Quaternion rotation)
    {
        // Calling Init again first destroys the previous model and its parts.
        if (m_pObject != null)
        {
            Release(eObjectDestroyType.Memory);
        }
        m_pPlayerContent = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
        if (m_pPlayerContent == null)
        {
            MyLog.LogError("no player config: " + playerID);
            return;
        }
        // The sampled position is both where the model is placed and what GetPosition returns
        // before it exists.
        m_bornPosition = Common.NavSamplePosition(position);
        m_pObject = new CObject(m_pPlayerContent.ModelPath, eObjectType.Partner, LoadAvatarCompleted);
        m_pObject.Name = "Player";
        m_pObject.BornPosition = m_bornPosition;
        m_pObject.BornRotation = rotation;
        m_pObject.LoadObject();
    }

    protected virtual void LoadAvatarCompleted(GameObject o, params object[] args)
    {
        if (o == null)
        {
            return;
        }
        m_myTrans = o.transform;
        m_nma = CBaseNpc.AddNavAgent(o);
        // Together with the extra 0.1 in CheckReached, the hero counts as arrived within 0.2
        // units.
        m_nma.stoppingDistance = 0.1f;

        m_weaponObjs = CBaseNpc.LoadWeapons((uint)m_pPlayerContent.Weapon, m_myTrans, -1);
        // Every "_model" in the model path is replaced by "_ctrl" to find the controller. It
        // arrives later, in LoadAnimatorCompleted.
        LoadHelp.LoadObject(string.Empty, m_pPlayerContent.ModelPath.Replace("_model", "_ctrl"), ThreadPriority.High, LoadAnimatorCompleted);
        ReloadRelice(SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice));
        // Runs after the agent exists so the computed speed reaches it.
        UpdatePlayerSpeed();
        m_stateMgr.Reset();
        EnterState(eActionState.Idle);
    }

    private void LoadAnimatorCompleted(string interim, Object asset)
    {
        // If the model was released before the controller arrived, the transform is null and the
        // asset is ignored.
        Animator animator = m_myTrans == null ? null : CBaseNpc.SetAnimatorCtrl(m_myTrans, interim, asset);
        if (animator == null)
        {
            return;
        }
        // Root motion is off so only the nav mesh agent moves the hero.
        animator.applyRootMotion = false;
        animator.enabled = true;
        m_pAnimator = new CAnimator(animator);
        // Plays the current state's action now that there is an animator.
        eActionState state = m_stateMgr.GetActionState();
        m_stateMgr.Reset();
        EnterState(state);
    }

    public Transform transform
    {
        get { return m_myTrans; }
    }

    public Vector3 GetPosition()
    {
        if (m_myTrans == null)
        {
            // Before the model loads or after release, the born position stands in.
            return m_bornPosition;
        }
        return m_myTrans.position;
    }

    public void EnterState(eActionState state)
    {
        m_stateMgr.EnterState(state);
    }

    public void LeaveState(eActionState state)
    {
        m_stateMgr.LeaveState(state);
    }

    public void PlayAction(eActionState state, float fSpeed, bool bReplay, float fFadeTime)
    {
        if (m_pAnimator != null)
        {
            // No finish callback is passed, so the action's end does not drive the home states.
            m_pAnimator.PlayAction(stStateData.GetActionName(state), fSpeed, bReplay, null, fFadeTime);
        }
    }

    public void StopNavMeshAgent()
    {
        // ResetPath is only called on an enabled agent.
        if (m_nma != null && m_nma.enabled)
        {
            m_nma.ResetPath();
        }
    }

    /// <summary>
    /// 寻路走到pos
    /// </summary>
    public void SetDestPosition(Vector3 pos)
    {
        if (m_nma == null)
        {
            return;
        }
        m_nma.enabled = true;
        m_nma.SetDestination(pos);
        m_nma.Resume();
        // The run state gets the action speed before it is entered, so its run animation matches
        // the nav speed.
        CHomeRunState runState = m_stateMgr.GetState(eActionState.RunInHome) as CHomeRunState;
        runState.SetActionSpeed(m_fActionSpeed);
        EnterState(eActionState.RunInHome);
    }

    /// <summary>
    /// 是否走到了目的地
    /// </summary>
    public bool CheckReached()
    {
        // No agent, a disabled agent or no path all count as arrived.
        if (m_nma == null || !m_nma.enabled || !m_nma.hasPath)
        {
            return true;
        }
        return m_nma.remainingDistance <= m_nma.stoppingDistance + 0.1f;
    }

    /// <summary>
    /// 移动速度 = 英雄移速 × 移速属性；跑步动作按动画移速调整
    /// </summary>
    public void UpdatePlayerSpeed()
    {
        if (m_pPlayerContent == null)
        {
            return;
        }
        // The hero's speed attribute is a multiplier; zero or less is treated as 1.
        double rate = (double)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_SPEED);
        if (rate <= 0)
        {
            rate = 1;
        }
        // For example, move speed 5 and rate 1.2 give 6, which a max of 5.5 caps to 5.5. A max of
        // 0 means no cap.
        float speed = (float)(m_pPlayerContent.m_moveSpeed * rate);
        if (m_pPlayerContent.m_MaxMoveSpeed > 0f && speed > m_pPlayerContent.m_MaxMoveSpeed)
        {
            speed = m_pPlayerContent.m_MaxMoveSpeed;
        }
        if (m_nma != null)
        {
            m_nma.speed = speed;
        }
        List<float> aniMoveSpeed = m_pPlayerContent.m_AniMoveSpeed;
        m_fActionSpeed = 1f;
        // The last AniMoveSpeed entry is the run animation's own speed: nav speed 6 over 4 plays
        // the run action at 1.5.
        if (aniMoveSpeed != null && aniMoveSpeed.Count > 0 && aniMoveSpeed[aniMoveSpeed.Count - 1] > 0f)
        {
            m_fActionSpeed = speed / aniMoveSpeed[aniMoveSpeed.Count - 1];
        }
    }

    public void ReloadRelice(int reliceID)
    {
        // Created on first use and kept across Release, which only unloads its relic.
        if (m_pReliceLoad == null)
        {
            m_pReliceLoad = new ReliceLoad();
        }
        m_pReliceLoad.ReloadRelice(reliceID, m_myTrans);
    }

    public virtual void Update()
    {
        if (m_myTrans == null)
        {
            return;
        }
        m_stateMgr.Update();
        if (m_pAnimator != null)
        {
            m_pAnimator.Update();
        }
    }

    public virtual void Release(eObjectDestroyType type)
    {
        if (m_pReliceLoad != null)
        {
            m_pReliceLoad.Release();
        }
        CBaseNpc.ReleaseWeapons(m_weaponObjs, type);
        m_weaponObjs = new CObject[0];
        if (m_nma != null)
        {
            m_nma.enabled = false;
        }
        if (m_pObject != null)
        {
            m_pObject.DestroyGameObject(type);
            m_pObject = null;
        }
        m_myTrans = null;
        m_nma = null;
        m_pAnimator = null;
        // The state manager survives release but is reset, so the next load starts from a clean
        // state.
        m_stateMgr.Reset();
    }
}
