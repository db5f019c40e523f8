/*
 * One kind of gem spent on upgrading a relic: the gem's item id and how many.
 */
public struct stGemConsumeInfo
{
	public uint uiGemId;
	public int nNum;
}
