/*
 * Resource folders for icons and textures (UITool.LoadIconTexture).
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
