/*
 * Feature-unlock ids (OpenContent keys) the settings screen checks.
 */
public enum OpenType
{
	eOT_Equip_Split = 1010,
}
