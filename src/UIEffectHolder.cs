/*
 * Turns one record into a UI effect entry holding an effect path string and a float Time, kept by
 * UIEffectHolder.
 */
using UnityEngine;

[System.Serializable]
public class UIEffectContent : BaseContent 
{
	public string EffectPath;
	public float Time;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
EffectPath = element.stringList[0];
		Time = element.floatList[0];
		
	}
}
	
public class UIEffectHolder : BaseHolder<UIEffectContent>
{
}
