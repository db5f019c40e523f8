/*
 * Fills a skill upgrade record from a parsed row and types a holder to it. Init reads fifteen
 * trigger script id lists from int-list slots 1 to 15, with slot 0 taken by the cost values, plus
 * seven immunity bytes, timing ints and a nested list of hp-based attribute entries. Each type
 * keeps its own slot count, so ints run 1 to 15, bytes 0 to 9 and bools 0 to 1, and a new column
 * of one type shifts only that type's later reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary> 技能升级管理的Content </summary>
[Serializable]
public class SkillUpContent : BaseContent
{
    public int SkillName;
    public int NeedLevel;
    public int MaxLevel;
    public byte LimitType;
    public byte SkillType;
    public int SkillId;
    public byte CostType;
    public List<int> CostValue;
    public int SkillMostLevel;
    public string SkillIcon;
    public int Des;
    public List<string> DesArg;
    public int ScriptOdds;

    // -------------以下是触发脚本----------
    public List<int> KillScriptID;                             // 杀死目标后的脚本,这个效果有点特别,一般效果是在释放技能时触发,这个是杀完目标之后触发
    public List<int> HitSelfScriptID;                          // 造成伤害时的脚本
    public List<int> BeHitSelfScriptID;                        // 被命中时的脚本
    public List<int> BeHitEnemyScriptID;                       // 其他被命中时效果
    public List<int> HitEnemyScriptID;                         // 命中了其他单位的效果
    public List<int> KillNumScriptID;                         // 杀死k个目标后的脚本
    public List<int> MissScriptID;                           // 打空时的脚本
    public List<int> AppearScriptID;                         // 登场时效果
    public List<int> BornScriptID;                           // 出生时效果
    public List<int> DeadScriptID;                           // 死亡时效果
    public List<int> BingoSelfScriptID;                      // 施法成功时
    public List<int> BingoTargetScriptID;                    // 被技能施法成功时
    public List<int> StunScriptID;                           // 眩晕时效果
    public List<int> SkillScriptID;                          // 技能脚本ID
    public List<int> SecondScriptID;                         // 二次伤害脚本ID
    public int StrengthPreAdd;                  // 力量增加技能
    public int AgilityPreAdd;                   // 敏捷增加技能
    public int IntelligencePreAdd;              // 智力增加技能
    public int LeaderOdds;						//队长加成
    public int SummonSkillID;					//召唤技能ID

    // -------------以下是免疫参数-------------
    public byte StunImmune;						// 眩晕免疫
    public byte ReflexImmune;					// 反射免疫
    public byte SecondDamageImmune;				// 二次伤害免疫
    public byte DeadImmune;						// 即死免疫
    public byte MoveLimitImmune;				// 移动限制免疫
    public byte BingoImmune;					// 符文免疫
    public byte SuckBloodImmune;				// 吸血免疫

    public int CD;                              // CD
    public int SelfBuffTime;                    // Buff自身持续时间规则
    public int SelfDebuffTime;                  // DeBuff自身持续时间规则
    public List<BaseIntContent> AttrByHp;          // 血量多少，增加多少消耗，直接改变英雄属性     
    public bool EquipQualityUp;                // 进化强化卷  控制品质升级
    public bool CanSkillNpcUse;                // 技能Npc是否能用
    public SkillUpContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SkillName = element.intList[1];
        NeedLevel = element.intList[2];
        MaxLevel = element.intList[3];
        // LimitType, SkillType and CostType take byte slots 0 to 2; the immunity bytes go on from
        // slot 3.
        LimitType = element.byteList[0];
        SkillType = element.byteList[1];
        SkillId = element.intList[4];
        CostType = element.byteList[2];
        CostValue = element.intContentList[0].list;
        // SkillMostLevel is read apart from MaxLevel; nothing in Init ties the two together.
        SkillMostLevel = element.intList[5];
        SkillIcon = element.stringList[0];
        Des = element.intList[6];
        // DesArg is the only string-content list read, at slot 0.
        DesArg = element.stringContentList[0].list;
        ScriptOdds = element.intList[7];
        // Declared order equals slot order; for example MissScriptID, the seventh trigger list, is
        // int-list slot 7.
        KillScriptID = element.intContentList[1].list;
        HitSelfScriptID = element.intContentList[2].list;
        BeHitSelfScriptID = element.intContentList[3].list;
        BeHitEnemyScriptID = element.intContentList[4].list;
        HitEnemyScriptID = element.intContentList[5].list;
        KillNumScriptID = element.intContentList[6].list;
        MissScriptID = element.intContentList[7].list;
        AppearScriptID = element.intContentList[8].list;
        BornScriptID = element.intContentList[9].list;
        DeadScriptID = element.intContentList[10].list;
        BingoSelfScriptID = element.intContentList[11].list;
        BingoTargetScriptID = element.intContentList[12].list;
        StunScriptID = element.intContentList[13].list;
        SkillScriptID = element.intContentList[14].list;
        SecondScriptID = element.intContentList[15].list;
        // Attribute additions, leader odds and the summon id take int slots 8 to 12, straight
        // after ScriptOdds at slot 7.
        StrengthPreAdd = element.intList[8];
        AgilityPreAdd = element.intList[9];
        IntelligencePreAdd = element.intList[10];
        LeaderOdds = element.intList[11];
        SummonSkillID = element.intList[12];
        // Immunity flags are stored as bytes, not bools, so any value from 0 to 255 in the row is
        // kept as is.
        StunImmune = element.byteList[3];
        ReflexImmune = element.byteList[4];
        SecondDamageImmune = element.byteList[5];
        DeadImmune = element.byteList[6];
        MoveLimitImmune = element.byteList[7];
        BingoImmune = element.byteList[8];
        SuckBloodImmune = element.byteList[9];
        // CD and the two self timing ints take the last int slots, 13 to 15.
        CD = element.intList[13];
        SelfBuffTime = element.intList[14];
        SelfDebuffTime = element.intList[15];
        // AttrByHp is the only nested list, from the first int-content-list-list slot; each entry
        // is itself a BaseIntContent.
        AttrByHp = element.intContentListList[0].list;
        // EquipQualityUp and CanSkillNpcUse are the only bools, at slots 0 and 1.
        EquipQualityUp = element.boolList[0];
        CanSkillNpcUse = element.boolList[1];
    }

}

/// <summary> 技能强化的Holder </summary>
public class SkillUpHolder : BaseHolder<SkillUpContent>
{
}
