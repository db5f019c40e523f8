/*
 * Gem holes of a relic: red, green and yellow.
 */
public enum EnumGemHoleType
{
	GemHoleType_red = 0,
	GemHoleType_green = 1,
	GemHoleType_yellow = 2,
}
