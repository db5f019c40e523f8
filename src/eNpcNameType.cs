/*
 * Where the speaker's name and portrait stand in a dialogue (TaskMediator).
 */
public enum eNpcNameType
{
	None = 0,
	Left = 1,
	Right = 2,
}
