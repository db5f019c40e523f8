/*
 * Where equipment may drop, as bits of EquipContent.DropType (tested with &).
 */
public enum eDropBattleType
{
	Shop = 1,
}
