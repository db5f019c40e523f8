/*
 * Rewards of a fully upgraded relic (ReliceContent.byFullType).
 */
public enum eReliceFullType
{
	SkillUpID = 1,
	BooksDouble = 2,
	ExtraSummonAttr = 3,
	DamageReturn = 4,
}
