/*
 * Equipment slots; slot n (1 to 6) holds equipment kind eEquipType n, the second ring in 4.
 */
public enum eEquipPos
{
	None = 0,
}
