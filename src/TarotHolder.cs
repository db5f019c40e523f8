/*
 * Turns one record into a tarot card with a name, a card group, an invert flag, effect types, a
 * list of BaseIntContent effect arguments and an icon path, kept by TarotHolder.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TarotContent : BaseContent 
{
	public int Name;
	public int CardGroup;
	public bool Isinvert;
	public List<int > EffectType;
	public List<BaseIntContent > EffectArgs;
	public string Icon;
		public override void Init(FileStreamElement element)
	{
		base.Init(element);
		Name = element.intList[1];
		CardGroup = element.intList[2];
		Isinvert = element.boolList[0];
		EffectType = element.intContentList[0].list;
		// EffectArgs comes from intContentListList, while EffectType comes from the flat
		// intContentList.
		EffectArgs = element.intContentListList[0].list;
Icon = element.stringList[0];
		
	}
}
	
public class TarotHolder : BaseHolder<TarotContent>
{
}
