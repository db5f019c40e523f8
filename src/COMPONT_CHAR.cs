/*
 * Reward kinds by the leading digit of an id (id / 10000000).
 */
public enum COMPONT_CHAR
{
	EQUIP = 3,
	PROPS = 4,
}
