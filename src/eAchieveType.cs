/*
 * Achievement conditions (AchieveContent.UnLockCondition).
 */
public enum eAchieveType
{
	Level = 1,
	ClearMode = 2,
	Forver = 3,
}
