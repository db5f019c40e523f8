/*
 * Attributes a treasure map's buffs change (MapBuffContent.AttrType).
 */
public enum eMapAttr
{
	/// <summary>
	/// Numbered from 1, as MapBuffContent.AttrType stores them; an AttrType of 0 names no member.
	/// </summary>
	MaxHp = 1,
	MaxMp = 2,
	Attack = 3,
	Armor = 4,
	HitRate = 5,
	DodgeRate = 6,
	BingoRate = 7,
	MoveSpeed = 8,
	MpRecover = 9,
	BingoDamage = 10,
	DamageReduce = 11,
	DamageAdd = 12,
	SuckBlood = 13,
	DamageReflex = 14,
	CDReduce = 15,
	HpRecover = 16,
	AttackSpeed = 17,
	Luck = 18,
	SkillUpID = 19,
	DoubleBoss = 20,
	DropItemRate = 21,
	DropItemNum = 22,
	DropSoulRate = 23,
	DropSoulNum = 24,
}
