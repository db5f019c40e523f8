/*
 * Achievement progress. Game events go into UpdateAchieve with their type (hero level reached,
 * challenge won, forever fight won): every AchieveHolder row whose UnLockCondition is that type
 * gets its saved AchieveData (made on first progress, kept in ForverData) moved forward, and
 * IsAchieveCompleted compares that progress with the row's UnLockArg. Taking the award is the
 * achievement screen's part (it marks AchieveData.IsGetAward).
 */
using System.Collections.Generic;
using UnityEngine;

public class AchieveManager : SingletonObject<AchieveManager>
{
    /// <summary>
    /// 更新成就进度
    /// Level: arg is the hero's level; ClearMode: arg is the challenge won; Forver: arg is the
    /// forever-fight result reached. Progress never goes down.
    /// </summary>
    public void UpdateAchieve(eAchieveType type, int arg)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        Dictionary<int, AchieveContent> dict = HolderManager.m_AchieveHolder.GetDict();
        foreach (KeyValuePair<int, AchieveContent> kvp in dict)
        {
            AchieveContent content = kvp.Value;
            if (content.UnLockCondition != (byte)type)
            {
                continue;
            }

            int process;
            switch (type)
            {
                case eAchieveType.ClearMode:
                    // A clear counts only for the challenge the achievement names, and fills it.
                    if (arg != content.UnLockArg)
                    {
                        continue;
                    }
                    process = content.UnLockArg;
                    break;
                case eAchieveType.Level:
                case eAchieveType.Forver:
                    process = arg;
                    break;
                default:
                    continue;
            }

            AchieveData data = GetAchieveData(content.Key);
            if (data == null)
            {
                data = new AchieveData(AvatarDataManager.GetGameDataString(forverData.gameDataStr, eGameDataType.Achieve));
                data.AchieveID = content.Key;
                data.Process = process;
                data.IsGetAward = false;
                forverData.AddUnlockAchieve(data, true);
            }
            else if (process > data.Process)
            {
                data.Process = process;
            }
        }
    }

    /// <summary>
    /// 成就是否达成
    /// </summary>
    public bool IsAchieveCompleted(int achieveID)
    {
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(achieveID);
        if (content == null)
        {
            return false;
        }
        AchieveData data = GetAchieveData(achieveID);
        if (data == null)
        {
            return false;
        }
        return data.Process >= content.UnLockArg;
    }

    private AchieveData GetAchieveData(int achieveID)
    {
        List<AchieveData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].AchieveID == achieveID)
            {
                return list[i];
            }
        }
        return null;
    }
}
