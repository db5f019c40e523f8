/*
 * Kinds of skill tip SkillTipMediator.SetSkillInfo shows (its third argument;
 * 0 and 1 are passed as plain numbers).
 */
public enum eSkillUpBarType
{
	Mercenary = 2,
}
