/*
 * Fills a map random-event record from a parsed row and types a holder to it; its arguments are a
 * list of BaseIntContent entries, one nesting level deeper than a plain int list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 地图随机事件的Content </summary>
[Serializable]
public class RandomEventContent : BaseContent
{
    public int odds;
    public byte EventType;
    public List<BaseIntContent> EventArgs;

    public RandomEventContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        odds = element.intList[1];
        EventType = element.byteList[0];
        EventArgs = element.intContentListList[0].list;
    }
}

/// <summary> 地图随机事件的Holder </summary>
public class RandomEventHolder : BaseHolder<RandomEventContent>
{
}
