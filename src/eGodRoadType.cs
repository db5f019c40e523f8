/*
 * God-road node sorts (GodRoadContent.Sort); Green nodes carry a relic.
 */
public enum eGodRoadType
{
	Green = 3,
}
