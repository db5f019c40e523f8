/*
 * Stats the escort upgrade screen raises; title.cs casts 0, 1 and 2.
 */
public enum eProtectUpType
{
	Hp = 0,
	Defence = 1,
	HpRate = 2,
}
