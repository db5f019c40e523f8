/*
 * Scales of rates: percent and per ten thousand.
 */
public enum eProgressNum
{
	HundredPercentNum = 100,
	TenKPercentNum = 10000,
}
