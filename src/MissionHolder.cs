/*
 * Fills a task record from a parsed row and types a holder to it. Refresh and completion each have
 * a byte kind with an argument, a single int for refresh and an int list for completion, and three
 * ints hold the exp, gold and point rewards.
 */
using System;
using System.Collections.Generic;

/// <summary>任务表格内容</summary>
[Serializable]
public class MissionContent : BaseContent
{
    public int              Describe;                        // 任务描述
    public List<int>        Mode;                            // 任务条件
    public byte             RefreshCondition;                // 刷新条件
    public int              RefreshArg;                      // 刷新类型参数
    public byte             CompleteCondition;               // 完成条件
    public List<int>        CompleteArg;                     // 完成类型参数
    public int              AwardExp;                        // 经验奖励
    public int              AwardGold;                       // 金币奖励
    public int              AwardPoint;                      // 积分奖励

	public MissionContent() : base() { }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Describe = element.intList[1];
        Mode = element.intContentList[0].list;
        // Refresh and complete kinds are bytes, so their codes lie in 0 to 255; they come from
        // byte slots 0 and 1.
        RefreshCondition = element.byteList[0];
        RefreshArg = element.intList[2];
        CompleteCondition = element.byteList[1];
        CompleteArg = element.intContentList[1].list;
        AwardExp = element.intList[3];
        AwardGold = element.intList[4];
        AwardPoint = element.intList[5];
    }
}

/// <summary>任务数据管理</summary>
public class MissionHolder : BaseHolder<MissionContent>
{
    
}
