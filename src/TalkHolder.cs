/*
 * Turns one record into a dialogue entry with an NPC ID, a remark, a name type byte and a text ID,
 * each read from a fixed record position, kept by TalkHolder.
 */
using UnityEngine;

[System.Serializable]
public class TalkContent : BaseContent 
{
	public int NpcID;
	public int Remark;
	public byte NameType;
	public int TalkText;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		NpcID = element.intList[1];
		Remark = element.intList[2];
		NameType = element.byteList[0];
		TalkText = element.intList[3];
		
	}
}
	
public class TalkHolder : BaseHolder<TalkContent>
{
}
