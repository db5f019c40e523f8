/*
 * Resource folders for icons and textures (UITool.LoadIconTexture).
 * Mercenary is 4 because ShopPanel compares it with an id's leading digit to pick the plain
 * item rewards (4xxxxxxx) of a hero gift shop.
 */
public enum eResType
{
	Public = 0,
	HeadIcon = 1,
	Skill = 2,
	ItemOrEquip = 3,
	Mercenary = 4,
	Tarot = 5,
}
