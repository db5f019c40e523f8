/*
 * A passive skill a battle NPC carries: its skill upgrade row. Its immunity flags and
 * trigger scripts are read from the row by the NPC.
 */
using UnityEngine;

public class CUnActiveSkill
{
    private SkillUpContent m_pSkillUpContent;

    public CUnActiveSkill(SkillUpContent content, int nLevel)
    {
        m_pSkillUpContent = content;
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
