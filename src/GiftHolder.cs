/*
 * Defines a gift record pairing a message string with a nested item list, and its holder; Init
 * reads string 0 and nested int-list 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GiftContent : BaseContent
{
	public string Content;//赠送语句
	public List<BaseIntContent> ItemList;//道具




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Content = element.stringList[0];
				ItemList = element.intContentListList[0].list;

    }
}
public class GiftHolder : BaseHolder<GiftContent>
{
}
