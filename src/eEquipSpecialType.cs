/*
 * Kinds of equipment and suit specials (EquipSpecialContent.SpecialType).
 */
public enum eEquipSpecialType
{
	SkillLevel = 1,
	DropItem = 2,
	ReplaceSkill = 3,
	ExtraSkill = 4,
	ExtraSkillUp = 5,
	EachRedEquipExtra = 6,
}
