/*
 * Drives the equipment remake panel, which has two modes picked by a pair of grouped toggles:
 * Chongzhu, which works on one chosen attribute, and Fumo, which works on the whole item. AddEvent
 * binds the widgets. Choosing a bag item calls SetSelectItem, which builds attribute rows and then
 * calls CheckMaterialEnough, which rebuilds the material list and price and then calls
 * CheckButtonState. The selected item, selected attribute, row lists and mode are shared state, so
 * each mode switch resets them and replays the selection. OnClickRemake calls ItemManager, and
 * ChongzhuSuccess and FumoSuccess refresh the rows after a successful operation.
 */
using UnityEngine;
using System.Collections.Generic;

//洗炼界面
public class EquipRemakeMediator : ResourceMediator
{
    public EquipRemakeMediator()
        : base("panel_ui_xilian", true, true, new string[] { "component_xilian_attr", "component_zengfu_attr", "component_xilian_material", "component_item", "component_holeitem" })
    {
    }

    private BlackSmithBagPanel m_BlackSmithPanel = null;

    private CButton btn_back = null;
    private CCheckbox checkbox_chongzhu = null;
    private CCheckbox checkbox_fumo = null;

    private CDynamicComponent m_attrComponent = null;
    private CDynamicComponent m_materialComponent = null;
    private CDynamicComponent m_xilianComponent = null;
    private HoleComponent m_holeComponent = null;

    private CButton btn_remake = null;
    private CLabel lab_chongzhuTip = null;

    private CSprite spr_price = null;
    private CLabel lab_price = null;

    /// <summary>
    /// Set only by the two toggle handlers. SetSelectItem, CheckMaterialEnough, CheckButtonState
    /// and OnClickRemake all branch on it.
    /// </summary>
    private eEquipRemakeType m_remakeType;

    protected override void AddEvent()
    {
        // Widget lookups use the prefab's "(Type)name" element paths, and each result is cast with
        // as, so a renamed element yields null here.
        base.AddEvent();
        m_BlackSmithPanel = new BlackSmithBagPanel();
        m_BlackSmithPanel.Init(this, panel, false);
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        m_attrComponent = panel.GetElementBase("(DynamicComponent)attr_component") as CDynamicComponent;
        m_materialComponent = panel.GetElementBase("(DynamicComponent)material_component") as CDynamicComponent;
        m_xilianComponent = panel.GetElementBase("(DynamicComponent)xiliancomponent") as CDynamicComponent;

        btn_remake = panel.GetElementBase("(Button)xilian") as CButton;
        btn_remake.SetClickDelegate(OnClickRemake);

        lab_chongzhuTip = panel.GetElementBase("(Label)fumotip") as CLabel;

        spr_price = panel.GetElementBase("(Sprite)price") as CSprite;
        lab_price = panel.GetElementBase("(Label)price") as CLabel;

        checkbox_chongzhu = panel.GetElementBase("(Toggle)fumo") as CCheckbox;
        // Both toggles share the EquipRemake group, so checking one unchecks the other and fires
        // the matching handler.
        checkbox_chongzhu.SetStateChange(OnChongzhuStateChange, eToggleGroup.EquipRemake);
        checkbox_fumo = panel.GetElementBase("(Toggle)zengfu") as CCheckbox;
        checkbox_fumo.SetStateChange(OnFumoStateChange, eToggleGroup.EquipRemake);
    }

    private void OnChongzhuStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_remakeType = eEquipRemakeType.Chongzhu;
            // The selection is copied before Reset because Reset nulls m_selectItem. The copy lets
            // the same item be shown again under the new mode.
            ItemData selectItem = m_selectItem;
            Reset();
            btn_remake.Text = Common.GetText(3500048);
            if (selectItem != null)
            {
                SetSelectItem(selectItem);
            }
            lab_chongzhuTip.Text = Common.GetText(3500050);
        }
    }

    private void OnFumoStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            m_remakeType = eEquipRemakeType.Fumo;
            ItemData selectItem = m_selectItem;
            Reset();
            btn_remake.Text = Common.GetText(3500049);
            if (selectItem != null)
            {
                SetSelectItem(selectItem);
            }
            lab_chongzhuTip.Text = string.Empty;
        }
    }

    private ItemData m_selectItem = null;
    private ItemAttr m_selectAttr = null;

    /// <summary>
    /// Clears the selection, slot, attribute rows, material rows and price sprite, then greys out
    /// the button because no item is selected.
    /// </summary>
    public void Reset()
    {
        m_selectItem = null;
        m_selectAttr = null;
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(null);
        }
        spr_price.ElementObj.SetActive(false);

        m_attrComponent.ClearItem();

        m_materialComponent.ClearItem();
        m_materialList.Clear();

        m_fumoAttrList.Clear();
        m_chongzhuAttrList.Clear();
        CheckButtonState();
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<EquipStrengthMediator>.GetInst().Open();
    }

    /// <summary>
    /// Invoked when the slotted item is clicked. It empties the slot and drops the selection but
    /// leaves the mode unchanged.
    /// </summary>
    private void OnClickItem(CUITexture source = null)
    {
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(null);
        }
        spr_price.ElementObj.SetActive(false);
        m_attrComponent.ClearItem();
        m_materialComponent.ClearItem();

        m_selectItem = null;
        m_selectAttr = null;
        CheckButtonState();
    }

    /// <summary>
    /// A Chongzhu attempt goes ahead even when m_selectAttr is null. The button is normally
    /// disabled in that state by CheckButtonState.
    /// </summary>
    private void OnClickRemake(CButton button = null)
    {
        if (m_selectItem == null)
        {
            return;
        }
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            // On success the materials and price are recomputed, since the owned amounts have
            // changed. Row visuals are refreshed separately through ChongzhuSuccess.
            if (SingletonObject<ItemManager>.GetInst().ChongzhuItem(m_selectItem, m_selectAttr))
            {
                CheckMaterialEnough();
            }
        }
        else
        {
            // Only the results 0, -1 and -5 are acted on here. Other return values produce no
            // feedback.
            int result = SingletonObject<ItemManager>.GetInst().FumoEquip(m_selectItem);
            if (result == 0)
            {
                CheckMaterialEnough();
            }
            else if (result == -1)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500051), Color.red);
            }
            else if (result == -5)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3500052), Color.red);
            }
        }
    }

    /// <summary>
    /// Rows are matched to the new attribute by gameDataStr. The matching row is redrawn with the
    /// new value and plays a particle and a sound, and every other row loses its checkbox.
    /// </summary>
    public void ChongzhuSuccess(ItemAttr attr)
    {
        foreach (ChongzhuAttr c in m_chongzhuAttrList)
        {
            if (c.Attr.gameDataStr.Equals(attr.gameDataStr))
            {
                c.SetAttr(m_selectItem, attr);
                c.CreateParticle();
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1303);
            }
            else
            {
                c.SetCheckEnable(false);
            }
        }
    }

    /// <summary>
    /// Row i is refreshed from item attribute i. This relies on SetSelectItem having built
    /// m_fumoAttrList in attribute index order.
    /// </summary>
    public void FumoSuccess()
    {
        for (int i = 0, max = m_fumoAttrList.Count; i < max; ++i)
        {
            m_fumoAttrList[i].SetAttr(m_selectItem, m_selectItem.GetItemAttr(i));
            m_fumoAttrList[i].CreateParticle();
        }
        SingletonObject<CMusicManager>.GetInst().CreateUISound(1303);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        OpenEffect();
        // Setting optionCanBeNone to false after the initial check keeps exactly one mode selected
        // while the panel is open.
        checkbox_chongzhu.IsChecked = true;//初始默认选择洗炼，需要手动设置为必选状态
        checkbox_chongzhu.MyCheckBox.optionCanBeNone = false;
        checkbox_fumo.MyCheckBox.optionCanBeNone = false;
        if (m_BlackSmithPanel != null)
        {
            m_BlackSmithPanel.UpdatePanel();
        }
        m_xilianComponent.ClearItem();
        // A new HoleComponent is built on every open over the freshly cleared container, with
        // OnClickItem as its click callback.
        m_holeComponent = new HoleComponent(m_xilianComponent, OnClickItem);
        m_holeComponent.SetItem(null);
    }

    public override void OpenEffect()
    {
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != cam)
        {
            // Blurs the orthographic UI camera behind the panel. Close removes the effect by its
            // FastBlur type.
            ImageEffectParamFastBlur paramFastBlur = new ImageEffectParamFastBlur(cam, 1, 3.0f, 0.25f);
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(paramFastBlur, 8);
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (m_BlackSmithPanel != null)
        {
            m_BlackSmithPanel.ResetLabelLanguage();
        }
        Common.SetStaticLabel(panel, "(Label)materialneed", 3500010);
        Common.SetStaticLabel(panel, "(Label)activatefumo", 3500048);
        Common.SetStaticLabel(panel, "(Label)deactivatefumo", 3500048);
        Common.SetStaticLabel(panel, "(Label)activaterezengfu", 3500049);
        Common.SetStaticLabel(panel, "(Label)deactivaterezengfu", 3500049);
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        m_selectAttr = null;
        m_selectItem = null;
        // optionCanBeNone is re-enabled before the toggles are unchecked so that both can end up
        // off. The next UpdatePanel can then re-check Chongzhu from a clean state.
        checkbox_chongzhu.MyCheckBox.optionCanBeNone = true;
        checkbox_fumo.MyCheckBox.optionCanBeNone = true;
        checkbox_chongzhu.IsChecked = false;
        checkbox_fumo.IsChecked = false;
        if (m_BlackSmithPanel != null)
        {
            m_BlackSmithPanel.Close();
        }
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    /// <summary>
    /// The row lists mirror the UI items created in m_attrComponent and m_materialComponent. They
    /// are cleared together with those containers.
    /// </summary>
    private List<ChongzhuAttr> m_chongzhuAttrList = new List<ChongzhuAttr>();
    private List<FumoAttr> m_fumoAttrList = new List<FumoAttr>();
    private List<RemakeMaterial> m_materialList = new List<RemakeMaterial>();
    /// <summary>
    /// Null data, or an item with no static equipment entry, returns early and leaves the previous
    /// selection untouched.
    /// </summary>
    public void SetSelectItem(ItemData data)
    {
        if (data == null)
        {
            return;
        }
        EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
        if (content == null)
        {
            return;
        }
        m_selectItem = data;
        if (m_holeComponent != null)
        {
            m_holeComponent.SetItem(data);
        }

        // The attribute selection is dropped here, so after any reselection the Chongzhu button
        // stays disabled until an attribute is picked again.
        m_chongzhuAttrList.Clear();
        m_fumoAttrList.Clear();
        m_selectAttr = null;
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            for (int i = 0, max = data.ItemAttrCount; i < max; ++i)
            {
                ItemAttr attr = data.GetItemAttr(i);
                ChongzhuAttr cAttr = new ChongzhuAttr(m_attrComponent);
                cAttr.SetAttr(data, attr);
                m_chongzhuAttrList.Add(cAttr);

                // Any FumoNum of 1 or more locks every attribute. Otherwise a non-empty
                // ChongzhuStr enables only the row whose gameDataStr matches it. For example, with
                // three attributes and ChongzhuStr equal to the second one's gameDataStr, only row
                // 2 can be checked.
                if (m_selectItem.FumoNum >= 1)
                {
                    cAttr.SetCheckEnable(false);
                }
                else if (string.IsNullOrEmpty(data.ChongzhuStr))//洗练属性还不存在，所有属性都能洗练
                {
                    cAttr.SetCheckEnable(true);
                }
                else if (data.ChongzhuStr.Equals(attr.gameDataStr))
                {
                    cAttr.SetCheckEnable(true);
                }
                else
                {
                    cAttr.SetCheckEnable(false);
                }
            }
            m_attrComponent.RepositionNow(true);
        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            // Items whose EquipType is 6 get no Fumo rows, but their materials and price are still
            // filled in below.
            if (content.EquipType != 6)
            {
                for (int i = 0, max = data.ItemAttrCount; i < max; ++i)
                {
                    ItemAttr attr = data.GetItemAttr(i);
                    FumoAttr fAttr = new FumoAttr(m_attrComponent);
                    fAttr.SetAttr(data, attr);
                    m_fumoAttrList.Add(fAttr);
                }
                m_attrComponent.RepositionNow(true);
            }
        }
        CheckMaterialEnough();
    }

    /// <summary>
    /// Rebuilds the material rows and price label for the current mode and then refreshes the
    /// button. It does nothing when no item is selected.
    /// </summary>
    public void CheckMaterialEnough()
    {
        if (m_selectItem == null)
        {
            return;
        }
        m_materialList.Clear();
        if (m_materialComponent != null)
        {
            m_materialComponent.ClearItem();
        }
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            XilianContent xailianContent = SingletonObject<ItemManager>.GetInst().GetXilianContent(m_selectItem);
            if (xailianContent != null)
            {
                for (int i = 0, max = xailianContent.NeedItem.Count; i < max; ++i)
                {
                    // Each NeedItem entry is read as a pair: list[0] is the material ID and
                    // list[1] is the required count.
                    RemakeMaterial material = new RemakeMaterial(m_materialComponent,
                        xailianContent.NeedItem[i].list[0], xailianContent.NeedItem[i].list[1]);
                    m_materialList.Add(material);
                }
                m_materialComponent.RepositionNow(true);
            }
            spr_price.ElementObj.SetActive(true);
            int price = SingletonObject<ItemManager>.GetInst().GetChongzhuPrice(m_selectItem);
            // Only a price strictly above the gold held is tinted with the inline colour markup.
            // For example, a price of 500 with 300 gold shows "[ff2222]500[-]", while a price of
            // 300 with 300 gold shows plain "300".
            if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                lab_price.Text = string.Concat("[ff2222]", price, "[-]");
            }
            else
            {
                lab_price.Text = price.ToString();
            }
        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            int materialId = SingletonObject<ItemManager>.GetInst().GetFumoMaterial(m_selectItem.ItemID);
            // A material ID of 0 means no material row is added. An empty list passes the material
            // check in CheckButtonState.
            if (materialId != 0)
            {
                RemakeMaterial material = new RemakeMaterial(m_materialComponent,
                    materialId, 1);
                m_materialList.Add(material);
                m_materialComponent.RepositionNow(true);
            }
            spr_price.ElementObj.SetActive(true);
            int price = SingletonObject<ItemManager>.GetInst().GetFumoPrice();
            if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                lab_price.Text = string.Concat("[ff2222]", price, "[-]");
            }
            else
            {
                lab_price.Text = price.ToString();
            }
        }
        CheckButtonState();
    }

    /// <summary>
    /// Stores the chosen Chongzhu attribute, which is the last requirement CheckButtonState checks
    /// before enabling the button in that mode.
    /// </summary>
    public void SetectChongzhuAttr(ItemAttr attr)
    {
        m_selectAttr = attr;
        CheckButtonState();
    }

    /// <summary>
    /// The button is enabled only when an item is selected, the gold covers the price (equality
    /// passes) and every material row reports IsEnough. Chongzhu additionally needs a selected
    /// attribute.
    /// </summary>
    private void CheckButtonState()
    {
        if (m_selectItem == null)
        {
            btn_remake.Enabled = false;
            btn_remake.SetGrayscale(true);
            return;
        }
        if (m_remakeType == eEquipRemakeType.Chongzhu)
        {
            if (m_selectAttr != null)
            {
                bool enough = true;
                int price = SingletonObject<ItemManager>.GetInst().GetChongzhuPrice(m_selectItem);
                if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
                {
                    enough = false;
                }
                if (enough)
                {
                    // Materials are checked only when the gold is already sufficient. The first
                    // missing material stops the loop.
                    foreach (RemakeMaterial material in m_materialList)
                    {
                        if (!material.IsEnough())
                        {
                            enough = false;
                            break;
                        }
                    }
                }
                if (enough)
                {
                    btn_remake.Enabled = true;
                    btn_remake.SetGrayscale(false);
                }
                else
                {
                    btn_remake.Enabled = false;
                    btn_remake.SetGrayscale(true);
                }
            }
            else
            {
                btn_remake.Enabled = false;
                btn_remake.SetGrayscale(true);
            }
        }
        else if (m_remakeType == eEquipRemakeType.Fumo)
        {
            if (m_selectItem != null)
            {
                bool enough = true;
                int price = SingletonObject<ItemManager>.GetInst().GetFumoPrice();
                if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
                {
                    enough = false;
                }
                if (enough)
                {
                    foreach (RemakeMaterial material in m_materialList)
                    {
                        if (!material.IsEnough())
                        {
                            enough = false;
                            break;
                        }
                    }
                }
                if (enough)
                {
                    btn_remake.Enabled = true;
                    btn_remake.SetGrayscale(false);
                }
                else
                {
                    btn_remake.Enabled = false;
                    btn_remake.SetGrayscale(true);
                }
            }
            else
            {
                btn_remake.Enabled = false;
                btn_remake.SetGrayscale(true);
            }
        }
    }

    /// <summary>
    /// Exposes the bag panel that was created in AddEvent.
    /// </summary>
    public BlackSmithBagPanel BlackSmithPanel
    {
        get { return m_BlackSmithPanel; }
    }
}
