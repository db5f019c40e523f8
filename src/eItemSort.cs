/*
 * Item sorts (ItemContent.Sort) the bag treats specially: treasure maps (10) and materials (2, the
 * gems the jewel and hole bags list), which take no bag room and stay out of the main bag list.
 */
public enum eItemSort
{
	Material = 2,
	Map = 10,
}
