/*
 * Fills a mercenary record from a parsed row and types a holder to it. Init reads six int lists
 * for cost, stats and skills, four bytes, two floats and six ints by fixed slot, so the row's
 * layout must match these indices exactly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 雇佣兵的Content </summary>
[Serializable]
public class MercenaryContent : BaseContent
{
	public int Name;				//名字
	public byte PhyleType;			//种族
	public byte Quality;			//资质
	public List<int> Cost;			//消耗
	public List<int> Hp;			//血量
	public List<int> Attack;		//攻击力
	public List<int> Defence;		//防御力
	public float MoveSpeed;			//移动速度
	public int BaseAI;				//基础ai
	public int PhyleSkill;			//种族效果
	public byte SkillNum;			//技能数量
    public List<int> UnActiveSkillList;     //未激活技能列表
	public int NormalAttack;		//普通攻击技能
	public List<int> ActiveSkillList;       //激活技能列表                
	public int WeaponID;			//默认武器
	public int ModelID;				//模型ID
	public float Size;				//Size
	public byte ShopType;			//商城类型

	public MercenaryContent() : base() { }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        PhyleType = element.byteList[0];
        Quality = element.byteList[1];
        Cost = element.intContentList[0].list;
        Hp = element.intContentList[1].list;
        Attack = element.intContentList[2].list;
        Defence = element.intContentList[3].list;
        // MoveSpeed and Size share the float list, at slots 0 and 1.
        MoveSpeed = element.floatList[0];
        BaseAI = element.intList[2];
        PhyleSkill = element.intList[3];
        // SkillNum is its own byte and is not derived from the lengths of the two skill lists read
        // below, so nothing here keeps it in step with them.
        SkillNum = element.byteList[2];
        UnActiveSkillList = element.intContentList[4].list;
        NormalAttack = element.intList[4];
        ActiveSkillList = element.intContentList[5].list;
        WeaponID = element.intList[5];
        ModelID = element.intList[6];
        Size = element.floatList[1];
        ShopType = element.byteList[3];
    }
}

/// <summary> 雇佣兵的Holder </summary>
public class MercenaryHolder : BaseHolder<MercenaryContent>
{
}
