/*
 * Fills a scene record from a parsed row and types a holder to it. A single byte win condition
 * goes with the int-list WinArg, while lose conditions are a byte list beside the int-list
 * LoseArgs, so one scene can hold several lose kinds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 场景的Content </summary>
[Serializable]
public class SceneContent : BaseContent
{
    public string SceneName;
    public byte WinCondition;
    public List<int> WinArg;
    public List<byte> LoseConditions;
    public List<int> LoseArgs;
    public string ConfigName;
    public string TriggerFatherName;
    public int MapInfo;
    public int MapBuff;
    public int AvatarBuff;
    public int MaxExistMonster;
    public bool ForbiddenSummon;

    public SceneContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SceneName = element.stringList[0];
        WinCondition = element.byteList[0];
        WinArg = element.intContentList[0].list;
        // LoseConditions comes from byte-list slot 0, not from byteList; the plain byte slot 0 is
        // WinCondition.
        LoseConditions = element.byteContentList[0].list;
        LoseArgs = element.intContentList[1].list;
        ConfigName = element.stringList[1];
        TriggerFatherName = element.stringList[2];
        MapInfo = element.intList[1];
        MapBuff = element.intList[2];
        AvatarBuff = element.intList[3];
        MaxExistMonster = element.intList[4];
        ForbiddenSummon = element.boolList[0];
    }
}

/// <summary> 场景的Holder </summary>
public class SceneHolder : BaseHolder<SceneContent>
{
}
