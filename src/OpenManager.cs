/*
 * Feature unlocks of the current hero. Each OpenHolder row names a condition (the hero's level or
 * a challenge won once) that opens the feature. InitOpenDict records, when a hero is created or
 * loaded, which features are open already; CheckOpen (the home screen runs it each time it opens)
 * opens the ones whose condition has since been met and queues their notice on SystemOpenMediator.
 * A feature without a row has no condition and is always open.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenManager : SingletonObject<OpenManager>
{
    // OpenContent.Condition
    private const byte CONDITION_NONE = 0;
    private const byte CONDITION_LEVEL = 1;        // 英雄等级 >= Arg[0]
    private const byte CONDITION_CHALLENGE = 2;    // 关卡 Arg[0] 通关过

    /// <summary>
    /// open id -> opened, for the current hero
    /// </summary>
    private Dictionary<int, bool> m_openDict = new Dictionary<int, bool>();

    /// <summary>
    /// 初始化开启状态 for the hero just created (bNewPlayer) or loaded: what its progress meets
    /// is open at once, without a notice
    /// </summary>
    public void InitOpenDict(bool bNewPlayer)
    {
        m_openDict.Clear();
        Dictionary<int, OpenContent> dict = HolderManager.m_OpenHolder.GetDict();
        foreach (KeyValuePair<int, OpenContent> kvp in dict)
        {
            m_openDict[kvp.Key] = IsConditionMet(kvp.Value);
        }
    }

    /// <summary>
    /// 检查新开启的功能并提示
    /// </summary>
    public void CheckOpen()
    {
        if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData == null)
        {
            return;
        }
        Dictionary<int, OpenContent> dict = HolderManager.m_OpenHolder.GetDict();
        List<int> newOpen = new List<int>();
        foreach (KeyValuePair<int, OpenContent> kvp in dict)
        {
            bool bOpen;
            if (m_openDict.TryGetValue(kvp.Key, out bOpen) && bOpen)
            {
                continue;
            }
            if (IsConditionMet(kvp.Value))
            {
                newOpen.Add(kvp.Key);
            }
        }
        newOpen.Sort();
        for (int i = 0; i < newOpen.Count; i++)
        {
            m_openDict[newOpen[i]] = true;
            SingletonObject<SystemOpenMediator>.GetInst().SetOpen(newOpen[i]);
        }
    }

    /// <summary>
    /// 功能是否开启
    /// </summary>
    public bool IsOpen(int openID)
    {
        bool bOpen;
        if (m_openDict.TryGetValue(openID, out bOpen))
        {
            return bOpen;
        }
        OpenContent content = HolderManager.m_OpenHolder.GetStaticInfo(openID);
        if (content == null)
        {
            return true;
        }
        return IsConditionMet(content);
    }

    private bool IsConditionMet(OpenContent content)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        switch (content.Condition)
        {
            case CONDITION_NONE:
                return true;
            case CONDITION_LEVEL:
                if (avatarData == null || content.Arg == null || content.Arg.Count < 1)
                {
                    return false;
                }
                return avatarData.Level >= content.Arg[0];
            case CONDITION_CHALLENGE:
                if (content.Arg == null || content.Arg.Count < 1)
                {
                    return false;
                }
                return IsChallengeWon(content.Arg[0]);
        }
        Debug.Log("OpenManager: unknown open condition " + content.Condition + " of " + content.Key);
        return false;
    }

    /// <summary>
    /// Whether the hero has won the challenge once (the main story asks it too).
    /// </summary>
    public bool IsChallengeWon(int challengeID)
    {
        List<BattleData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.BattleDataList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].ChallengeID == challengeID)
            {
                return list[i].First == 0;
            }
        }
        return false;
    }
}
