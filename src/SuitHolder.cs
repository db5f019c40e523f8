/*
 * Turns one record into a suit entry (type, name ID, special list, needed count, equipment list
 * and description ID), kept by SuitHolder.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SuitContent : BaseContent 
{
	public byte SuitType;
	public int SuitName;
	public List<int > SuitSpecialList;
	public byte NeedNum;
	public List<int > EquipList;
	public int DescribeID;
		public override void Init(FileStreamElement element)
	{
		// byteList and intList have separate indexes, so byteList[1] becomes NeedNum while
		// intList[1] becomes SuitName.
		base.Init(element);
		SuitType = element.byteList[0];
		SuitName = element.intList[1];
		SuitSpecialList = element.intContentList[0].list;
		NeedNum = element.byteList[1];
		EquipList = element.intContentList[1].list;
		DescribeID = element.intList[2];
		
	}
}
	
public class SuitHolder : BaseHolder<SuitContent>
{
}
