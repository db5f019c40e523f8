/*
 * Main attribute of an equipment (EquipContent.AttrType).
 */
public enum eEquipAttrType
{
	Defend = 1,
	Attack = 2,
	AttackFrequency = 3,
	ExtraEffect = 4,
}
