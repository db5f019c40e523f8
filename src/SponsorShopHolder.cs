/*
 * Turns one record into a shop entry with an item type byte, a list of item ints and a price, kept
 * by SponsorShopHolder.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SponsorShopContent : BaseContent 
{
	public byte ItemType;
	public List<int > ItemList;
	public int ItemPrice;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		ItemType = element.byteList[0];
		ItemList = element.intContentList[0].list;
		ItemPrice = element.intList[1];
		
	}
}
	
public class SponsorShopHolder : BaseHolder<SponsorShopContent>
{
}
