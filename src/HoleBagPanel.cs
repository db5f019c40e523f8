/*
 * Bag view that lists equipment plus those items whose static ItemContent has Sort equal to 2, and
 * passes the clicked entry to HoleMediator. The goods type is the item ID divided by 10000000, so
 * an ID of 23001001 yields 2, which is then compared with eGoodsType values.
 */
using System.Collections.Generic;

public class HoleBagPanel : BaseBag
{
    public HoleBagPanel() { }

    public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        base.Init(parentMediator, panel, allowDrag);
    }

    /// <summary>
    /// Double-clicking a bag entry has no effect in this bag.
    /// </summary>
    public override void DoubleClick()
    {

    }

    public override void SelectItem()
    {
        base.SelectItem();
        // Equipment goes to SetSelectItem, items go to SetSelectJewel, and any other type is
        // ignored.
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if (m_selectItemElement.itemID / 10000000 == (int)eGoodsType.Equip)
            {
                SingletonObject<HoleMediator>.GetInst().SetSelectItem(m_selectItemElement.packItemInfo);
            }
            else if (m_selectItemElement.itemID / 10000000 == (int)eGoodsType.Item)
            {
                SingletonObject<HoleMediator>.GetInst().SetSelectJewel(m_selectItemElement.packItemInfo);
            }
        }
    }

    protected override List<ItemData> GetShowItemList()
    {
        List<ItemData> dataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
        List<ItemData> list = new List<ItemData>();
        foreach (ItemData data in dataList)
        {
            int itemId = data.ItemID;
            if (itemId / 10000000 == (int)eGoodsType.Equip)//装备
            {
                list.Add(data);
            }
            else if (itemId / 10000000 == (int)eGoodsType.Item)//宝石
            {
                // Items with no static entry are skipped, as are items with any Sort value other
                // than 2.
                ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemId);
                if (content != null && content.Sort == 2)
                {
                    list.Add(data);
                }
            }
        }
        return list;
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();
        List<ItemData> showList = GetShowItemList();
        // The filtered list is rebuilt from the avatar's current items on every refresh.
        InitItem(showList, true);
    }
}
