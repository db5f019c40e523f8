/*
 * Kinds of secret-shop goods (SecretShopContent.ItemType), numbered like the
 * leading digit of their ids.
 */
public enum eSecretShopItemType
{
	Equip = 3,
	Item = 4,
}
