/*
 * Turns one record into an exploration entry (a star byte, name, target, description and challenge
 * IDs, and a count byte), reading each typed list at fixed indexes. TanxianHolder keeps the
 * entries.
 */
using UnityEngine;

[System.Serializable]
public class TanxianContent : BaseContent 
{
	public byte Star;
	public int Name;
	public int Target;
	public int Describe;
	public int ChallengeID;
	public byte Num;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		Star = element.byteList[0];
		Name = element.intList[1];
		Target = element.intList[2];
		Describe = element.intList[3];
		ChallengeID = element.intList[4];
		Num = element.byteList[1];
		
	}
}
	
public class TanxianHolder : BaseHolder<TanxianContent>
{
}
