/*
 * Kinds of the pop-up frame (PopFrameMediator).
 */
public enum PopFrameType
{
	None = 0,
	singleOkButton = 1,
	okCancelButton = 2,
	tips = 3,
}
