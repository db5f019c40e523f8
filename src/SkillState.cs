/*
 * States of a skill button.
 */
public enum SkillState
{
	CanFree = 0,
	CoolDowning = 1,
	CooledDown = 2,
}
