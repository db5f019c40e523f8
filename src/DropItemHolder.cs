/*
 * Defines a drop record made of three nested integer lists, and its holder. After the base Init,
 * ProtectDrop, ForverDrop and MapDrop take nested int-list positions 0, 1 and 2, in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class DropItemContent : BaseContent
{
	public List<BaseIntContent> ProtectDrop;//强制掉落
	public List<BaseIntContent> ForverDrop;//概率掉落
    public List<BaseIntContent> MapDrop;//概率掉落




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				ProtectDrop = element.intContentListList[0].list;
				ForverDrop = element.intContentListList[1].list;
				MapDrop = element.intContentListList[2].list;

    }
}
public class DropItemHolder : BaseHolder<DropItemContent>
{
}
