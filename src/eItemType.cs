/*
 * Kind of a bag entry; Equip is the leading digit of equipment ids.
 */
public enum eItemType
{
	None = 0,
	Equip = 3,
}
