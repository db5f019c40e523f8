/*
 * Sound ids (AudioContent keys) of general interface sounds.
 */
public enum eGeneralUISound
{
	HomeUnLockFunction = 1150,
}
