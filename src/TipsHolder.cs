/*
 * Turns one record into a tip entry whose Loadtips value is read from intList[1], kept by
 * TipsHolder.
 */
using UnityEngine;

[System.Serializable]
public class TipsContent : BaseContent 
{
	public int Loadtips;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		Loadtips = element.intList[1];
		
	}
}
	
public class TipsHolder : BaseHolder<TipsContent>
{
}
