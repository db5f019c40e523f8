/*
 * Kind of a bag entry as ItemContent.Sort gives it (ItemElement); equipment has no item sort, so
 * it is None. Bulk sell and split (MultiEventMediator) pass over entries whose id category
 * (id / 10000000) equals Equip: only a blank entry has category 0, so the equipment they sort by
 * quality (items are saved without one) is offered.
 */
public enum eItemType
{
	None = 0,
	Equip = None,
}
