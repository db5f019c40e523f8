/*
 * Defines a ForverFightContent record per floor, with monster, boss and skill ID lists, and its
 * holder. Init reads Floor and BuffID from ints 1 and 2, the three lists from int-lists 0 to 2,
 * and SkillNum from byte 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ForverFightContent : BaseContent
{
	public int Floor;
	public List<int> MonsterList;//怪物ID
    public List<int> BossList;//boss ID
    public List<int> SkillList;//技能ID
	public byte SkillNum;//技能数量
	public int BuffID;//词缀ID



    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Floor = element.intList[1];
				MonsterList = element.intContentList[0].list;
				BossList = element.intContentList[1].list;
				SkillList = element.intContentList[2].list;
				SkillNum = element.byteList[0];
				BuffID = element.intList[2];

    }
}
public class ForverFightHolder : BaseHolder<ForverFightContent>
{
}
