/*
 * Item scripts the bag checks before use: DrawText asks for confirmation first (the
 * skill-forgetting script, eItemUseType.ForgetSkill).
 */
public enum eItemScriptType
{
	None = 0,
	DrawText = 9,
}
