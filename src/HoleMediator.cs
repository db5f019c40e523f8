/*
 * Runs the equipment socket screen in three modes: cutting a socket, setting a gem, or removing a
 * gem. Three toggles choose the mode. Each toggle handler stores the mode in m_currPageType, shows
 * that mode's centre section, clears every slot and material display, and rebuilds m_holeComponent
 * under that mode's parent. SetSelectItem and SetSelectJewel are public entry points that both end
 * in CheckMaterialEnough, which shows the price and enables the action button only when the gold
 * and the mode's material or gem are present. OnClickHole then takes the gold, consumes or returns
 * items, changes the equipment's HasHole or JewelID, and refreshes the bag entries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen's working mode. It is stored in m_currPageType, and SetSelectItem,
/// CheckMaterialEnough and OnClickHole branch on it to choose the validation rules, the price and
/// the effect of an action.
/// </summary>
public enum eHolePageType
{
    Hole,
    Inlay,
    Remove
}
public class HoleMediator : ResourceMediator
{
    //开孔列表
    private HoleBagPanel m_holeBagPanel;

    //后退按钮
    private CButton btn_back;

    //材料parent
    private CDynamicComponent m_materialComponent;

    //开孔背景parent节点
    private CDynamicComponent m_holeParentComponent;

    //镶嵌背景parent节点
    private CDynamicComponent m_inlayParentComponent;

    //摘除背景parent节点
    private CDynamicComponent m_removeParentComponent;

    //开孔对象
    private HoleComponent m_holeComponent;

    //宝石背景
    private CUITexture tex_jewelBg;

    //宝石
    private CUITexture tex_jewel;

    //开孔按钮
    private CButton btn_hole;

    //选择的物品
    private ItemData m_selectItem;

    //选择的宝石
    private ItemData m_selectJewel;

    //金币
    private CSprite spr_price;

    //价格标签
    private CLabel lab_price;

    //开孔单选
    private CCheckbox checkbox_hole;

    //镶嵌单选
    private CCheckbox checkbox_inlay;

    //摘除单选
    private CCheckbox checkbox_remove;

    //开孔
    private GameObject m_holeObj;

    //镶嵌
    private GameObject m_inlayObj;

    //摘除
    private GameObject m_removeObj;

    //界面提示
    private CLabel lab_tip;

    //当前类型
    private eHolePageType m_currPageType;

    //材料列表
    private List<RemakeMaterial> m_materialList = new List<RemakeMaterial>();

    /// <summary>
    /// Passes the panel resource name and three component resource names to ResourceMediator,
    /// together with two flags that are forwarded unchanged.
    /// </summary>
    public HoleMediator()
        : base("panel_ui_hole", true, true,
                "component_xilian_material",
                "component_item",
                "component_holeitem")
    { }

    protected override void AddEvent()
    {
        base.AddEvent();

        // The bag panel receives this mediator and its panel. OnClickHole later calls
        // m_holeBagPanel.SetItem to refresh bag entries after each action.
        m_holeBagPanel = new HoleBagPanel();
        m_holeBagPanel.Init(this, panel, false);

        // Every element is cast with "as" and then used without a null check, so the panel prefab
        // must contain each named element with the matching component type.
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        m_materialComponent = panel.GetElementBase("(DynamicComponent)material_component", true) as CDynamicComponent;
        m_holeParentComponent = panel.GetElementBase("(DynamicComponent)holecomponent", true) as CDynamicComponent;
        m_inlayParentComponent = panel.GetElementBase("(DynamicComponent)inlaycomponent", true) as CDynamicComponent;
        m_removeParentComponent = panel.GetElementBase("(DynamicComponent)removecomponent", true) as CDynamicComponent;

        tex_jewelBg = panel.GetElementBase("(Texture)jewelbg", true) as CUITexture;
        tex_jewelBg.SetClickDelegate(OnClickJewelBg);

        tex_jewel = panel.GetElementBase("(Texture)jewel", true) as CUITexture;

        btn_hole = panel.GetElementBase("(Button)hole", true) as CButton;
        btn_hole.SetClickDelegate(OnClickHole);

        spr_price = panel.GetElementBase("(Sprite)price", true) as CSprite;

        lab_price = panel.GetElementBase("(Label)price", true) as CLabel;

        // All three toggles share eToggleGroup.Hole and behave as one radio set. Each handler does
        // work only when it receives state true.
        checkbox_hole = panel.GetElementBase("(Toggle)hole", true) as CCheckbox;
        checkbox_hole.SetStateChange(OnHoleStateChange, eToggleGroup.Hole, 0);

        checkbox_inlay = panel.GetElementBase("(Toggle)inlay", true) as CCheckbox;
        checkbox_inlay.SetStateChange(OnInlayStateChange, eToggleGroup.Hole, 0);

        checkbox_remove = panel.GetElementBase("(Toggle)remove", true) as CCheckbox;
        checkbox_remove.SetStateChange(OnRemoveStateChange, eToggleGroup.Hole, 0);

        lab_tip = panel.GetElementBase("(Label)tip", true) as CLabel;

        // The mode sections are found by fixed hierarchy paths under the panel root. If a node is
        // renamed, Find returns null and reading .gameObject throws.
        m_holeObj = panel.ElementObj.transform.Find("center/hole").gameObject;
        m_inlayObj = panel.ElementObj.transform.Find("center/inlay").gameObject;
        m_removeObj = panel.ElementObj.transform.Find("center/remove").gameObject;
    }
    /// <summary>
    /// 开孔方式开启
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="state"></param>
    private void OnHoleStateChange(CCheckbox checkbox, bool state)
    {
        // Only the toggle that has just been checked runs this setup. The handler is also called
        // with false when hole mode is left.
        if (state)
        {
            m_currPageType = eHolePageType.Hole;

            m_holeObj.SetActive(true);
            m_inlayObj.SetActive(false);
            m_removeObj.SetActive(false);
            btn_hole.Text = Common.GetText(3500012);
            // The price stays hidden and the button stays disabled until CheckMaterialEnough runs
            // for a selected item.
            spr_price.ElementObj.SetActive(false);

            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);

            lab_tip.Text = Common.GetText(3500045);

            //删除装备对象
            m_holeParentComponent.ClearItem();
            // All three parents are cleared, not only this mode's parent, because the slot of the
            // previous mode may still hold an entry.
            m_inlayParentComponent.ClearItem();
            m_removeParentComponent.ClearItem();

            //删除装备材料
            m_materialComponent.ClearItem();

            // A fresh HoleComponent is built under this mode's parent, with OnClickItem as its
            // click handler, and SetItem(null) shows it empty. m_selectItem is reset here, and
            // the button stays disabled until a new selection runs CheckMaterialEnough.
            m_selectItem = null;
            m_holeComponent = new HoleComponent(this.m_holeParentComponent, OnClickItem);
            m_holeComponent.SetItem(null);
        }
    }
    /// <summary>
    /// 镶嵌方式开启
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="state"></param>
    private void OnInlayStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_currPageType = eHolePageType.Inlay;
            m_holeObj.SetActive(false);
            m_inlayObj.SetActive(true);
            m_removeObj.SetActive(false);
            btn_hole.Text = Common.GetText(3500013);

            spr_price.ElementObj.SetActive(false);

            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);

            lab_tip.Text = Common.GetText(3500046);

            // Inlay mode also resets the gem slot to its empty background and clears the gem icon.
            // m_selectJewel itself keeps whatever value it had.
            UITool.LoadIconTexture(tex_jewelBg, "btn_craftsman_floor2", eResType.Public);
            tex_jewel.texture = null;

            //删除装备对象
            m_holeParentComponent.ClearItem();
            m_inlayParentComponent.ClearItem();
            m_removeParentComponent.ClearItem();

            //删除装备材料
            m_materialComponent.ClearItem();

            // Same rebuild as in hole mode, but under the inlay parent.
            m_selectItem = null;
            m_holeComponent = new HoleComponent(this.m_inlayParentComponent, OnClickItem);
            m_holeComponent.SetItem(null);
        }
    }
    /// <summary>
    /// 摘除方式开启
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="state"></param>
    private void OnRemoveStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_currPageType = eHolePageType.Remove;

            m_holeObj.SetActive(false);
            m_inlayObj.SetActive(false);
            m_removeObj.SetActive(true);
            btn_hole.Text = Common.GetText(3500014);

            spr_price.ElementObj.SetActive(false);

            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);

            lab_tip.Text = Common.GetText(3500047);

            //删除装备对象
            m_holeParentComponent.ClearItem();
            m_inlayParentComponent.ClearItem();
            m_removeParentComponent.ClearItem();

            //删除装备材料
            m_materialComponent.ClearItem();

            // Same rebuild as in the other modes, but under the remove parent.
            m_selectItem = null;
            m_holeComponent = new HoleComponent(this.m_removeParentComponent, OnClickItem);
            m_holeComponent.SetItem(null);
        }
    }

    private void OnClickBack(CButton button = null)
    {
        // The back button closes this screen and then opens EquipStrengthMediator in its place.
        Close(null);
        SingletonObject<EquipStrengthMediator>.GetInst().Open(null);
    }

    /// <summary>
    /// 选中装备对象
    /// </summary>
    private void OnClickItem(CUITexture source = null)
    {
        // Clicking the filled equipment slot deselects the item. The slot, price and materials are
        // cleared, and CheckMaterialEnough then disables the button because m_selectItem is null.
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(null);
        }

        spr_price.ElementObj.SetActive(false);
        m_materialComponent.ClearItem();

        m_selectItem = null;

        CheckMaterialEnough();
    }

    /// <summary>
    /// 选中宝石框
    /// </summary>
    private void OnClickJewelBg(CUITexture source = null)
    {
        // Clicking the gem slot drops the selected gem. Running CheckMaterialEnough again means
        // that in inlay mode the button becomes disabled even while an item is still selected.
        m_selectJewel = null;
        tex_jewel.texture = null;

        CheckMaterialEnough();
    }

    /// <summary>
    /// 开孔
    /// </summary>
    private void OnClickHole(CButton button = null)
    {
        // Without a selected item there is nothing to act on. CheckMaterialEnough also keeps the
        // button disabled in that case.
        if (m_selectItem == null)
            return;
        if (m_currPageType == eHolePageType.Hole)
        {
            // Charges the same GetHolePrice amount that CheckMaterialEnough displayed, and
            // consumes one of item 44000031, the material shown in the hole material row.
            int needGold = SingletonObject<ItemManager>.GetInst().GetHolePrice(m_selectItem);
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-needGold);

            SingletonObject<ItemManager>.GetInst().CostItem(44000031, 1);

            // Setting HasHole to 1 makes SetSelectItem reject this item in hole mode from now on
            // and accept it in inlay mode.
            m_selectItem.HasHole = 1;
            m_holeComponent.SetItem(m_selectItem);
            m_holeComponent.CreateParticle();
            // After every action the button is disabled while m_selectItem keeps pointing at the
            // changed item, so the next action needs a new selection or a mode switch.
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);

            // Refreshes the item's entry in the bag so that it shows its new socket.
            m_holeBagPanel.SetItem(m_selectItem);

            //刷新材料
            m_materialComponent.ClearItem();
            m_materialList.Clear();
            spr_price.SetActive(false);

            //播放声音
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1281);
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500017), Color.green);
        }
        else if (m_currPageType == eHolePageType.Inlay)
        {
            // In inlay mode the action does nothing unless a gem is selected. Without a gem
            // CheckMaterialEnough also leaves the button disabled.
            if (m_selectJewel != null)
            {
                int needGold = SingletonObject<ItemManager>.GetInst().GetInlayPrice(m_selectItem);
                // The gem's ItemID is read here, before m_selectJewel is cleared further down. One
                // of that gem is consumed and the ID is written into the equipment's JewelID.
                int itemID = m_selectJewel.ItemID;

                SingletonObject<AvatarDataManager>.GetInst().AddGold(-needGold);
                SingletonObject<ItemManager>.GetInst().CostItem(itemID, 1);

                m_selectItem.JewelID = itemID;
                m_holeComponent.SetItem(m_selectItem);
                m_holeComponent.CreateParticle();
                btn_hole.Enabled = false;
                btn_hole.SetGrayscale(true);

                // Both the gem's bag entry, which now has one fewer, and the equipment's entry are
                // refreshed.
                m_holeBagPanel.SetItem(m_selectJewel);
                m_holeBagPanel.SetItem(m_selectItem);

                //刷新材料
                m_materialComponent.ClearItem();
                m_materialList.Clear();
                spr_price.SetActive(false);
                tex_jewel.texture = null;
                // The gem selection is cleared, so another inlay needs a newly chosen gem.
                m_selectJewel = null;

                //播放声音
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1281);

                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500018), Color.green);
            }
        }
        else if (m_currPageType == eHolePageType.Remove)
        {
            // Order matters: AddItem must read JewelID before it is reset to 0 below. HasHole is
            // left unchanged, so the emptied socket can be filled again in inlay mode.
            int needGold = SingletonObject<ItemManager>.GetInst().GetRemovePrice(m_selectItem);
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-needGold);
            ItemData removeJewelData = SingletonObject<ItemManager>.GetInst().AddItem(m_selectItem.JewelID, 1, string.Empty);

            m_selectItem.JewelID = 0;
            m_holeComponent.SetItem(m_selectItem);
            m_holeComponent.CreateParticle();
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
            //显示物品改变
            m_holeBagPanel.SetItem(m_selectItem);

            //增加宝石
            m_holeBagPanel.SetItem(removeJewelData);

            //刷新材料
            m_materialComponent.ClearItem();
            m_materialList.Clear();
            spr_price.SetActive(false);

            //播放声音
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1281);

            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500019), Color.green);
        }
    }

    /// <summary>
    /// On every open this blurs the background, refreshes the bag and checks the hole toggle.
    /// Setting optionCanBeNone to false afterwards stops the player from unchecking the active
    /// mode, so exactly one mode is always checked.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        OpenEffect();

        if (m_holeBagPanel != null)
            m_holeBagPanel.UpdatePanel();

        m_currPageType = eHolePageType.Hole;
        checkbox_hole.IsChecked = true;
        checkbox_hole.MyCheckBox.optionCanBeNone = false;
        checkbox_inlay.MyCheckBox.optionCanBeNone = false;
        checkbox_remove.MyCheckBox.optionCanBeNone = false;
    }

    public override void OpenEffect()
    {
        // The blur is applied only if the orthographic UI camera exists. Close removes it through
        // CloseEffect using the same eImageEffect.FastBlur type.
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0, null, null), (int)eImageEffect.FastBlur);
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        // The active and inactive label of each mode toggle get the same text ID, so a toggle
        // reads the same whether or not it is checked.
        Common.SetStaticLabel(panel, "(Label)materialneed", 3500010);
        Common.SetStaticLabel(panel, "(Label)tip", 3500011);
        Common.SetStaticLabel(panel, "(Label)activatehole", 3500012);
        Common.SetStaticLabel(panel, "(Label)deactivatechinese", 3500012);
        Common.SetStaticLabel(panel, "(Label)activateinlay", 3500013);
        Common.SetStaticLabel(panel, "(Label)deactivateinlay", 3500013);
        Common.SetStaticLabel(panel, "(Label)activateremove", 3500014);
        Common.SetStaticLabel(panel, "(Label)deactivateremove", 3500014);
    }

    public override void Close(CButton source = null)
    {
        // Clears both selections, the bag, every slot and material display, and the blur, so the
        // screen opens again from an empty state.
        base.Close(source);

        m_selectItem = null;
        m_selectJewel = null;

        if (m_holeBagPanel != null)
        {
            m_holeBagPanel.Close();
        }

        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }

        if (m_holeParentComponent != null)
        {
            m_holeParentComponent.ClearItem();
        }

        if (m_inlayParentComponent != null)
        {
            m_inlayParentComponent.ClearItem();
        }

        if (m_removeParentComponent != null)
        {
            m_removeParentComponent.ClearItem();
        }

        m_materialList.Clear();

        //清除特效
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);

        // optionCanBeNone must be set to true first. While it is false the group would refuse to
        // leave no toggle checked, and the three unchecks below would not take effect.
        checkbox_hole.MyCheckBox.optionCanBeNone = true;
        checkbox_inlay.MyCheckBox.optionCanBeNone = true;
        checkbox_remove.MyCheckBox.optionCanBeNone = true;
        checkbox_hole.IsChecked = false;
        checkbox_inlay.IsChecked = false;
        checkbox_remove.IsChecked = false;
    }

    /// <summary>
    /// 设置装备
    /// </summary>
    public void SetSelectItem(ItemData data)
    {
        // A null item is ignored and the current selection is kept.
        if (data == null)
            return;

        // Each mode checks that the item fits and otherwise shows a red tip and keeps the previous
        // selection. Hole mode rejects items with HasHole 1. Inlay mode needs HasHole other than 0
        // and JewelID 0. Remove mode needs a non-zero JewelID.
        if (m_currPageType == eHolePageType.Hole)
        {
            if (data.HasHole == 1)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500015), Color.red);
                return;
            }
        }
        else if (m_currPageType == eHolePageType.Inlay)
        {
            if (data.HasHole == 0)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500020), Color.red);
                return;
            }
            else if (data.JewelID != 0)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500021), Color.red);
                return;
            }
        }
        else if (m_currPageType == eHolePageType.Remove)
        {
            if (data.JewelID == 0)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500016), Color.red);
                return;
            }
        }

        // An item with no EquipContent entry is dropped without a tip, so only equipment can
        // become m_selectItem.
        EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (equipContent == null)
            return;
        m_selectItem = data;
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(data);
        }

        //计算需消耗的物品和铜钱是否足够
        CheckMaterialEnough();
    }

    /// <summary>
    /// 设置宝石
    /// </summary>
    public void SetSelectJewel(ItemData data)
    {
        // The gem is stored whatever the mode is.
        m_selectJewel = data;

        // If the selected equipment already holds a gem it cannot take another one, so that
        // equipment is deselected and its slot and materials are cleared.
        if (m_selectItem != null && m_selectItem.JewelID != 0)
        {
            if (m_holeComponent != null)
            {
                m_holeComponent.SetItem(null);
            }

            spr_price.ElementObj.SetActive(false);
            m_materialComponent.ClearItem();

            m_selectItem = null;
        }

        //计算需消耗的物品和铜钱是否足够
        CheckMaterialEnough();

        // data is dereferenced here, so callers must pass a non-null gem. If the gem has no
        // ItemContent, the icon is left unchanged.
        ItemContent tempContent = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
        if (tempContent != null)
        {
            UITool.LoadIconTexture(tex_jewel, tempContent.m_icon, eResType.ItemOrEquip);
        }
    }

    /// <summary>
    /// 检测材料是否足够
    /// </summary>
    public void CheckMaterialEnough()
    {
        // With no equipment selected the button is disabled and nothing is priced. The price
        // sprite keeps whatever visibility it had.
        if (m_selectItem == null)
        {
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
            return;
        }

        int needMaterialNum = 0;

        // The material list and material row are rebuilt from empty on every call, so repeated
        // calls never stack entries.
        m_materialList.Clear();
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }

        spr_price.ElementObj.SetActive(true);

        // isuperFlag records that the player's gold covers the price. isMaterialEnough records the
        // mode's other requirement. The button needs both.
        bool isuperFlag = false;
        bool isMaterialEnough = false;

        switch(m_currPageType)
        {
            case eHolePageType.Hole:
                // In hole mode the row shows one entry of item 44000031 with count 1, and at least
                // one of that item must be in the bag.
                RemakeMaterial m_material = new RemakeMaterial(m_materialComponent, 44000031, 1);
                m_materialList.Add(m_material);
                m_materialComponent.RepositionNow(true);

                needMaterialNum = SingletonObject<ItemManager>.GetInst().GetHolePrice(m_selectItem);

                int materialItemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(44000031);
                if(materialItemNum > 0)
                {
                    isMaterialEnough = true;
                }

                break;
            case eHolePageType.Inlay:
                needMaterialNum = SingletonObject<ItemManager>.GetInst().GetInlayPrice(m_selectItem);
                // In inlay mode the other requirement is a selected gem. Its bag count is not
                // checked here.
                if (m_selectJewel != null)
                {
                    isMaterialEnough = true;
                }
                break;
            case eHolePageType.Remove:
                needMaterialNum = SingletonObject<ItemManager>.GetInst().GetRemovePrice(m_selectItem);
                // Removal needs only gold.
                isMaterialEnough = true;
                break;
        }

        // The comparison is strictly greater than. With a price of 500 and 300 gold, the label
        // shows 500 inside an NGUI colour tag and the button stays disabled. With exactly 500
        // gold, the plain number is shown and isuperFlag becomes true.
        if (needMaterialNum > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
        {
            lab_price.Text = "[ff2222]" + needMaterialNum.ToString() + "[-]";
        }
        else
        {
            lab_price.Text = needMaterialNum.ToString();
            isuperFlag = true;
        }

        if (isuperFlag && isMaterialEnough)
        {
            btn_hole.Enabled = true;
            btn_hole.SetGrayscale(false);
        }
        else
        {
            btn_hole.Enabled = false;
            btn_hole.SetGrayscale(true);
        }
    }
}
