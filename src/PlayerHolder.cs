/*
 * Fills a hero record from a parsed row and types a holder to it. Init reads seventeen int slots,
 * two bytes, two floats, four float lists, two int lists and two strings, each by fixed position,
 * so adding a column of one type renumbers only that type's later reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 角色表格内容 </summary>
[Serializable]
public class PlayerContent : BaseContent
{
	public int NpcName;				// NPC名字
	public int Tianfu;				// 天赋ID
	public byte MainAttr;			// 主属性
	public List<float> Strength;		// 培养参数
	public List<float> Agility;		// 培养参数
	public List<float> Intelligence;	// 培养参数
	public int Hp;					// 血量
	public int Mp;					// 能量
	public int Attack;				// 物理强度
	public int Defence;				// 魔法强度
	public List<float> m_AniMoveSpeed;     // 动画状态速度
    public float m_moveSpeed;       // 移动速度
    public float m_MaxMoveSpeed;    // 移动速度最大值
	public int NormalSkill;         // 攻击技能
	public int RollSkill;           // 翻滚技能
	public List<int> SkillList;           // 被动技能
	public string Icon;				// NPC头像
    public int Weapon;              // 武器ID
	public string ModelPath;		// 模型资源路径
    public int m_DeadActID;         // 死亡反馈
    public List<int> BehitSoundID;        // 受击音效
    public int Describe;            // 人物描述
	public byte UnLockCondition;	//解锁条件类型
	public int UnLockArg;			//解锁参数
    public int GlobalSkillID;       //全局天赋
    public int SpecialWeaponID;     //特殊武器ID
    public int OrigionPrice;      //原价信息
    public int HeroPosition;            //人物位置
    public int ShopID;              //商店ID

	public PlayerContent() : base() { }


    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        NpcName = element.intList[1];
        Tianfu = element.intList[2];
        MainAttr = element.byteList[0];
        // Strength, Agility and Intelligence come from float-list slots 0 to 2; the animation
        // speed list follows at slot 3, after the four stat ints.
        Strength = element.floatContentList[0].list;
        Agility = element.floatContentList[1].list;
        Intelligence = element.floatContentList[2].list;
        Hp = element.intList[3];
        Mp = element.intList[4];
        Attack = element.intList[5];
        Defence = element.intList[6];
        m_AniMoveSpeed = element.floatContentList[3].list;
        // Base and maximum move speed are read separately, as float slots 0 and 1.
        m_moveSpeed = element.floatList[0];
        m_MaxMoveSpeed = element.floatList[1];
        NormalSkill = element.intList[7];
        RollSkill = element.intList[8];
        // SkillList and BehitSoundID are int-list slots 0 and 1, the only int lists in the row.
        SkillList = element.intContentList[0].list;
        Icon = element.stringList[0];
        Weapon = element.intList[9];
        ModelPath = element.stringList[1];
        m_DeadActID = element.intList[10];
        BehitSoundID = element.intContentList[1].list;
        Describe = element.intList[11];
        // UnLockCondition is byte slot 1 even though it is read between int slots 11 and 12, since
        // each type keeps its own slot count.
        UnLockCondition = element.byteList[1];
        UnLockArg = element.intList[12];
        GlobalSkillID = element.intList[13];
        SpecialWeaponID = element.intList[14];
        OrigionPrice = element.intList[15];
        HeroPosition = element.intList[16];
        ShopID = element.intList[17];
    }
}

/// <summary> 角色数据管理 </summary>
public class PlayerHolder : BaseHolder<PlayerContent>
{
}
