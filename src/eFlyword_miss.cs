/*
 * Steps of a miss word's animation.
 */
public enum eFlyword_miss
{
	None = 0,
	Scale = 1,
	Move = 2,
}
