/*
 * Lose conditions of a battle map (SceneContent.LoseConditions); the text of
 * condition n is GUIText 1830000 + n.
 */
public enum eBattleLoseCondition
{
	TimeLimit = 1,
	BehitLimit = 2,
	AvatarDead = 3,
	NpcDead = 4,
	AvatarHp = 5,
	MonsterNum = 6,
	KillInterval = 7,
}
