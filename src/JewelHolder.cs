/*
 * Fills a gem record from one parsed table row by fixed slot positions, and gives the table a
 * holder typed to that record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 宝珠的Content </summary>
[Serializable]
public class JewelContent : BaseContent
{
    public int Describe;
    public List<string> DesArg;
    public int jewel1;
    public int jewel2;
    public int jewel3;
    public int SkillupId;

    public JewelContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // Own int reads begin at slot 1 after base.Init; int slot 0 is not read in this method.
        Describe = element.intList[1];
        DesArg = element.stringContentList[0].list;
        jewel1 = element.intList[2];
        jewel2 = element.intList[3];
        jewel3 = element.intList[4];
        SkillupId = element.intList[5];
    }
}

/// <summary> 宝珠的Holder </summary>
public class JewelHolder : BaseHolder<JewelContent>
{
}
