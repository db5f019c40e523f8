/*
 * Turns one record into a refining entry made of quality and level bytes, needed items, split
 * items, an extra odds int and extra items. XilianHolder keeps the entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class XilianContent : BaseContent 
{
	public byte Quality;
	public byte Level;
	public List<BaseIntContent > NeedItem;
	public List<int > SplitItem;
	public int ExtraOdds;
	public List<BaseIntContent > ExtraItems;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		Quality = element.byteList[0];
		Level = element.byteList[1];
		// NeedItem and ExtraItems are entries 0 and 1 of intContentListList, while SplitItem is a
		// flat int list.
		NeedItem = element.intContentListList[0].list;
		SplitItem = element.intContentList[0].list;
		ExtraOdds = element.intList[1];
		ExtraItems = element.intContentListList[1].list;
		
	}
}
	
public class XilianHolder : BaseHolder<XilianContent>
{
}
