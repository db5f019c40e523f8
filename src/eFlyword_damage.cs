/*
 * Steps of a damage or heal number's animation.
 */
public enum eFlyword_damage
{
	None = 0,
	Scale = 1,
	Stay = 2,
	FadeOut = 3,
}
