/*
 * The gold upgrade screen for the three protective stats (Hp, Defence, HpRate). AddEvent must run
 * before UpdatePanel, because InitData adds its cards to the m_dynamicComponent that AddEvent
 * looks up. UpdatePanel blurs the camera behind the panel, then builds one ProtectUpComponent card
 * per stat. Each card reads its level from AvatarDataManager.ForverData and shows the per-level
 * bonus, the totals, the quality frame and the next price. Buying spends gold, raises that stat's
 * level by one and redraws the card from the saved data, so the card never keeps its own copy of
 * the totals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 突破调节器
/// </summary>
public class ProtectUpMediator : ResourceMediator
{
	private CButton btn_back;
	private CUITexture tex_bg;
    private CDynamicComponent m_dynamicComponent;
	/// <summary>
	/// Holds one card per stat in creation order. CheckPrice indexes it directly, and Release
	/// empties it.
	/// </summary>
	private List<ProtectUpComponent> m_protectUplList = new List<ProtectUpComponent>();

	/// <summary>
	/// The component name passed to the base is the prefab that each ProtectUpComponent
	/// instantiates into m_dynamicComponent.
	/// </summary>
	public ProtectUpMediator()
		: base("panel_ui_protectup", true, false, new string[] { "component_protectup" })
	{ }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)protectup", true) as CDynamicComponent;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();


        Common.SetStaticLabel(panel, "(Label)choiceequip", 2930001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();


        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);


        // Pairs with Close: OpenEffect adds a FastBlur on the orthographic UI camera, and Close
        // removes it. If there is no camera, no blur is created.
        OpenEffect();

        InitData();

    }
    public void InitData()
    {
        // Casts 0, 1 and 2 to eProtectUpType, so the enum's first three values decide which stat
        // each card shows and its slot in m_protectUplList.
        for (int i = 0; i < 3; i++)
        {
            ProtectUpComponent itemRoleCore = new ProtectUpComponent(this, m_dynamicComponent);

            itemRoleCore.SetProtectUp((eProtectUpType)i);

            m_protectUplList.Add(itemRoleCore);
        }

        // Repositions once, after all three items exist, so the layout is computed for the full
        // set.
        m_dynamicComponent.RepositionNow(true);
    }
	
    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3.0f, 0.25f), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null);
    }

    protected override void Release()
    {
        base.Release();

        m_dynamicComponent.ClearItem();

        m_protectUplList.Clear();

        // These are the icon keys SetProtectUp loads for the three stats. They are released here
        // because the cards are destroyed with the panel.
        UITool.ReleaseTexture("item_relicsjewel_red", eResType.ItemOrEquip);
        UITool.ReleaseTexture("item_relicsjewel_yellow", eResType.ItemOrEquip);
        UITool.ReleaseTexture("item_relicsjewel_green", eResType.ItemOrEquip);
    }

    /// <summary>
    /// Recolours every card's price against the given gold amount. It needs InitData to have filled
    /// all three entries; otherwise index 0 to 2 is out of range.
    /// </summary>
    public void CheckPrice(int currGold)
    {

        for (int i = 0, count = 3; i < count; i++)
        {
            m_protectUplList[i].CheckPrice(currGold);
        }
    }

    #region Click Event
    /// <summary>
    /// Leaves the screen and reopens the home screen.
    /// </summary>
    private void OnClickBack(CButton button = null)
    {
        Close(null);

        HomeMainMediator mediator = SingletonObject<HomeMainMediator>.GetInst();
        mediator.Open();
    }
    #endregion Click Event
}

public class ProtectUpComponent
{
    #region ui define
    private CLabel lab_Name;
    private CLabel lab_total;

    private CLabel lab_heroTotal;

    private CLabel lab_level;

    private CLabel lab_price;

    private CButton btn_buy;

    private CLabel lab_max;

    private CButton btn_item;

    private CUITexture tex_skill;

    private CUITexture tex_quality;

    private CSprite spr_card_frame;
    #endregion ui define
    /// <summary>
    /// This card's current stat level, copied from saved data in SetProtectUp. It drives the price,
    /// the totals and the quality tier, and 120 is the cap.
    /// </summary>
    private int m_nProtectAttrLevel;

    private CPanel m_panel;
    private BaseMediator m_parentMediator;

    private eProtectUpType m_type;


    public ProtectUpComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
    {
        m_parentMediator = parentMediator;
        // Each card instantiates its own prefab item inside the shared dynamic component, and all
        // labels below are looked up in that item.
        m_panel = parentComponent.AddItem("component_protectup", true);

        lab_Name = m_panel.GetElementBase("(Label)name", true) as CLabel;

        lab_level = m_panel.GetElementBase("(Label)level", true) as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price", true) as CLabel;

        lab_max = m_panel.GetElementBase("(Label)max", true) as CLabel;

        tex_skill = m_panel.GetElementBase("(Texture)icon", true) as CUITexture;
        // Clears any particle left on the icon before the card is used.
        tex_skill.ReleaceParticle(eObjectDestroyType.Memory);

        tex_quality = m_panel.GetElementBase("(Texture)quality", true) as CUITexture;

        spr_card_frame = m_panel.GetElementBase("(Sprite)cardframe", true) as CSprite;

        lab_total = m_panel.GetElementBase("(Label)total", true) as CLabel;

        lab_heroTotal = m_panel.GetElementBase("(Label)herototal", true) as CLabel;

        btn_buy = m_panel.GetElementBase("(Button)buy", true) as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
    }

    /// <summary>
    /// The price grows with the square of the next level, 25 × (level + 1)². Level 0 costs 25,
    /// level 9 costs 2500, and level 119 (the last purchasable) costs 360000.
    /// </summary>
    int GetPrice()
    {
        return 25 * (m_nProtectAttrLevel + 1) * (m_nProtectAttrLevel + 1);
    }

    /// <summary>
    /// When the price is above the gold, it is wrapped in red NGUI colour markup. Equal gold counts
    /// as affordable and shows plain text.
    /// </summary>
    public void CheckPrice(int currGold)
    {
        int price = GetPrice();

        if (price > currGold)
        {
            lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
        }
    }


    /// <summary>
    /// Reads the saved level for the stat and fills in the labels. Per-level bonuses are 200 for
    /// Hp, 6 for Defence and 2 for HpRate. The total is level × bonus, and the hero total is half
    /// of that. For example, Defence at level 5 shows 30 and 15. Because every bonus is even,
    /// halving is always exact.
    /// </summary>
    public void SetProtectUp(eProtectUpType type)
    {
        m_type = type;

        string uiKey = string.Empty;
        // Reset first so that a type not handled by the switch shows level 0.
        m_nProtectAttrLevel = 0;
        switch (type)
        {
            case eProtectUpType.Hp:
                {

                    int currVal = 200;

                    lab_Name.Text = Common.GetText(2000074) + "[22ff22] +" + currVal.ToString() + " [-]";
                    uiKey = "item_relicsjewel_red";
                    m_nProtectAttrLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel;

                    lab_total.Text = Common.GetText(2930002) + Common.GetText(2000074) + " [22ff22]" + (m_nProtectAttrLevel * currVal).ToString() + "[-]";
                    lab_heroTotal.Text = Common.GetText(2930003) + Common.GetText(2000074) + " [22ff22]" + (m_nProtectAttrLevel * currVal / 2).ToString() + "[-]";
                }
                break;

            case eProtectUpType.Defence:
                {
                    int currVal = 6;
                    lab_Name.Text = Common.GetText(2000054) + "[22ff22] +" + currVal.ToString() + " [-]";
                    uiKey = "item_relicsjewel_yellow";
                    m_nProtectAttrLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel;

                    lab_total.Text = Common.GetText(2930002) + Common.GetText(2000054) + " [22ff22]" + (m_nProtectAttrLevel * currVal).ToString() + "[-]";
                    lab_heroTotal.Text = Common.GetText(2930003) + Common.GetText(2000054) + " [22ff22]" + (m_nProtectAttrLevel * currVal / 2).ToString() + "[-]";

                }
                break;
            case eProtectUpType.HpRate:
                {
                    int currVal = 2;
                    lab_Name.Text = Common.GetText(2000060) + "[22ff22] +" + currVal.ToString() + " [-]";
                    uiKey = "item_relicsjewel_green";
                    m_nProtectAttrLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel;

                    lab_total.Text = Common.GetText(2930002) + Common.GetText(2000060) + " [22ff22]" + (m_nProtectAttrLevel * currVal).ToString() + "[-]";
                    lab_heroTotal.Text = Common.GetText(2930003) + Common.GetText(2000060) + " [22ff22]" + (m_nProtectAttrLevel * currVal / 2).ToString() + "[-]";

                }
                break;
        }

        // At the 120 cap, the buy row is hidden and the max label shown. Below it, the buy row is
        // shown and the price is checked against current gold.
        if (m_nProtectAttrLevel >= 120)
        {
            lab_max.ElementObj.transform.parent.gameObject.SetActive(true);

            btn_buy.ElementObj.transform.parent.gameObject.SetActive(false);

            lab_max.Text = Common.GetText(2930004);
        }
        else
        {
            lab_max.ElementObj.transform.parent.gameObject.SetActive(false);

            btn_buy.ElementObj.transform.parent.gameObject.SetActive(true);

            CheckPrice(SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);

            btn_buy.Text = Common.GetText(2000206);
        }

        // The quality tier steps every 20 levels and is clamped into the frame array. Levels 0–19
        // use tier 0, level 45 uses tier 2, and level 120 computes 6, which is cut to the last
        // index if the array is shorter.
        int nIndex = m_nProtectAttrLevel / 20;

        if (nIndex >= DEFINE.PROTECT_QULITY_FROOL.Length)
        {
            nIndex = DEFINE.PROTECT_QULITY_FROOL.Length - 1;
        }

        if (nIndex < 0)
        {
            nIndex = 0;
        }

        spr_card_frame.spriteName = DEFINE.PROTECT_QULITY_FROOL[nIndex];
        UITool.LoadIconTexture(tex_quality, DEFINE.PROTECT_QULITY_ICON[nIndex], eResType.Public);

        UITool.LoadIconTexture(tex_skill, uiKey, eResType.ItemOrEquip, null, true);

        lab_level.Text = m_nProtectAttrLevel.ToString();
    }

    #region Click Event
    /// <summary>
    /// The price is taken at the current level, before the increment. If CheckGold rejects the
    /// negative amount, the method returns with nothing changed. Otherwise the matching stat's
    /// level is raised by one and the gold is deducted, unless that stat is already at 120.
    /// </summary>
    private void OnClickBuy(CButton button = null)
    {
        int nGold = GetPrice();
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-nGold, m_parentMediator))
        {
            return;
        }

        switch (m_type)
        {
            case eProtectUpType.Hp:
                int currHpLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel;
                if (currHpLevel >= 120)
                {
                    return;
                }

                SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpLevel += 1;

                SingletonObject<AvatarDataManager>.GetInst().AddGold(-nGold);
                break;

            case eProtectUpType.Defence:
                int currDefenceLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel;
                if (currDefenceLevel >= 120)
                {
                    return;
                }

                SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectDefenceLevel += 1;

                SingletonObject<AvatarDataManager>.GetInst().AddGold(-nGold);
                break;
            case eProtectUpType.HpRate:

                int currHpRatekLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel;
                if (currHpRatekLevel >= 120)
                {
                    return;
                }

                SingletonObject<AvatarDataManager>.GetInst().ForverData.ProtectHpRateLevel += 1;

                SingletonObject<AvatarDataManager>.GetInst().AddGold(-nGold); 
                break;
        }



        // Redraws from the new saved level, so the label now shows the next level's price and
        // totals.
        SetProtectUp(m_type);

        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        tex_skill.ReleaceParticle(eObjectDestroyType.Memory);

        // The particle callback raises the effect's render depth so it draws above the icon.
        tex_skill.CreateParticle(10001601, onCallBack);

        SingletonObject<CMusicManager>.GetInst().CreateUISound(1065u);
    }
    #endregion Click Event

    /// <summary>
    /// Puts the particle renderer one depth above the icon, adding the render component if it is
    /// missing. The null checks skip this when the icon or its effect object is absent.
    /// </summary>
    private void onCallBack(params object[] args)
    {
        if (tex_skill != null && tex_skill.EffectObj != null && tex_skill.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq effectRender = tex_skill.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (effectRender == null)
            {
                effectRender = tex_skill.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            
            effectRender.Depth = tex_skill.Depth + 1;
            effectRender.enabled = true;
        }
    }
}
