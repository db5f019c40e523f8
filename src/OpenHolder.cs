/*
 * Fills a feature-unlock record from a parsed row and types a holder to it. Strings have their own
 * slot list, so Icon and HomeButton are string slots 0 and 1 while Name is int slot 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 开启玩法的Content </summary>
[Serializable]
public class OpenContent : BaseContent
{
    public byte Condition;
    public List<int> Arg;
    public string Icon;
    public List<int> Size;
    public int Name;
    public string HomeButton;

    public OpenContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Condition = element.byteList[0];
        Arg = element.intContentList[0].list;
        Icon = element.stringList[0];
        Size = element.intContentList[1].list;
        Name = element.intList[1];
        HomeButton = element.stringList[1];
    }
}

/// <summary> 开启玩法的Holder </summary>
public class OpenHolder : BaseHolder<OpenContent>
{
}
