/*
 * Defines a challenge-stage record filled from one packed row, and its holder. Init runs the base
 * first, then reads each field from the list for its type, so positions count separately per type.
 * Ints run from 1 to 8, while Phyple is byte 0, icon is string 0, ResetCost is int-list 0 and
 * FirstAward is nested int-list 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ChallengeContent : BaseContent
{
	public int Name;
	public int BattleType;
	public int Mode;//难度
	public byte Phyple;//所属种族
	public int UnlockType;//解锁类型
	public int UnlockArgs;//解锁参数
	public int MapID;//地图ID
	public List<int> ResetCost;//重置挑战花费
	public List<BaseIntContent> FirstAward;//首通奖励
	public int MaxWave;//波总数
	public string icon;
	public int ExplainID;




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Name = element.intList[1];
				BattleType = element.intList[2];
				Mode = element.intList[3];
				Phyple = element.byteList[0];
				UnlockType = element.intList[4];
				UnlockArgs = element.intList[5];
				MapID = element.intList[6];
				ResetCost = element.intContentList[0].list;
				FirstAward = element.intContentListList[0].list;
				MaxWave = element.intList[7];
				icon = element.stringList[0];
				ExplainID = element.intList[8];

    }
}
public class ChallengeHolder : BaseHolder<ChallengeContent>
{
}
