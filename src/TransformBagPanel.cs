/*
 * Lists the player's items that can be converted and reports each pick to TransformMediator.
 * UpdatePanel fills the grid from GetShowItemList, SelectItem locks weapons as they are added and
 * unlocks any locked item as it is removed, and Close clears every lock mark.
 */
using System.Collections.Generic;

public class TransformBagPanel : BaseBag
{
    /// <summary>
    /// Double-clicking does nothing in this view.
    /// </summary>
    public override void DoubleClick()
    {
        
    }

    public override void SelectItem()
    {
        base.SelectItem();
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            // A locked element is unlocked and withdrawn. Otherwise it is locked only if
            // TransformMediator accepts it and its ID falls in the 3 range, for example 30001234 /
            // 10000000 = 3. Accepted equipment therefore stays unlocked.
            if (m_selectItemElement.IsSelectLock())
            {
                m_selectItemElement.SetSetectLock(false);
                SingletonObject<TransformMediator>.GetInst().SetCancelItem(m_selectItemElement);
            }
            else if (SingletonObject<TransformMediator>.GetInst().SetSelectItem(m_selectItemElement)
                && m_selectItemElement.packItemInfo != null
                && m_selectItemElement.packItemInfo.ItemID / 10000000 == (int)eGoodsType.Equip)
            {
                m_selectItemElement.SetSetectLock(true);
            }
        }
    }

    protected override List<ItemData> GetShowItemList()
    {
        List<ItemData> showItem = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
        List<ItemData> itemList = new List<ItemData>();

        int itemID = 0;
        // Integer division by 10000000 sorts items by their leading digits. Items in the 4 range
        // are kept only when their table entry exists and its Sort is neither 1 nor 6. All other
        // ranges are dropped.
        for (int i = 0; i < showItem.Count; i++)
        {
            itemID = showItem[i].ItemID;
            //筛选武器
            if(itemID/10000000 == (int)eGoodsType.Equip)
            {
                itemList.Add(showItem[i]);
            }
            //筛选装备
            else if (itemID / 10000000 == (int)eGoodsType.Item)
            {
                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                if(itemContent != null)
                {
                    //非头盔和衣服
                    if(itemContent.Sort != 1 && itemContent.Sort != 6)
                    {
                        itemList.Add(showItem[i]);
                    }
                }
            }
        }

        return itemList;
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();
        List<ItemData> itemList = GetShowItemList();
        InitItem(itemList,true);
    }

    public override void Close()
    {
        base.Close();

        // Locks are cleared on close, so the next opening starts with nothing marked.
        ItemElement.ClearSelectLock();
    }

}

/// <summary>
/// 选择物品的数量
/// </summary>
public class TransformSelect
{
    public ItemElement selectElement;
    public ItemData data;

}

/// <summary>
/// 转化配方
/// </summary>
public class TransformAward
{
    /// <summary>
    /// 配方产出的clothing表物品id
    /// </summary>
    public int itemID;
    /// <summary>
    /// 配方产出的颜色
    /// </summary>
    public byte quality;
    public int num;
}
