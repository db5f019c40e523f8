/*
 * Tells stories. A story id names the TalkHolder rows whose Remark is that id; their key order is
 * the order of the lines. SetInitStoryEffect starts one (ending any story still being told,
 * without its callback) and Update, run by ClientMain every frame, moves it along until it ends
 * and runs its callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class CStoryManage : SingletonObject<CStoryManage>
{
    private CBaseStory m_currStory = null;
    /// <summary>
    /// story id -> lines, built from TalkHolder the first time a story is asked for
    /// </summary>
    private Dictionary<int, List<TalkContent>> m_storyDict = null;

    public void Init()
    {
        if (m_currStory != null)
        {
            m_currStory.End(false);
        }
        m_currStory = null;
        // The tables load after start, so the lines are gathered on first use.
        m_storyDict = null;
    }

    /// <summary>
    /// 播放剧情; callback(args) runs when it is over
    /// </summary>
    public void SetInitStoryEffect(uint storyID, RegisterEvent callback, object[] args)
    {
        if (m_currStory != null && !m_currStory.IsOver)
        {
            m_currStory.End(false);
        }
        List<TalkContent> talkList = GetStoryLines((int)storyID);
        if (talkList.Count == 0)
        {
            Debug.Log("CStoryManage: story " + storyID + " has no lines");
        }
        m_currStory = new CBaseStory(storyID, talkList, callback, args);
        m_currStory.Start();
    }

    public void Update()
    {
        if (m_currStory == null)
        {
            return;
        }
        m_currStory.Update();
        if (m_currStory != null && m_currStory.IsOver)
        {
            m_currStory = null;
        }
    }

    private List<TalkContent> GetStoryLines(int storyID)
    {
        if (m_storyDict == null)
        {
            m_storyDict = new Dictionary<int, List<TalkContent>>();
            List<int> keys = new List<int>(HolderManager.m_TalkHolder.GetDict().Keys);
            keys.Sort();
            for (int i = 0; i < keys.Count; i++)
            {
                TalkContent talk = HolderManager.m_TalkHolder.GetStaticInfo(keys[i]);
                if (talk == null)
                {
                    continue;
                }
                List<TalkContent> lines;
                if (!m_storyDict.TryGetValue(talk.Remark, out lines))
                {
                    lines = new List<TalkContent>();
                    m_storyDict.Add(talk.Remark, lines);
                }
                lines.Add(talk);
            }
            if (keys.Count == 0)
            {
                // Asked before the talk table was in: gather again next time.
                m_storyDict = null;
                return new List<TalkContent>();
            }
        }
        List<TalkContent> result;
        if (m_storyDict.TryGetValue(storyID, out result))
        {
            return result;
        }
        return new List<TalkContent>();
    }
}
