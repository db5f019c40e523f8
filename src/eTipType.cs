/*
 * Kinds of skill tip SkillTipMediator.SetSkillInfo shows (its third argument): a race skill.
 */
public enum eTipType
{
	Skill_Nature = 3,
}
