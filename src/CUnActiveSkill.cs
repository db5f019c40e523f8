/*
 * A passive skill a battle NPC carries: its skill upgrade row and level. Its immunity flags and
 * trigger scripts are read from the row by the NPC.
 */
using UnityEngine;

public class CUnActiveSkill
{
    private SkillUpContent m_pSkillUpContent;
    private int m_nLevel;

    public CUnActiveSkill(SkillUpContent content, int nLevel)
    {
        m_pSkillUpContent = content;
        m_nLevel = nLevel;
    }

    public uint GetSkillUpID()
    {
        return (uint)m_pSkillUpContent.Key;
    }

    public SkillUpContent GetSkillUpContent()
    {
        return m_pSkillUpContent;
    }
}
