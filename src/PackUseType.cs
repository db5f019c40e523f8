/*
 * How a bag entry was used.
 */
public enum PackUseType
{
	Item_Click = 0,
	Item_Press = 1,
	Equip_DoubleClick = 2,
}
