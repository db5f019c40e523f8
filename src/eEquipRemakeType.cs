/*
 * Modes of the equipment remake screen: reroll (Chongzhu) or enchant (Fumo).
 */
public enum eEquipRemakeType
{
	Chongzhu = 0,
	Fumo = 1,
}
