/*
 * Actions of the multi-select screen.
 */
public enum eMultiEventType
{
	Sell = 0,
	Split = 1,
}
