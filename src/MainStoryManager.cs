/*
 * The main story of the current hero. AvatarData.MainStoryID names the chapter due next
 * (MainStoryHolder, 0 = the story is over). A chapter is told where its HomeNpcID says (0 = on
 * entering home, else when the player reaches that NPC) once its conditions hold; then the hero
 * moves on to NextStory and the caller's callback runs with true.
 */
using UnityEngine;

public class MainStoryManager : SingletonObject<MainStoryManager>
{
    // MainStoryContent.Condition (paired with Arg)
    private const int CONDITION_NONE = 0;
    private const int CONDITION_LEVEL = 1;        // 英雄等级 >= Arg
    private const int CONDITION_CHALLENGE = 2;    // 关卡 Arg 通关过

    private RegisterEvent m_callback = null;
    private int m_storyID = 0;

    /// <summary>
    /// 检查主线剧情; true when a chapter starts here (the callback then runs when it is over)
    /// </summary>
    public bool CheckMainStory(int homeNpcID, RegisterEvent callback)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return false;
        }
        MainStoryContent content = HolderManager.m_MainStoryHolder.GetStaticInfo(avatarData.MainStoryID);
        if (content == null)
        {
            return false;
        }
        if (content.HomeNpcID != homeNpcID)
        {
            return false;
        }
        if (!IsConditionMet(content, avatarData))
        {
            return false;
        }

        m_callback = callback;
        m_storyID = content.Key;
        SingletonObject<CStoryManage>.GetInst().SetInitStoryEffect((uint)content.ScriptID, OnStoryOver, null);
        return true;
    }

    private void OnStoryOver(params object[] args)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        MainStoryContent content = HolderManager.m_MainStoryHolder.GetStaticInfo(m_storyID);
        if (avatarData != null && content != null && avatarData.MainStoryID == m_storyID)
        {
            avatarData.MainStoryID = content.NextStory;
        }
        RegisterEvent callback = m_callback;
        m_callback = null;
        m_storyID = 0;
        if (callback != null)
        {
            callback(true);
        }
    }

    private bool IsConditionMet(MainStoryContent content, AvatarData avatarData)
    {
        if (content.Condition == null)
        {
            return true;
        }
        for (int i = 0; i < content.Condition.Count; i++)
        {
            int arg = (content.Arg != null && i < content.Arg.Count) ? content.Arg[i] : 0;
            switch (content.Condition[i])
            {
                case CONDITION_NONE:
                    break;
                case CONDITION_LEVEL:
                    if (avatarData.Level < arg)
                    {
                        return false;
                    }
                    break;
                case CONDITION_CHALLENGE:
                    if (!SingletonObject<OpenManager>.GetInst().IsChallengeWon(arg))
                    {
                        return false;
                    }
                    break;
                default:
                    Debug.Log("MainStoryManager: unknown condition " + content.Condition[i] + " of " + content.Key);
                    return false;
            }
        }
        return true;
    }
}
