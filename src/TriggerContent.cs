/*
 * A battle wave trigger of one map: its wave number, the conditions that start it (joined by
 * Relation, each with its own argument list), whom the monsters attack, and the spawn batches:
 * delay, count, interval and interval condition, monster groups [monster, count, level], spawn
 * centre and radius.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TriggerContent : BaseContent
{
    public int Wave;
    public byte Relation;
    public List<byte> Conditions;
    public List<BaseStringContent> ConditionArgs;
    public byte TriggerType;
    public float DelayTime;
    public int LoopTimes;
    public float LoopInterval;
    public byte IntervalCondition;
    public int IntervalArg;
    public List<BaseIntContent> Monsters;
    public Vector3 BornPosition;
    public float BornRadius;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Wave = element.intList[1];
        Relation = element.byteList[0];
        Conditions = element.byteContentList[0].list;
        ConditionArgs = element.stringContentListList[0].list;
        TriggerType = element.byteList[1];
        DelayTime = element.floatList[0];
        LoopTimes = element.intList[2];
        LoopInterval = element.floatList[1];
        IntervalCondition = element.byteList[2];
        IntervalArg = element.intList[3];
        Monsters = element.intContentListList[0].list;
        BornPosition = element.vector3List[0];
        BornRadius = element.floatList[2];
    }
}
