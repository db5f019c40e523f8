/*
 * What using an item does (ItemContent.ScriptID; 0 = the item cannot be used).
 */
public enum eItemUseType
{
	AddHP = 1,
	AddPower = 2,
	AddExp = 3,
	LevelUp = 4,
	DropItem = 5,
	AddStrength = 6,
	AddAgility = 7,
	AddIntelligence = 8,
	/// <summary>
	/// Same number as eItemScriptType.DrawText, so the bag asks for confirmation before this item
	/// script runs.
	/// </summary>
	ForgetSkill = 9,
	MaxLevel = 10,
	MaxSkillLevel = 11,
	SliverChest = 12,
	GoldChest = 13,
	MysteryChest = 14,
	FateBook = 15,
	CallScriptBattleRandom = 16,
	CallScriptBattleAll = 17,
	LearnSkill = 18,
	ResetPubNum = 19,
	PhypleMap = 20,
	GetAllItem = 21,
	RandomAttr = 22,
	RamdomInItemDict = 23,
	RandomMercenary = 24,
	CallAllScript = 25,
	/// <summary>
	/// WeaponManager.AddWeaponExp gives weapon experience, which is capped at what the next quality
	/// needs.
	/// </summary>
	WeaponExp = 26,
	ExtraDrop = 27,
}
