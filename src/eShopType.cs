/*
 * Kinds of paid shop entries (ShopContent.ShopType) handled by AvatarDataManager.PayCallBack.
 * Recharge is 1, the type the recharge screen lists; 2 to 5 are the diamond shop's (eDiamondShopType),
 * so the other paid kinds follow them.
 */
public enum eShopType
{
	ShopTypeRecharge = 1,
	ShopTypeGIFT = 6,
	ShopTypeLoader = 7,
	ShopTypeMercenary = 8,
	ShopTypeLoaderRandom = 9,
}
