/*
 * An active skill a battle NPC can use: its skill row (SkillHolder), the learned upgrade behind it
 * when there is one (CSkillupInfo) and its cooldown. CD is the time left until it can be used
 * again; StartCD begins a cooldown of the given length.
 */
using UnityEngine;

public class CInitiativeSkill
{
    private SkillContent m_pSkillInfo;
    private CSkillupInfo m_pSkillUpInfo;
    private float m_fReadyTime = 0f;

    public CInitiativeSkill(SkillContent skillInfo, CSkillupInfo skillUpInfo)
    {
        m_pSkillInfo = skillInfo;
        m_pSkillUpInfo = skillUpInfo;
    }

    public uint GetSkillID()
    {
        return (uint)m_pSkillInfo.Key;
    }

    /// <summary>
    /// 技能强化ID(没有强化数据时为0)
    /// </summary>
    public uint GetSkillUpID()
    {
        if (m_pSkillUpInfo == null || m_pSkillUpInfo.skilluploader == null)
        {
            return 0;
        }
        return (uint)m_pSkillUpInfo.skilluploader.Key;
    }

    public SkillContent GetSkillInfo()
    {
        return m_pSkillInfo;
    }

    public CSkillupInfo GetSkillUpInfo()
    {
        return m_pSkillUpInfo;
    }

    /// <summary>
    /// 剩余冷却时间(秒)
    /// </summary>
    public float CD
    {
        get
        {
            float left = m_fReadyTime - Time.time;
            return left > 0f ? left : 0f;
        }
    }

    public void StartCD(float fTime)
    {
        m_fReadyTime = Time.time + fTime;
    }
}
