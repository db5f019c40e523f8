/*
 * Item ids the mercenary features consume (rows of the item table).
 */
public enum eDefaultItemID
{
	SkillRefreshCard = 44000101,
	MercenaryExp = 44000102,
	WarCard = 44000103,
}
