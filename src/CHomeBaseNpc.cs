/*
 * Base of an NPC standing in the home area: its HomeNPCContent row, loaded object, transform,
 * animator and current action. Update runs its animator; PlayAction plays a one-off action (the
 * row's EventAction) and goes back to idle when it ends; Release removes the NPC's object.
 */
using UnityEngine;

public class CHomeBaseNpc
{
    protected HomeNPCContent m_pNpcLoader = null;
    protected CObject m_npcCObj = null;
    protected Transform m_npcTrans = null;
    protected GameObject m_npcGameObj = null;
    protected eActionState m_animationState = eActionState.Idle;
    protected CAnimator m_animator = null;
    //配置的出生位置
    protected Vector3 m_npcPostion = Vector3.zero;
    private Vector3 m_loadedPosition = Vector3.zero;

    public HomeNPCContent homeNpcLoader
    {
        get { return m_pNpcLoader; }
    }

    /// <summary>
    /// Where the NPC stands: its loaded position, or its configured one before the model is in.
    /// </summary>
    public Vector3 npcposition
    {
        get { return m_npcTrans != null ? m_loadedPosition : m_npcPostion; }
        protected set { m_loadedPosition = value; }
    }

    public void Update()
    {
        if (m_animator != null)
        {
            m_animator.Update();
        }
    }

    public void PlayAction(string action)
    {
        if (m_animator == null || string.IsNullOrEmpty(action))
        {
            return;
        }
        m_animator.PlayAction(action, 1f, true, ReturnToIdle, 0.1f);
    }

    private void ReturnToIdle()
    {
        m_animationState = eActionState.Idle;
        if (m_animator != null)
        {
            m_animator.PlayAction(stStateData.GetActionName(m_animationState), 1f, false, null, 0.2f);
        }
    }

    public void Release(eObjectDestroyType type)
    {
        if (m_npcCObj != null)
        {
            m_npcCObj.DestroyGameObject(type);
            m_npcCObj = null;
        }
        m_npcTrans = null;
        m_npcGameObj = null;
        m_animator = null;
    }
}
