/*
 * Sides in battle: the hero's side and the monsters.
 */
public enum eNpcGroup
{
	Justice = 0,
	Evil = 1,
}
