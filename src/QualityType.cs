/*
 * Quality filter entries of the auto-sell settings; the numbers are eItemQuality's
 * (Fruit shows in the colour of the highest quality).
 */
public enum QualityType
{
	Normal = 1,
	Green = 2,
	Blue = 3,
	Purple = 4,
	Gold = 5,
	DarkGold = 6,
	Red = 7,
	Fruit = 8,
}
