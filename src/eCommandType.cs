/*
 * Commands given to a battle NPC (CBaseNpc.Command).
 */
public enum eCommandType
{
	RunTo = 0,
	UseSkill = 1,
}
