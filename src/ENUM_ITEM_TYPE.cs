/*
 * Reward kinds by the leading digit of an id (id / 10000000).
 */
public enum ENUM_ITEM_TYPE
{
	MATERIAL = 4,
}
