/*
 * Which NPCs a nearest-NPC search considers.
 */
public enum eCheckNpcType
{
	Emeny = 0,
}
