/*
 * Defines a GodRoadContent node with unlock conditions, link positions, a skill upgrade and
 * display data, and its holder. Init draws from six lists, each counted from its own start: nested
 * int-list 0, nested string-list 0, ints 1 to 4, bytes 0 to 2, string 0 and string-list 0. A
 * field's position therefore depends only on the other fields of its type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GodRoadContent : BaseContent
{
	public List<BaseIntContent> Conditions;//开启条件
    public List<BaseStringContent> Suolians;//解锁缩连线位置
    public int SkillUpID;//升级技能ID
	public byte Sort;
	public string Icon;
	public byte CostItemNUm;//额外属性加成
	public byte Extra;//额外玩家属性
	public int ExtraArgs;//额外玩家属性加成
	public int Name;//图标名称支持某种族某等级位置显示
	public int Describe;//详细描述支持某种族某等级内容显示
	public List<string> DescribeArgs;//描述数值




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Conditions = element.intContentListList[0].list;
				Suolians = element.stringContentListList[0].list;
				SkillUpID = element.intList[1];
				Sort = element.byteList[0];
				Icon = element.stringList[0];
				CostItemNUm = element.byteList[1];
				Extra = element.byteList[2];
				ExtraArgs = element.intList[2];
				Name = element.intList[3];
				Describe = element.intList[4];
				DescribeArgs = element.stringContentList[0].list;

    }
}
public class GodRoadHolder : BaseHolder<GodRoadContent>
{
}
