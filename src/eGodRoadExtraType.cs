/*
 * Extra effects of god-road nodes (GodRoadContent.Extra).
 */
public enum eGodRoadExtraType
{
	SkillLevel = 1,
	DoubleMiss = 2,
	Relice = 3,
}
