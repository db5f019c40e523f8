/*
 * Kinds of weapon upgrade effects (first value of WeaponAttrContent.EffectList).
 */
public enum eWeaponAttrType
{
	PassiveSkillID = 1,
}
