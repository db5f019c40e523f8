/*
 * Entries of the equipment strengthening screen.
 */
public enum eEquipStrengthType
{
	Switch = 0,
	Hole = 1,
	Jewel = 2,
}
