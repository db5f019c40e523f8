/*
 * Equipment kinds (EquipContent.EquipType). The number is also the equip slot the kind
 * goes to (ItemData.Pos, BaseBag): the second ring slot is Ring2.
 */
public enum eEquipType
{
	None = 0,
	Head = 1,
	Necklace = 2,
	Ring = 3,
	Ring2 = 4,
	Foot = 5,
	Hallows = 6,
}
