/*
 * Turns one record into a weapon upgrade entry: quality, an effect list, the experience needed, a
 * material list, a challenge ID, a description ID with a string argument, and extra description
 * IDs. WeaponAttrHolder keeps the entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WeaponAttrContent : BaseContent 
{
	public byte Quality;
	public List<BaseIntContent > EffectList;
	public int NeedExp;
	public List<BaseIntContent > MaterialList;
	public int ChallengeID;
	public int ChallengeDescribeID;
	public string ChallengeDescribeArg;
	public List<int > ExtraDescribeList;
		public override void Init(FileStreamElement element)
	{
		// intList indexes 1 to 3 give NeedExp, ChallengeID and ChallengeDescribeID. The list
		// fields come from separate list tables that each start at index 0.
		base.Init(element);
		Quality = element.byteList[0];
		EffectList = element.intContentListList[0].list;
		NeedExp = element.intList[1];
		MaterialList = element.intContentListList[1].list;
		ChallengeID = element.intList[2];
		ChallengeDescribeID = element.intList[3];
ChallengeDescribeArg = element.stringList[0];
		ExtraDescribeList = element.intContentList[0].list;
		
	}
}
	
public class WeaponAttrHolder : BaseHolder<WeaponAttrContent>
{
}
