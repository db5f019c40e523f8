/*
 * What a skill costs (SkillUpContent.CostType); 0 is mana, the default of the table.
 */
public enum eSkillCostType
{
	MpCost = 0,
	HpCost = 1,
}
