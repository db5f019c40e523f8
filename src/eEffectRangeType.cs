/*
 * How a skill range is tested.
 */
public enum eEffectRangeType
{
	JudgeType = 0,
}
