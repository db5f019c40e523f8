/*
 * Drives the bag half and the depot half of the storage screen. The depot page shows 16 slots as 4
 * ItemComponent rows of 4 columns, and items are placed by their stored Pos relative to
 * DepotMediator.CurrPage. Selecting an item shows either the store button or the take button,
 * depending on whether it lies in the bag. Both buttons, and a double click, hand the move to
 * ItemManager after checks for an empty slot, a storable item or a full bag. RefreshPage rebuilds
 * the rows and fills them from the avatar's depot list.
 */
using System.Collections.Generic;
using UnityEngine;

public class DepotBagPanel : BaseBag
{
    //按钮
    private CButton btn_getin;
    private CButton btn_getout;

    private CDynamicComponent m_depotComponent;

    /// <summary>
    /// Holds one ItemComponent per row. A row is indexed by slot / 4 and gets its column passed to
    /// SetItem.
    /// </summary>
    private List<ItemComponent> m_depotList = new List<ItemComponent>();

    public DepotBagPanel():base()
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

        btn_getin = panel.GetElementBase("(Button)getin") as CButton;
        btn_getin.SetClickDelegate(OnClickGetIn);

        btn_getout = panel.GetElementBase("(Button)getout") as CButton;
        btn_getout.SetClickDelegate(OnClickGetOut);

        m_depotComponent = panel.GetElementBase("(DynamicComponent)depot") as CDynamicComponent;
    }

    private void OnClickGetIn(CButton button)
    {
        //如果没有选择包裹或药剂，直接返回
        if (m_selectItemElement == null)
        {
            return;
        }

        if (m_selectItemElement.packItemInfo == null)
        {
            return;
        }

        // The target slot is searched within the page the depot screen currently shows.
        int page = SingletonObject<DepotMediator>.GetInst().CurrPage;

        //获取空仓库位置
        int emptypos = SingletonObject<ItemManager>.GetInst().GetDepotEmptyPos(page, m_selectItemElement.packItemInfo.ItemID);
        // -1 means no free slot on that page, so nothing is moved.
        if (emptypos == -1)
        {
            //仓库物品已满！放入失败！
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2950005), Color.red);
            return;
        }   

        // Only IDs whose value divided by 10000000 equals 4 go through the CanSave check. If the
        // static info is missing, storing is allowed.
        if (m_selectItemElement.packItemInfo.ItemID / 10000000 == (int)eGoodsType.Item)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(m_selectItemElement.packItemInfo.ItemID);
            if (content != null && content.CanSave == 0)
            {
                //此物品不可存入仓库
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2950007), Color.red);
                return;
            }
        }

        SingletonObject<ItemManager>.GetInst().GetInItem(m_selectItemElement.packItemInfo, emptypos);
        // After a move request both buttons are hidden until a new item is selected.
        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }
    private void OnClickGetOut(CButton button)
    {
        //如果没有选择仓库中的装备或药剂 直接返回
        if (m_selectItemElement == null)
        { 
            return;
        }

        if(m_selectItemElement.packItemInfo == null)
        {
            return;
        }

        if (SingletonObject<ItemManager>.GetInst().IsBagFull(m_selectItemElement.packItemInfo.ItemID))
        {
            //背包已满，放入失败
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600016), Color.red);
            return;
        }

        SingletonObject<ItemManager>.GetInst().GetOutItem(m_selectItemElement.packItemInfo);
        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }
     /// <summary>
    /// 双击物品
    /// </summary>
    public override void DoubleClick()
    {
        base.DoubleClick();

        if (m_selectItemElement != null)
        {
            // A double click moves the item toward the other side: from the bag it stores, and
            // from the depot it takes out.
            if (m_selectItemElement.IsInBag)
                OnClickGetIn(null);
            else
                OnClickGetOut(null);
        }
    }

    /// <summary>
    /// 选择物品
    /// </summary>
    public override void SelectItem()
    {
        base.SelectItem();

        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            // Only one of the two buttons is ever visible. With nothing selected, or with a
            // selection that holds no item, both are hidden.
            if (m_selectItemElement.IsInBag)
            {
                btn_getin.SetActive(true);
                btn_getout.SetActive(false);
            }
            else
            {
                btn_getin.SetActive(false);
                btn_getout.SetActive(true);
            }
        }
        else
        {
            btn_getin.SetActive(false);
            btn_getout.SetActive(false);
        }
    }

    /// <summary>
    /// 增加一个仓库物品
    /// </summary>
    /// <param name="data"></param>
    public void SetDepotItem(ItemData data)
    {
        if (data == null)
        {
            return;
        }

        int page = SingletonObject<DepotMediator>.GetInst().CurrPage;
        // Items outside the current page are ignored. With 16 slots per page, page 2 covers Pos 32
        // to 47.
        if (data.Pos < page * 16
            || data.Pos >= (page + 1) * 16)
        {
            return;
        }

        // Worked example: Pos 37 gives slot 5, which is column 1 of row 1.
        int itempos = data.Pos % 16;
        int col = itempos % 4;
        int row = itempos / 4;

        if (row < 4)
        {
            m_depotList[row].SetItem(data, col);
        }
    }

    /// <summary>
    /// 移除一个仓库物品
    /// </summary>
    /// <param name="pos"></param>
    public void RemoveDepotItem(int pos)
    {
        // Uses only the position within a page, so pos 5 and pos 37 clear the same slot of the
        // visible page.
        int itempos = pos % 16;
        int col = itempos % 4;
        int row = itempos / 4;

        if (row < 4)
        {
            m_depotList[row].SetItem(null, col);
        }
    }

    public void ResetLabelLanguage()
    {
        if (btn_getin != null)
        {
            btn_getin.Text = Common.GetText(2950001);
        }
        if (btn_getout != null)
        {
            btn_getout.Text = Common.GetText(2950002);
        }
    }

    /// <summary>
    /// 获得显示物品
    /// </summary>
    /// <returns></returns>
    protected override List<ItemData> GetShowItemList()
    {
        return SingletonObject<ItemManager>.GetInst().GetShowItemList();
    }
    public override void UpdatePanel()
    {
        base.UpdatePanel();
        List<ItemData> datalist = GetShowItemList();
        InitItem(datalist);
        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }

    /// <summary>
    /// 根据仓库页数刷新仓库物品
    /// </summary>
    /// <param name="page">当前界面</param>
    public void RefreshPage(int page)
    {
        // Rows are rebuilt from scratch each time the page changes, with four empty rows created
        // before any item is placed.
        m_depotComponent.ClearItem();
        m_depotList.Clear();
        for (int i = 0; i < 4; i++)
        {
            //创建组件并显示
            ItemComponent component = new ItemComponent(m_parentMediator, packScrollView, this, m_depotComponent, null, 0, false, false);
            m_depotList.Add(component);
        }
        m_depotComponent.RepositionNow();
        List<ItemData> datalist = SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotList;
        foreach (var item in datalist)
        {
            // SetDepotItem reads the page from DepotMediator.CurrPage rather than from this
            // argument, so the mediator must set its current page before calling here.
            if (item.Pos >= page * 16 && item.Pos < (page+1) * 16)
            {
                SetDepotItem(item);
            }
        }
    }

    /// <summary>
    /// 当界面被关闭时调用
    /// </summary>
    public override void Close()
    {
        base.Close();
        m_depotComponent.ClearItem();
        m_depotList.Clear();
    }
}
