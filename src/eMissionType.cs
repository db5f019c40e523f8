/*
 * Mission completion conditions (MissionContent.CompleteCondition).
 */
public enum eMissionType
{
	/// <summary>
	/// Numbered from 1 as CompleteCondition stores them; a 0 names no member.
	/// </summary>
	ClearMode = 1,
	KillBoss = 2,
	KillMonster = 3,
	Collect = 4,
	KillMonsterNum = 5,
	KillElite = 6,
	KillLeader = 7,
	LuckyLottery = 8,
	JinglianEquip = 9,
	XilianEquip = 10,
}
