/*
 * Item and equipment quality, as the Quality byte of the tables and of ItemData.
 * Normal is 1: the quality frame arrays in DEFINE are indexed by quality - 1. Cyan is the highest.
 */
public enum eItemQuality
{
	Null = 0,
	Normal = 1,
	Green = 2,
	Blue = 3,
	Purple = 4,
	Gold = 5,
	DarkGold = 6,
	Red = 7,
	Cyan = 8,
}
