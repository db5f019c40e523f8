/*
 * Feature-unlock ids (OpenContent keys) the bag checks: splitting several equipments at once.
 */
public enum eOpenID
{
	CatchPocket = 1010,
}
