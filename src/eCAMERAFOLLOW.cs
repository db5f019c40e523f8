/*
 * Ways the home camera follows the hero.
 */
public enum eCAMERAFOLLOW
{
	DIRECT = 0,
}
