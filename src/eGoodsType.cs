/*
 * Goods kinds by the leading digit of an id (id / 10000000): 3 equipment, 4 item.
 */
public enum eGoodsType
{
	Equip = 3,
	Item = 4,
}
