/*
 * Kinds of battle NPCs, which pick their health bar (HpFrameMediator).
 */
public enum eNpcSortType
{
	NormalMonster = 0,
	LeaderMonster = 1,
	EliteMonster = 2,
	ChapterBoss = 3,
	Mercenary = 4,
	Ghost = 5,
}
