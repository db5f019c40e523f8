/*
 * Lets the player tick item quality levels 1 to 8 and then sell or split every matching item at
 * once, depending on the type given to OpenType. Each checkbox adds or removes its quality in
 * m_qualityList. OnClickDo scans the inventory, skips blank entries, items with a JewelID and locked
 * items, and collects the rest of the ticked qualities into m_deleteList. Selling adds up the gold
 * from each item, saves once and pays out the total; splitting passes the whole list to
 * MultiSplit. Afterwards the inventory screens that are open get redrawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultiEventMediator : BaseMediator
{
    //普通
    CCheckbox cb_normal;
    //绿色
    CCheckbox cb_green;
    //蓝色
    CCheckbox cb_blue;
    //紫色
    CCheckbox cb_purple;
    //金色
    CCheckbox cb_gold;
    //暗金
    CCheckbox cb_drakgold;
    //红色
    CCheckbox cb_red;
    //青色
    CCheckbox cb_cyan;

    CLabel lab_normal;
    CLabel lab_green;
    CLabel lab_blue;
    CLabel lab_purple;
    CLabel lab_gold;
    CLabel lab_darkgold;
    CLabel lab_red;
    CLabel lab_cyan;

    CButton btn_cancel;
    CButton btn_sell;

    /// <summary>
    /// Set by OpenType; it picks both the action button text and what OnClickDo does.
    /// </summary>
    eMultiEventType m_eventType;

    UIGrid m_grid;

    /// <summary>
    /// Ticked quality levels, with at most one entry each.
    /// </summary>
    List<int> m_qualityList = new List<int>();

    /// <summary>
    /// Items chosen by the last OnClickDo, emptied before and after each use.
    /// </summary>
    List<ItemData> m_deleteList = new List<ItemData>();

    public MultiEventMediator()
        : base("panel_ui_multisell")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        cb_normal = panel.GetElementBase("(Toggle)normal") as CCheckbox;
        cb_normal.SetStateChange(OnNormalStateChange);
        lab_normal = panel.GetElementBase("(Label)normal") as CLabel;
        // Each label is tinted with its quality colour, 1 for normal up to 8 for cyan, matching
        // the number its handler passes to CheckQualityList.
        lab_normal.SetColor(Common.GetQualityColor(1));

        cb_green = panel.GetElementBase("(Toggle)green") as CCheckbox;
        cb_green.SetStateChange(OnGreenStateChange);
        lab_green = panel.GetElementBase("(Label)green") as CLabel;
        lab_green.SetColor(Common.GetQualityColor(2));

        cb_blue = panel.GetElementBase("(Toggle)blue") as CCheckbox;
        cb_blue.SetStateChange(OnBlueStateChange);
        lab_blue = panel.GetElementBase("(Label)blue") as CLabel;
        lab_blue.SetColor(Common.GetQualityColor(3));

        cb_purple = panel.GetElementBase("(Toggle)purple") as CCheckbox;
        cb_purple.SetStateChange(OnPurpleStateChange);
        lab_purple = panel.GetElementBase("(Label)purple") as CLabel;
        lab_purple.SetColor(Common.GetQualityColor(4));

        cb_gold = panel.GetElementBase("(Toggle)gold") as CCheckbox;
        cb_gold.SetStateChange(OnGoldStateChange);
        lab_gold = panel.GetElementBase("(Label)gold") as CLabel;
        lab_gold.SetColor(Common.GetQualityColor(5));

        cb_drakgold = panel.GetElementBase("(Toggle)darkgold") as CCheckbox;
        cb_drakgold.SetStateChange(OnDarkGoldStateChange);
        lab_darkgold = panel.GetElementBase("(Label)darkgold") as CLabel;
        lab_darkgold.SetColor(Common.GetQualityColor(6));

        cb_red = panel.GetElementBase("(Toggle)red") as CCheckbox;
        cb_red.SetStateChange(OnRedStateChange);
        lab_red = panel.GetElementBase("(Label)red") as CLabel;
        lab_red.SetColor(Common.GetQualityColor(7));

        cb_cyan = panel.GetElementBase("(Toggle)cyan") as CCheckbox;
        cb_cyan.SetStateChange(OnCyanStateChange);
        lab_cyan = panel.GetElementBase("(Label)cyan") as CLabel;
        lab_cyan.SetColor(Common.GetQualityColor(8));

        btn_cancel = panel.GetElementBase("(Button)cancel") as CButton;
        btn_cancel.SetClickDelegate(OnClickCancel);

        btn_sell = panel.GetElementBase("(Button)sell") as CButton;
        btn_sell.SetClickDelegate(OnClickDo);

        m_grid = panel.FindChild("grid").GetComponent<UIGrid>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        lab_normal.Text = Common.GetText(2700002);
        lab_green.Text = Common.GetText(2700003);
        lab_blue.Text = Common.GetText(2700004);
        lab_purple.Text = Common.GetText(2700005);
        lab_gold.Text = Common.GetText(2700006);
        lab_darkgold.Text = Common.GetText(2700007);
        lab_red.Text = Common.GetText(2700008);
        lab_cyan.Text = Common.GetText(2700009);
        // The action button text is set in UpdatePanel instead, because it depends on m_eventType.
        btn_cancel.Text = Common.GetText(9000001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Sell and Split get their own button text; any other type keeps the current text.
        if (m_eventType == eMultiEventType.Sell)
        {
            btn_sell.Text = Common.GetText(2700001);
        }
        else if (m_eventType == eMultiEventType.Split)
        {
            btn_sell.Text = Common.GetText(3500009);
        }
        m_grid.Reposition();
    }

    /// <summary>
    /// The type is stored before Open so the panel shows and performs the matching action.
    /// </summary>
    public void OpenType(eMultiEventType type)
    {
        m_eventType = type;
        Open();
    }

    /// <summary>
    /// Adding only when absent and removing only when present keeps the list free of duplicates, so
    /// repeated toggle events leave it unchanged.
    /// </summary>
    void CheckQualityList(bool state, byte qyality)
    {
        if (state)
        {
            if (!m_qualityList.Contains(qyality))
            {
                m_qualityList.Add(qyality);
            }
        }
        else
        {
            if (m_qualityList.Contains(qyality))
            {
                m_qualityList.Remove(qyality);
            }
        }
    }

    void OnNormalStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 1);
    }

    void OnGreenStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 2);
    }

    void OnBlueStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 3);
    }

    void OnPurpleStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 4);
    }

    void OnGoldStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 5);
    }

    void OnDarkGoldStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 6);
    }

    void OnRedStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 7);
    }

    void OnCyanStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, 8);
    }

    void OnClickCancel(CButton button)
    {
        Close();
    }

    void OnClickDo(CButton button)
    {
        if (m_eventType == eMultiEventType.Sell)
        {
            List<ItemData> itemlist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
            m_deleteList.Clear();
            foreach (ItemData data in itemlist)
            {
                // The category is the item ID divided by 10,000,000, so ID 23000005 gives 2; items
                // whose category equals eItemType.Equip are skipped.
                if (data.ItemID / 10000000 == (int)eItemType.Equip)//筛选掉装备
                {
                    continue;
                }
                if (data.JewelID != 0) //筛选掉卡片类
                {
                    continue;
                }
                if (data.IsLocked == 1) //筛选上锁道具
                {
                    continue;
                }
                // Only ticked qualities are chosen, so with nothing ticked the list stays empty
                // and nothing is sold.
                if (m_qualityList.Contains(data.Quality))
                {
                    m_deleteList.Add(data);
                }
            }
            // Items are collected first and sold in a second pass, so SellItem never runs while
            // the inventory list is being enumerated. Gold is summed in a long and added once.
            long goldBack = 0;
            foreach (ItemData data in m_deleteList)
            {
                goldBack += SingletonObject<ItemManager>.GetInst().SellItem(data);
            }

            //一起保存
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();
        
            //发钱
            SingletonObject<AvatarDataManager>.GetInst().AddGold(goldBack);

            //删除道具界面更新
            if (m_deleteList.Count > 0)
            {
                // The bag is redrawn only when something was sold.
                SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.UpdatePanel();
            }

            m_deleteList.Clear();
        }
        else if (m_eventType == eMultiEventType.Split)
        {
            List<ItemData> itemlist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
            m_deleteList.Clear();
            foreach (ItemData data in itemlist)
            {
                if (data.ItemID / 10000000 == (int)eItemType.Equip)//筛选掉装备
                {
                    continue;
                }
                if (data.JewelID != 0) //筛选掉卡片类
                {
                    continue;
                }
                if (data.IsLocked == 1) //筛选上锁道具
                {
                    continue;
                }
                if (m_qualityList.Contains(data.Quality))
                {
                    m_deleteList.Add(data);
                }
            }
            // The whole list goes to MultiSplit in one call; with an empty list no screen is
            // refreshed.
            SingletonObject<ItemManager>.GetInst().MultiSplit(m_deleteList);

            if (m_deleteList.Count > 0)
            {
                // Only screens that are open are refreshed, and the blacksmith also rechecks
                // whether materials are enough.
                if (SingletonObject<EquipRemakeMediator>.GetInst().IsOpen)
                {
                    SingletonObject<EquipRemakeMediator>.GetInst().BlackSmithPanel.UpdatePanel();
                    SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
                }

                if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
                {
                    SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.UpdatePanel();
                }
            }

            m_deleteList.Clear();
        }
    }
}
