/*
 * A dragon crystal (龙晶): an equipment extra skill (ExtraSkillHolder) carried into battle by a
 * battle player. It keeps the extra skill and the battle-scene index of the NPC
 * the crystal stands for there; 0 = it has none (indexes start at 1), which is the case for every
 * crystal the tables describe now, so removing a crystal's NPC by Index is then a no-op.
 */
using UnityEngine;

public class Dragonshard
{
    private int m_nExtraSkillID;
    private ExtraSkillContent m_content;
    private uint m_uiIndex = 0;

    public Dragonshard(int extraSkillID, CBaseNpc owner)
    {
        m_nExtraSkillID = extraSkillID;
        m_content = HolderManager.m_ExtraSkillHolder.GetStaticInfo(extraSkillID);
        if (m_content == null)
        {
            Debug.Log("Dragonshard: no extra skill " + extraSkillID);
        }
    }

    public int ExtraSkillID
    {
        get { return m_nExtraSkillID; }
    }

    /// <summary>
    /// 龙晶NPC在战斗场景中的索引 (0 = none)
    /// </summary>
    public uint Index
    {
        get { return m_uiIndex; }
    }
}
