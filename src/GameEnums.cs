/*
 * Declares the game's enumerations. Each member has an explicit integer value, so any stored or
 * exchanged value must match these numbers rather than the declaration order. Several enums have
 * no member at 0, so a field of that type left at its default holds an unnamed value. Gaps and a
 * duplicate in the numbering are noted where they occur.
 */
using UnityEngine;

/// <summary>
/// Values fall in bands: 2002 to 2023, 2101 to 2112, 3002 to 3003, 4001 to 4002, 5001 to 5003 and
/// 9001 to 9003. The 5000 band is declared after the 9000 band, so declaration order does not
/// follow value order. No member is 0, so default(eScriptAction) names no action.
/// </summary>
public enum eScriptAction
{
	NPC_DropItem = 2002,
	NPC_AddAura = 2003,
	NPC_AddAlly = 2004,
	NPC_UseSkill = 2005,
	NPC_ChangeMaterial = 2006,
	NPC_AddBuff = 2007,
	NPC_DelBuff = 2008,
	NPC_SkillHit = 2009,
	NPC_PlayEffectAtMouse = 2010,
	NPC_SkillBreak = 2011,
	NPC_IgoneCollider = 2012,
	NPC_Stealth = 2013,
	NPC_AttriDamage = 2014,
	NPC_SkillHitResult = 2015,
	NPC_SkillHitWithoutTarget = 2016,
	NPC_CreateSkillNpc = 2017,
	NPC_BeTaunt = 2018,
	NPC_Dead = 2019,
	NPC_BeHitBySkill = 2020,
	NPC_ChangePhyple = 2021,
	NPC_DropObject = 2022,
	ClearAllBenefitBuff = 2023,
	NPC_AddHP_Percent = 2101,
	NPC_AddHP_Value = 2102,
	NPC_AddMP_Value = 2103,
	NPC_AddMP_Percent = 2104,
	BATTLE_WAVE_LEFT_TIME = 2105,
	NPC_AddHP_Current_Percent = 2106,
	CreateGhost = 2107,
	Resurrect = 2108,
	RandomSkill = 2109,
	AddBuffToNpc = 2110,
	ChangeHpToNpc = 2111,
	DelBuffToNpc = 2112,
	Trigger_ActiveTrigger = 3002,
	Trigger_CloseTrigger = 3003,
	Trigger_Success = 4001,
	Trigger_Failed = 4002,
	Other_DelayDoScript = 9001,
	Other_ProbabilityDoScript = 9002,
	Other_CountDoScript = 9003,
	Trigger_battleGuide = 5001,
	EnterChallengeID = 5002,
	ForverDifficultyChange = 5003,
}

/// <summary>
/// NOT_CHECKED is 9999 rather than 0, so default(eScriptCheckType) is 0, which matches no member
/// and is not NOT_CHECKED.
/// </summary>
public enum eScriptCheckType
{
	NPC_HP_PERCENT = 2001,
	NPC_HP = 2002,
	NPC_ENEMY_AREA = 5001,
	NPC_ENEMY_DIRECTION = 5002,
	RANDOMRANGE_1_100 = 6000,
	NOT_CHECKED = 9999,
}

/// <summary>
/// NotFind is 0, so an unset eScriptSign reads as NotFind and not as any comparison.
/// </summary>
public enum eScriptSign
{
	NotFind = 0,
	Equal = 1,
	Less = 2,
	More = 3,
	LessAndEqual = 4,
	MoreAndEqual = 5,
	UnEqual = 6,
}

public enum eShapeshiftState
{
	None = 0,
	Action = 1,
	Wait = 2,
	Replace_before = 3,
	Replace_after = 4,
	Completed = 5,
}

public enum eShieldHeadIconType
{
	Round = 0,
	Soul = 1,
}

public enum eSignInState
{
	NotSign = 0,
	CanSign = 1,
	Signed = 2,
}

public enum eSkillAtkType
{
	GroundAtk = 1,
	GroundAirAtk = 2,
	AirAtk = 3,
}

public enum eSkillHitCallType
{
	CreateSkillNpc = 1,
	KillingSelf = 2,
}

/// <summary>
/// Values are 10, 20 and 30 rather than 1 to 3, so casting a plain count such as 2 gives an unnamed
/// value, not Two.
/// </summary>
public enum eSkillLernLevel
{
	One = 10,
	Two = 20,
	Three = 30,
}

public enum eSkillMouseAction
{
	None = 0,
	CanTurn = 1,
	CanMove = 2,
	MoveAndTurn = 3,
	CanBlink = 4,
}

public enum eSkillNpcPos
{
	PartnerPos = 0,
	TargetPos = 1,
	SpecifiedPoint = 2,
}

public enum eSkillNpcPosByScript
{
	SkillerPos = 1,
	AppointPos = 2,
}

/// <summary>
/// Numbering skips 7, so (eSkillRange)7 is an unnamed value.
/// </summary>
public enum eSkillRange
{
	None = 0,
	Arc = 1,
	FlyParticleSingle = 2,
	FlyParticleAoe = 3,
	MagicCircle = 4,
	Rect = 5,
	RandomCircle = 6,
	ComplexArc = 8,
	RemoveBind = 9,
	TargetCircle = 10,
	SingleTaget = 11,
	CurrentTarget = 12,
	RandomRect = 13,
	RandomPoint = 14,
}

public enum eSkillResultType
{
	GotoBehitterPos = 1,
	RandomPos = 2,
}

public enum eSkillType
{
	None = 0,
	AttackType = 1,
	SkillType = 2,
	HookType = 3,
	GrabType = 4,
	CreateNpc = 5,
	Charge = 6,
	RandomMove = 7,
	/// <summary>
	/// Shares the value 0 with None, so the two cannot be told apart at run time. ToString() on 0
	/// may print either name, and a switch cannot list both as case labels.
	/// </summary>
	SKILL_PASSIVE = 0, // compared with SkillUpContent.SkillType: eSkillUpType.UnActive
}

public enum eSkillUpCostType
{
	MpValue = 1,
	MaxMp = 2,
	HpValue = 3,
	MaxHp = 4,
}

public enum eSkillUpType
{
	UnActive = 0,
	Active = 1,
	TianFu = 2,
	OnceMagic = 3,
	RandomMagic = 4,
}

public enum eSoundType
{
	Normal = 0,
	Behit = 1,
}

public enum eStarCondition
{
	BothAlive = 1,
	LimitTime = 2,
	HpPercent = 3,
	UnRiding = 4,
}

public enum eStateType
{
	None = 0,
	EnterState = 1,
	LeaveState = 2,
}

/// <summary>
/// Values run from 1 to 29 and then jump to 100 to 108, so a range check on 1 to 29 covers only the
/// first block.
/// </summary>
public enum eTarotEffectType
{
	GetGold = 1,
	GetExp = 2,
	Attack = 3,
	Defence = 4,
	Binggo = 5,
	BinggoDamage = 6,
	HurtReduce = 7,
	HurtAdd = 8,
	Dodge = 9,
	HpRecover = 10,
	MpRecover = 11,
	SuckBlood = 12,
	DamageReturn = 13,
	CdReduce = 14,
	Strength = 15,
	Agility = 16,
	Intelligence = 17,
	Lucky = 18,
	AttackSpeed = 19,
	MoveSpeed = 20,
	AddSkillLevel = 21,
	RefreshPrice = 22,
	DropNum = 23,
	MonsterMoveSpeed = 24,
	MonsterAttack = 25,
	MonsterDefence = 26,
	MonsterAttackSpeed = 27,
	ItemDropRate = 28,
	Random = 29,
	MonsterPoison = 100,
	MonsterHP = 101,
	MonsterAddHP = 102,
	JewelOdds = 103,
	EquipStrengthPrice = 104,
	SkillLearnPrice = 105,
	ShopItemPrice = 106,
	SoldierPrice = 107,
	LotteryPrice = 108,
}

/// <summary>
/// error is 0, so an unset value reads as error.
/// </summary>
public enum eTauntBehaviour
{
	error = 0,
	attack = 1,
	run = 2,
}

/// <summary>
/// Values run without gaps from 0 to 45, so the 46 members map one-to-one onto the indices of an
/// array of that length.
/// </summary>
public enum eTechAttr
{
	TECH_ATTR_MAXHP_VALUE = 0,
	TECH_ATTR_MAXHP_PERCENT = 1,
	TECH_ATTR_MAXMP_VALUE = 2,
	TECH_ATTR_MAXMP_PERCENT = 3,
	TECH_ATTR_ATTACK_VALUE = 4,
	TECH_ATTR_ATTACK_PERCENT = 5,
	TECH_ATTR_DEFENCE_VALUE = 6,
	TECH_ATTR_DEFENCE_PERCENT = 7,
	TECH_ATTR_HITRATE_PERCENT = 8,
	TECH_ATTR_DODGE_PERCENT = 9,
	TECH_ATTR_BINGO_PERCENT = 10,
	TECH_ATTR_MOVESPEED_PERCENT = 11,
	TECH_ATTR_HPSECONDRATE_VALUE = 12,
	TECH_ATTR_HPSECONDRATE_PERCENT = 13,
	TECH_ATTR_MPSECONDRATE_VALUE = 14,
	TECH_ATTR_MPSECONDRATE_PERCENT = 15,
	TECH_ATTR_BINGO_DAMAGE_PERCENT = 16,
	TECH_ATTR_DAMAGE_REDUCE_PERCENT = 17,
	TECH_ATTR_DAMAGE_ADD_PERCENT = 18,
	TECH_ATTR_SUCK_BLOOD_PERCENT = 19,
	TECH_ATTR_DAMAGE_BACK_PERCENT = 20,
	TECH_ATTR_CD_REDUCE_PERCENT = 21,
	TECH_ATTR_STRENGTH_VALUE = 22,
	TECH_ATTR_STRENGTH_PERCENT = 23,
	TECH_ATTR_AGILITY_VALUE = 24,
	TECH_ATTR_AGILITY_PERCENT = 25,
	TECH_ATTR_INTELLIGENCE_VALUE = 26,
	TECH_ATTR_INTELLIGENCE_PERCENT = 27,
	TECH_ATTR_LUCK_VALUE = 28,
	TECH_ATTR_LUCK_PERCENT = 29,
	TECH_ATTR_ATTACKSPEED_PERCENT = 30,
	TECH_ATTR_GETEXP = 31,
	TECH_ATTR_GETGOLD = 32,
	TECH_ATTR_MAX_DODGE_PERCENT = 33,
	TECH_ATTR_MAX_BINGO_PERCENT = 34,
	TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT = 35,
	TECH_ATTR_MAX_SUCK_BLOOD_PERCENT = 36,
	TECH_ATTR_MAX_CD_REDUCE_PERCENT = 37,
	TECH_ATTR_MAX_MOVE_SPEED_PERCENT = 38,
	TECH_ATTR_MAX_DAMAGE_BACK_PERCENT = 39,
	TECH_ATTR_MAX_ATTACK_SPEED_PERCENT = 40,
	TECH_ATTR_MAX_BOOK_NUM = 41,
	TECH_ATTR_FINAL_ATTACK_PERCENT = 42,
	TECH_ATTR_FINAL_DEFENCE_PERCENT = 43,
	TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT = 44,
	TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT = 45,
}

public enum eToggleGroup
{
	None = 0,
	Hole = 1,
	Jewel = 2,
	JewelQuality = 3,
	Mercenary = 4,
	MercenarySelect = 5,
	Item = 6,
	PlayerInfo = 7,
	TanxianSelect = 8,
	EquipRemake = 9,
	CollectSelect = 10,
	AutoSellOrSplit = 11,
}

public enum eTotalRechargeType
{
	None = 0,
	GetAward = 1,
	Finished = 2,
}

/// <summary>
/// Numbering skips 9 between AppointClosed and NoActive.
/// </summary>
public enum eTriggerCondition
{
	NONE = 0,
	EnterRegion = 1,
	ExitRegion = 2,
	CountDown = 3,
	LeftMonster = 4,
	AvatarDead = 5,
	NpcDead = 6,
	AllTriggerClosed = 7,
	AppointClosed = 8,
	NoActive = 10,
	NpcHPLessThan = 11,
	AvatarHPLessThen = 12,
}

/// <summary>
/// And is 0, so a relation left at its default reads as And.
/// </summary>
public enum eTriggerRelation
{
	And = 0,
	Or = 1,
}

public enum eTriggerState
{
	NotStarted = 0,
	WaitForStart = 1,
	Loop = 2,
	DoEvent = 3,
	WaitDoEvent = 4,
	End = 5,
	Pause = 6,
	Closed = 7,
}

public enum eTriggerType
{
	None = 0,
	attack = 1,
	defence = 2,
}

public enum eTriggerintervalCondition
{
	MonsterNum = 1,
}

/// <summary>
/// Values are not grouped by projection: OrthographicThree is 5 and PerspectiveThree is 6. A test
/// such as value &lt;= 2 therefore misses an orthographic member.
/// </summary>
public enum eUICameraType
{
	None = 0,
	OrthographicOne = 1,
	OrthographicTwo = 2,
	PerspectiveOne = 3,
	PerspectiveTwo = 4,
	OrthographicThree = 5,
	PerspectiveThree = 6,
}

public enum eUISceneState
{
	None = 0,
	Loading = 1,
	Completed = 2,
	Invalid = 3,
}

public enum eUnlockBattleType
{
	None = 0,
	CLEARANCE = 1,
}

public enum eUnlockHeroType
{
	None = 0,
	Achieve = 1,
	Diamond = 2,
	Sponsor = 3,
	Signin = 4,
	Pay = 5,
}

/// <summary>
/// Each member except NONE is a distinct power of two, so values can be combined with bitwise OR
/// and tested with AND. For example, RAIN | SNOW is 6, and 6 &amp; SNOW is nonzero while 6 &amp;
/// HAIL is 0.
/// </summary>
public enum eWeatherType
{
	NONE = 0,
	THUNDER = 1,
	RAIN = 2,
	SNOW = 4,
	HAIL = 8,
	OTHER = 16,
	GROUND = 32,
}

/// <summary>
/// Member names have the underscore form of Unity shader property names, and ToString() returns
/// that text exactly, such as "_BlendColor". Values start at 1, so 0 is unnamed.
/// </summary>
public enum eXRayAndBackLightVertexShaderName
{
	_MainTex = 1,
	_BlendColor = 2,
	_BlendVal = 3,
	_BlendPower = 4,
}
