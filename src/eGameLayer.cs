/*
 * Engine layers of battle objects (ground for raycasts, heroes and monsters).
 */
public enum eGameLayer
{
	BattleGround = 8,
	HeroMonster = 9,
}
