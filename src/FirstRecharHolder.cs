/*
 * Defines the first-recharge reward record, whose only field is nested int-list 0 read after the
 * base Init, and its holder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class FirstRechargeContent : BaseContent
{
	public List<BaseIntContent> ItemList;




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				ItemList = element.intContentListList[0].list;

    }
}
public class FirstRechargeHolder : BaseHolder<FirstRechargeContent>
{
}
