/*
 * A learned skill upgrade (SkillUpContent row) at a level, for one owner. GetCostValue gives what
 * one use costs: CostValue[0] plus CostValue[1] for each level above 1; for the MaxMp and MaxHp
 * cost types that amount is per 10000 of the owner's maximum MP or HP.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSkillupInfo
{
    public SkillUpContent skilluploader;
    private int m_nLevel;
    private CBaseNpc m_pOwner;

    public CSkillupInfo(ushort wLevel, SkillUpContent loader, CBaseNpc pOwner)
    {
        m_nLevel = wLevel;
        skilluploader = loader;
        m_pOwner = pOwner;
    }

    public int Level
    {
        get { return m_nLevel; }
        set { m_nLevel = value; }
    }

    public int GetCostValue()
    {
        if (skilluploader == null)
        {
            return 0;
        }
        List<int> cost = skilluploader.CostValue;
        if (cost == null || cost.Count == 0)
        {
            return 0;
        }
        int level = m_nLevel < 1 ? 1 : m_nLevel;
        int value = cost[0] + (cost.Count > 1 ? cost[1] * (level - 1) : 0);
        if (m_pOwner != null)
        {
            // Example: 1500 with a maximum of 400 MP costs 60.
            switch ((eSkillUpCostType)skilluploader.CostType)
            {
                case eSkillUpCostType.MaxMp:
                    value = (int)(m_pOwner.GetMaxMp() * (value / 10000f));
                    break;
                case eSkillUpCostType.MaxHp:
                    value = (int)(m_pOwner.GetMaxHp() * (value / 10000f));
                    break;
            }
        }
        return value;
    }
}
