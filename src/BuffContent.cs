/*
 * A buff: how long it lasts (0 until removed) and the attributes it changes, by value or per
 * 10000 of the origin value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class BuffContent : BaseContent
{
    public float LastTime;
    public List<int> AttrType;
    public List<float> AttrValue;
    public bool IsPercent;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        LastTime = element.floatList[0];
        AttrType = element.intContentList[0].list;
        AttrValue = element.floatContentList[0].list;
        IsPercent = element.boolList[0];
    }
}
