/*
 * Turns one record into an item conversion entry made of six BaseIntContent lists: three material
 * lists and the low, normal and high result lists. TransformHolder keeps the entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TransformContent : BaseContent 
{
	public List<BaseIntContent > Materials1;
	public List<BaseIntContent > Materials2;
	public List<BaseIntContent > Materials3;
	public List<BaseIntContent > GetLow;
	public List<BaseIntContent > GetNormal;
	public List<BaseIntContent > GetHigh;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		// The six lists come from intContentListList entries 0 to 5 in order, so a record with
		// fewer than six entries fails when indexed.
		Materials1 = element.intContentListList[0].list;
		Materials2 = element.intContentListList[1].list;
		Materials3 = element.intContentListList[2].list;
		GetLow = element.intContentListList[3].list;
		GetNormal = element.intContentListList[4].list;
		GetHigh = element.intContentListList[5].list;
		
	}
}
	
public class TransformHolder : BaseHolder<TransformContent>
{
}
