/*
 * Fills a relic tech-tree record from a parsed row and types a holder to it: four ints at slots 1
 * to 4 and one string list of describe arguments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 遗迹属性树的Content </summary>
[Serializable]
public class ReliceTechContent : BaseContent
{
    public int nNextID;                 // 下一个科技ID
    public int nNeedExp;                // 需要经验
    public int nSkillupID;              // 技能强化
    public int nDescribeID;             // 描述ID

    public List<string> DescribeArgs; //描述参数

    public ReliceTechContent()
        : base()
    {
    }
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        nNextID = element.intList[1];
        nNeedExp = element.intList[2];
        nSkillupID = element.intList[3];
        nDescribeID = element.intList[4];
        // DescribeArgs is a string list, so its entries stay as text.
        DescribeArgs = element.stringContentList[0].list;
    }
}

/// <summary> 遗迹属性树的Holder </summary>
public class ReliceTechHolder : BaseHolder<ReliceTechContent>
{
}
