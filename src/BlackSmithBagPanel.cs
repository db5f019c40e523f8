/*
 * Drives the equipment list in the dismantle area of the remake screen. Only items whose ID
 * divided by 10000000 equals 3 are listed. Selecting one shows the split button and passes the
 * item to EquipRemakeMediator. Splitting refuses items with a jewel set in them or items that are
 * locked, and asks for confirmation at quality 6 and above. On success the item is removed from
 * the list and the remake screen is reset and rechecks its materials. Multi-split opens
 * MultiEventMediator in split mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlackSmithBagPanel : BaseBag
{
    //按钮
    private CButton btn_split;
    private CButton btn_multisplit;

    public BlackSmithBagPanel():base()
    { 
        
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="parentMediator"></param>
    /// <param name="panel"></param>
    public override void Init(BaseMediator parentMediator, CPanel panel,bool allowDrag)
    {
        base.Init(parentMediator, panel, allowDrag);

        btn_split = panel.GetElementBase("(Button)split") as CButton;
        btn_split.SetClickDelegate(OnClickSplit);

        btn_multisplit = panel.GetElementBase("(Button)multisplit") as CButton;
        btn_multisplit.SetClickDelegate(OnClickMultiSplit);
    }

    private void OnClickSplit(CButton button)
    {
        if (m_selectItemElement == null)
        { 
            return;
        }

        //判断是否镶嵌了珠宝
        if (m_selectItemElement.packItemInfo.JewelID != 0)
        {
            //先卸载已镶嵌珠宝
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400208), Color.red);
            return;
        }

        //判断是否为锁定状态
        if (m_selectItemElement.packItemInfo.IsLocked == 1)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000042));
            return;
        }

        //高品质装备弹出对话框确认
        byte quality = m_selectItemElement.packItemInfo.Quality;
        // Qualities 6, 7 and 8 each have their own warning text in the popup. Lower qualities
        // split at once without asking.
        if (quality >= 6)
        {
            string str = string.Empty;
            if (quality == 6)
            {
                str = Common.GetText(1400091);
            }
            else if (quality == 8)
            {
                str = Common.GetText(1400219);
            }
            else if (quality == 7)
            {
                str = Common.GetText(1400221);
            }

            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, str,
                (PopFrameMediator.ClickType clickType) =>
                {
                    // The split runs only after OK is pressed, and the list and remake screen are
                    // updated only if SplitEquip reports success.
                    if (clickType == PopFrameMediator.ClickType.clickOk &&
                        SingletonObject<ItemManager>.GetInst().SplitEquip(m_selectItemElement.packItemInfo))
                    {
                        RemoveItem(m_selectItemElement.packItemInfo);
                        SingletonObject<EquipRemakeMediator>.GetInst().Reset();
                        SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
                    }
                });
        }
        else if (SingletonObject<ItemManager>.GetInst().SplitEquip(m_selectItemElement.packItemInfo))
        {
            RemoveItem(m_selectItemElement.packItemInfo);
            SingletonObject<EquipRemakeMediator>.GetInst().Reset();
            SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
        }
    }

    private void OnClickMultiSplit(CButton button)
    {
        SingletonObject<MultiEventMediator>.GetInst().OpenType(eMultiEventType.Split);
    }
     /// <summary>
    /// 双击物品
    /// </summary>
    public override void DoubleClick()
    {
    }

    /// <summary>
    /// 选择物品
    /// </summary>
    public override void SelectItem()
    {
        base.SelectItem();

        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            btn_split.SetActive(true);
            SingletonObject<EquipRemakeMediator>.GetInst().SetSelectItem(m_selectItemElement.packItemInfo);
        }
        else
        {
            btn_split.SetActive(false);
        }
    }

    public void ResetLabelLanguage()
    {
        if (btn_split != null)
        {
            btn_split.Text = Common.GetText(3500008);
        }
        if (btn_multisplit != null)
        {
            btn_multisplit.Text = Common.GetText(3500009);
        }
    }

    /// <summary>
    /// 获得显示物品
    /// </summary>
    /// <returns></returns>
    protected override List<ItemData> GetShowItemList()
    {
        // Goes through the avatar's bag items and keeps only those whose ID divided by 10000000
        // equals 3.
        List<ItemData> datalist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
        List<ItemData> retdatalist = new List<ItemData>();
        foreach (var item in datalist)
        {
            if (item.ItemID / 10000000 == (int)eGoodsType.Equip)
            {
                retdatalist.Add(item);
            }
        }
        return retdatalist;
    }
    public override void UpdatePanel()
    {
        base.UpdatePanel();
        List<ItemData> datalist = GetShowItemList();
        InitItem(datalist);
        // The split button stays hidden until an item is selected, while multi-split is always
        // offered.
        btn_split.SetActive(false);
        btn_multisplit.SetActive(true);
    }
}
