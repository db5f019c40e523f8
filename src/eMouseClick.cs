/*
 * Kinds of clicks a player character handles.
 */
public enum eMouseClick
{
	OnDoubleClick = 0,
}
