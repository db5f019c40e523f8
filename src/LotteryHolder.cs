/*
 * Fills a lottery record whose only own data is one int list, taken from the row's first int-list
 * slot, and types a holder to it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 抽奖的Content </summary>
[Serializable]
public class LotteryContent : BaseContent
{
    public List<int> LotteryArgs;

    public LotteryContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        LotteryArgs = element.intContentList[0].list;
    }
}

/// <summary> 抽奖的Holder </summary>
public class LotteryHolder : BaseHolder<LotteryContent>
{
}
