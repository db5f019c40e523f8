/*
 * The dodge roll of a battle NPC: it slides the NPC along the set direction over the roll time
 * (SetRoll), plays the roll action, and returns to idle at the end. Hits taken while rolling miss.
 */
using UnityEngine;

public class CRollState : CBaseState
{
    private Vector3 m_vDirection = Vector3.forward;
    private float m_fDistance = 5f;
    private float m_fRollTime = 0.5f;

    public CRollState(CBaseNpc pNpc)
        : base(pNpc, eActionState.Roll, false, false, false, true)
    {
    }

    /// <summary>
    /// 设置翻滚方向、距离和时间(进入状态前)
    /// </summary>
    public void SetRoll(Vector3 direction, float fDistance, float fRollTime)
    {
        direction.y = 0f;
        m_vDirection = direction.sqrMagnitude > 0.0001f ? direction.normalized : Vector3.forward;
        m_fDistance = fDistance;
        m_fRollTime = fRollTime > 0f ? fRollTime : 0.5f;
    }

    public override void EnterState()
    {
        base.EnterState();
        m_pNpc.FinishSkill();
        m_pNpc.StopMove();
        Transform trans = m_pNpc.GetTransform();
        if (trans != null)
        {
            trans.rotation = Quaternion.LookRotation(m_vDirection);
        }
        m_pNpc.PlayAction(m_state, stStateData.GetActionTime(stStateData.GetActionName(m_state)) / m_fRollTime, true, 0.05f);
    }

    public override void Update()
    {
        base.Update();
        Transform trans = m_pNpc.GetTransform();
        if (trans != null)
        {
            // Distance 5 over 0.5 s moves 10 units a second.
            trans.position += m_vDirection * (m_fDistance / m_fRollTime) * Time.deltaTime;
        }
        if (Time.time - m_fEnterTime >= m_fRollTime)
        {
            m_pNpc.EnterState(eActionState.Idle);
        }
    }
}
