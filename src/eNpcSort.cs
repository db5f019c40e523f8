/*
 * Sort given to a battle NPC when it is created.
 */
public enum eNpcSort
{
	Normal = 0,
}
