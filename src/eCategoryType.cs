/*
 * Bag categories by the leading digit of an id (id / Common.MAIN_TYPE_DIV).
 */
public enum eCategoryType
{
	CodeType_Equip = 3,
	CodeType_Sundries = 4,
}
