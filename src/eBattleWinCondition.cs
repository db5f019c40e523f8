/*
 * Win conditions of a battle map (SceneContent.WinCondition); the text of
 * condition n is GUIText 1820000 + n.
 */
public enum eBattleWinCondition
{
	KillNpc = 1,
	Wave = 2,
	AppointMonsterNum = 3,
	SurvivalTimeLimit = 4,
	ComboNum = 5,
	KillAllMonster = 6,
	DamagePerHit = 7,
	ProtectNpc = 8,
}
