/*
 * Item groups by the second digit of an item id (id % 10000000 / 1000000).
 */
public enum eItemMainType
{
	Map = 8,
}
