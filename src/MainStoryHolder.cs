/*
 * Fills a story record from a parsed row, reading five ints and two int lists by fixed slot, and
 * types a holder to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 剧情的Content </summary>
[Serializable]
public class MainStoryContent : BaseContent
{
    public int NextStory;
    public List<int> Condition;
    public List<int> Arg;
    public int HomeNpcID;
    public int ScriptID;
    public int SuccessGameStoryID;
    public int OtherCheckStory;

    public MainStoryContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NextStory = element.intList[1];
        // Condition and Arg come from separate int-list slots 0 and 1, so any pairing between
        // their entries is set by the table data, not by this method.
        Condition = element.intContentList[0].list;
        Arg = element.intContentList[1].list;
        HomeNpcID = element.intList[2];
        ScriptID = element.intList[3];
        SuccessGameStoryID = element.intList[4];
        OtherCheckStory = element.intList[5];
    }
}

/// <summary> 剧情的Holder </summary>
public class MainStoryHolder : BaseHolder<MainStoryContent>
{
}
