/*
 * The talent road (仙路) of the current hero. Its nodes (GodRoadHolder) are lit by spending the
 * road material; a node can be lit only when every group of its Conditions has at least one lit
 * node. A lit node can be forgotten for diamonds (the material comes back) unless a lit node
 * still needs it. Lit nodes add their skill-up to the stat card and their Extra effect (skill
 * levels, the double dodge, the relic) through GetExtraArg; only one relic (Green) node can be
 * lit at a time. The lit set is saved on the hero (AvatarData god road data); node 1001 is the
 * root and is always lit.
 */
using System.Collections.Generic;
using UnityEngine;

public class GodRoadManager : SingletonObject<GodRoadManager>
{
    /// <summary>
    /// 仙路材料
    /// </summary>
    private const int ROAD_MATERIAL_ID = 49000007;
    private const int ROOT_ROAD_ID = 1001;
    /// <summary>
    /// 遗忘一个节点的钻石 = 节点消耗材料数 × 该值
    /// </summary>
    private const int FORGET_DIAMOND_PER_MATERIAL = 20;

    /// <summary>
    /// 额外效果: SkillLevel adds up over the lit nodes; DoubleMiss and Relice give the value of the
    /// lit node that carries them (0 when none is lit)
    /// </summary>
    public int GetExtraArg(eGodRoadExtraType type)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return 0;
        }
        int result = 0;
        Dictionary<int, bool> dict = avatarData.GetGodRoadData();
        foreach (KeyValuePair<int, bool> kvp in dict)
        {
            if (!kvp.Value)
            {
                continue;
            }
            GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(kvp.Key);
            if (content == null || content.Extra != (byte)type)
            {
                continue;
            }
            if (type == eGodRoadExtraType.SkillLevel)
            {
                result += content.ExtraArgs;
            }
            else
            {
                return content.ExtraArgs;
            }
        }
        return result;
    }

    public bool IsRoadActive(int roadID)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return false;
        }
        Dictionary<int, bool> dict = avatarData.GetGodRoadData();
        bool active;
        return dict.TryGetValue(roadID, out active) && active;
    }

    /// <summary>
    /// 开启条件: each Conditions group needs one lit node
    /// </summary>
    public bool IsRoadConditionCan(int roadID)
    {
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        if (content == null)
        {
            return false;
        }
        return IsConditionMet(content, 0);
    }

    /// <summary>
    /// 学习节点: 0 done, -1 unknown node, -2 not enough material, -3 already lit, -4 another relic
    /// node is lit, -5 conditions not met
    /// </summary>
    public int LearnNewRoad(int roadID)
    {
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (content == null || avatarData == null)
        {
            return -1;
        }
        if (IsRoadActive(roadID))
        {
            return -3;
        }
        if (!IsConditionMet(content, 0))
        {
            return -5;
        }
        if (content.Sort == (byte)eGodRoadType.Green && GetExtraArg(eGodRoadExtraType.Relice) != 0)
        {
            return -4;
        }
        int costNum = content.CostItemNUm;
        if (costNum > 0)
        {
            if (SingletonObject<ItemManager>.GetInst().GetItemNum(ROAD_MATERIAL_ID) < costNum)
            {
                return -2;
            }
            if (!SingletonObject<ItemManager>.GetInst().CostItem(ROAD_MATERIAL_ID, costNum))
            {
                return -2;
            }
        }

        SetRoad(avatarData, roadID, true);
        OnRoadChanged(content);
        return 0;
    }

    /// <summary>
    /// 遗忘节点的钻石花费
    /// </summary>
    public int ForgetCost(GodRoadContent content)
    {
        if (content == null)
        {
            return 0;
        }
        return content.CostItemNUm * FORGET_DIAMOND_PER_MATERIAL;
    }

    /// <summary>
    /// 遗忘节点: 0 done, -1 unknown / root / not lit, -2 a lit node still needs it, -3 not enough
    /// diamonds
    /// </summary>
    public int ForgetRoad(int roadID)
    {
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (content == null || avatarData == null || roadID == ROOT_ROAD_ID || !IsRoadActive(roadID))
        {
            return -1;
        }

        // Every other lit node must still meet its conditions without this one. A copy: the
        // condition checks refill the hero's own dictionary.
        Dictionary<int, bool> dict = new Dictionary<int, bool>(avatarData.GetGodRoadData());
        foreach (KeyValuePair<int, bool> kvp in dict)
        {
            if (!kvp.Value || kvp.Key == roadID)
            {
                continue;
            }
            GodRoadContent other = HolderManager.m_GodRoadHolder.GetStaticInfo(kvp.Key);
            if (other != null && !IsConditionMet(other, roadID))
            {
                return -2;
            }
        }

        int cost = ForgetCost(content);
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond < cost)
        {
            return -3;
        }
        if (cost > 0)
        {
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-cost);
        }
        if (content.CostItemNUm > 0)
        {
            SingletonObject<ItemManager>.GetInst().AddItem(ROAD_MATERIAL_ID, content.CostItemNUm);
        }

        SetRoad(avatarData, roadID, false);
        OnRoadChanged(content);
        return 0;
    }

    /// <summary>
    /// Conditions met with the node exceptRoadID counted as not lit (0 = none excepted).
    /// </summary>
    private bool IsConditionMet(GodRoadContent content, int exceptRoadID)
    {
        if (content.Conditions == null)
        {
            return true;
        }
        for (int i = 0; i < content.Conditions.Count; i++)
        {
            List<int> group = content.Conditions[i].list;
            if (group == null || group.Count == 0)
            {
                continue;
            }
            bool bAny = false;
            for (int j = 0; j < group.Count; j++)
            {
                if (group[j] == 0)
                {
                    // 0 marks a group with no condition
                    bAny = true;
                    break;
                }
                if (group[j] != exceptRoadID && IsRoadActive(group[j]))
                {
                    bAny = true;
                    break;
                }
            }
            if (!bAny)
            {
                return false;
            }
        }
        return true;
    }

    private void SetRoad(AvatarData avatarData, int roadID, bool active)
    {
        Dictionary<int, bool> dict = new Dictionary<int, bool>(avatarData.GetGodRoadData());
        dict[roadID] = active;
        avatarData.SaveGodRoadData(dict);
    }

    private void OnRoadChanged(GodRoadContent content)
    {
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        // A new relic shows on the hero at home at once (a forgotten one is taken off by the road
        // screen).
        if (content.Sort == (byte)eGodRoadType.Green &&
            SingletonBehaviour<ClientMain>.GetInst() != null &&
            SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
        {
            int reliceID = GetExtraArg(eGodRoadExtraType.Relice);
            if (reliceID != 0)
            {
                SingletonObject<CPlayer>.GetInst().ReloadRelice(reliceID);
            }
        }
    }
}
