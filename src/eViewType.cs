/*
 * Views a mercenary card is built for (MercenaryManager.GetCard): 0 is the view that does
 * not add the player's bonuses (shop and gift previews).
 */
public enum eViewType
{
	MyMercenaryInfo = 0,
}
