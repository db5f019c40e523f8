/*
 * Steps of a critical-hit number's animation.
 */
public enum eFlyword_crit
{
	None = 0,
	ZoomOut = 1,
	Stay = 2,
	ZoomIn = 3,
}
