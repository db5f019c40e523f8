/*
 * Kinds of saved records. AvatarDataManager.GetGameDataString builds a record's save key
 * from the lower-case member name, so the names are part of the save format.
 */
public enum eGameDataType
{
	HeroData = 0,
	Item = 1,
	ItemAttr = 2,
	Skill = 3,
	Mercenary = 4,
	Mission = 5,
	BattleData = 6,
	Egg = 7,
	ExtraAttr = 8,
	SecretShopItem = 9,
	SponsorShopData = 10,
	Tanxian = 11,
	Tarot = 12,
	UnlockHero = 13,
	Achieve = 14,
	Collect = 15,
}
