/*
 * Life state of a screen: never opened, shown, closed.
 */
public enum eBaseMediatorState
{
	None = 0,
	Open = 1,
	Close = 2,
}
