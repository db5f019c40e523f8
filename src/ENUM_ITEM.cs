/*
 * Item ids with a meaning of their own: the diamond.
 */
public enum ENUM_ITEM
{
	DIAMOND = 41900102,
}
