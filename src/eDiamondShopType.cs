/*
 * Kinds of diamond-shop goods (ShopContent.ShopType 2 to 5, the types the recharge
 * screen lists in its diamond shop).
 */
public enum eDiamondShopType
{
	Equip = 2,
	Gold = 3,
	Item = 4,
	Skill = 5,
}
