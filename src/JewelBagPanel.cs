/*
 * Lists only the player's gems in a bag view and passes a single-click selection to
 * JewelMediator.SelectJewel. A double click does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class JewelBagPanel : BaseBag
{
    public JewelBagPanel()
        : base()
    { }

    public override void DoubleClick()
    {

    }

    public override void SelectItem()
    {
        base.SelectItem();

        // The selection is forwarded only when an element with item data is selected.
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            SingletonObject<JewelMediator>.GetInst().SelectJewel(m_selectItemElement.packItemInfo);
        }
    }

    protected override List<ItemData> GetShowItemList()
    {
        List<ItemData> itemDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
        List<ItemData> newItemDataList = new List<ItemData>();
        int kind;
        foreach (ItemData data in itemDataList)
        {
            int itemID = data.ItemID;
            
            // Integer division keeps the leading digit of an eight-digit ID. For example 31234567
            // / 10000000 = 3, so every ID from 30000000 to 39999999 is skipped before any table
            // lookup.
            kind = itemID / 10000000;
            if (kind == 3)
            {
                continue;
            }

            // Items missing from the item table are dropped from the list.
            ItemContent tempContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if (tempContent != null)
            {
                //宝石
                if (tempContent.Sort == 2)
                {
                    newItemDataList.Add(data);
                }
            }
        }
        return newItemDataList;
    }
    public override void UpdatePanel()
    {
        base.UpdatePanel();

        // The list is built again on every refresh, so it follows the current bag contents.
        List<ItemData> itemDataList = GetShowItemList();
        InitItem(itemDataList, true);
    }
}
