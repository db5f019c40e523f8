/*
 * Ids of the reward entries that are currencies rather than items (gold, diamonds, hero
 * experience).
 */
public enum AddItemType
{
	ADD_ITEM_GOLD = 41900101,
	ADD_ITEM_DIAMOND = 41900102,
	ADD_ITEM_PLAYEREXP = 41900104,
}
