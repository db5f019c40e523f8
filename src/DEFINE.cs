/*
 * Fixed values shared by the screens: the quality frame sprites and backgrounds (indexed by item
 * quality - 1, so entry 0 is eItemQuality.Normal and the last is Cyan), the escort card frames
 * (one per 20 levels, the last entry covers higher levels), the default item icon and the
 * physics gravity. The art is not shipped with the project, so the names only have to be
 * distinct; the gravity is the engine's usual default, as nothing gives another value.
 */
using UnityEngine;

public static class DEFINE
{
	// Quality floor sprites in atlas_ui_singlegame: Normal, Green, Blue, Purple, Gold, DarkGold, Red, Cyan.
	public static readonly string[] EQUIP_QULITY_ITEM_FROOL = new string[]
	{
		"floor_quality_white", "floor_quality_green", "floor_quality_blue", "floor_quality_purple",
		"floor_quality_gold", "floor_quality_orange", "floor_quality_red", "floor_quality_cyan",
	};

	// Quality background textures (eResType.Public), same order.
	public static readonly string[] EQUIP_QULITY_ITEM_ICON = new string[]
	{
		"floor_card_white", "floor_card_green", "floor_card_blue", "floor_card_purple",
		"floor_card_gold", "floor_card_orange", "floor_card_red", "floor_card_cyan",
	};

	// Item frame sprites in atlas_ui_singlegame, same order.
	public static readonly string[] ITEM_FRAME_NAME = new string[]
	{
		"frame_item_white", "frame_item_green", "frame_item_blue", "frame_item_purple",
		"frame_item_gold", "frame_item_orange", "frame_item_red", "frame_item_cyan",
	};

	// Quality frames of the transform screen's slots, same order.
	public static readonly string[] TRANSFORM_QUALITY_FLOOR = new string[]
	{
		"floor_transform_white", "floor_transform_green", "floor_transform_blue", "floor_transform_purple",
		"floor_transform_gold", "floor_transform_orange", "floor_transform_red", "floor_transform_cyan",
	};

	// Escort upgrade card frames, one per 20 levels.
	public static readonly string[] PROTECT_QULITY_FROOL = new string[]
	{
		"floor_protect_white", "floor_protect_green", "floor_protect_blue", "floor_protect_purple",
		"floor_protect_gold",
	};

	// Escort upgrade card backgrounds (eResType.Public), same tiers.
	public static readonly string[] PROTECT_QULITY_ICON = new string[]
	{
		"floor_protect_card_white", "floor_protect_card_green", "floor_protect_card_blue",
		"floor_protect_card_purple", "floor_protect_card_gold",
	};

	// Icon shown for an empty item slot.
	public const string DEFUALT_ITEM_ICON_PATH = "icon_item_default";

	// Gravity set at start-up (LoginInit).
	public static readonly Vector3 UNITY_SYSTEM_GRAVITY = new Vector3(0f, -9.81f, 0f);
}
