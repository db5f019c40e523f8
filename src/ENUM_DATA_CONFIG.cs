/*
 * Shop entries screens open directly: the hero gift.
 */
public enum ENUM_DATA_CONFIG
{
	GIFT_PAY_HERO = 4002,
}
