/*
 * Three gift and talent-path screens are built on shared base mediators, and two small helpers
 * draw list rows and map nodes. Both gift mediators read one fixed shop entry in UpdatePanel and
 * set the price title from a column chosen by the configured language. They then rebuild their
 * content in InitData, and a successful SDKManager payment closes them. GodRoadMediator binds 49
 * node buttons and indexes every link sprite named in the road table during AddEvent. CheckStatus
 * can then repaint nodes and light links from the avatar's unlock map, and it runs again whenever
 * a learn or forget call returns 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Previews one companion from shop entry 4004 at level 1, using a locally built MercenaryData
/// rather than player data. A toggle pair swaps between an attribute page and a skill page, and the
/// model is rendered into tex_model.
/// </summary>
public class MercenaryGiftMediator : BaseGiftMediator
{
    private CDynamicComponent m_attrComponent;
    private CDynamicComponent m_zhudongSkillComponent;
    private CUITexture tex_model;
    private CUITexture tex_tianfu;
    private CSprite spr_hpRate;
    private CSprite spr_attackRate;
    private CSprite spr_defenceRate;
    private CLabel lab_phyle;
    private CLabel lab_name;
    /// <summary>
    /// Taken from the detail grid's parent in AddEvent and handed to every attribute row.
    /// </summary>
    private UIScrollView m_attrScrollView;
    private CCheckbox check_attr;
    private CCheckbox check_skill;
    /// <summary>
    /// Owns the preview model loader. CreateNpc releases any previous loader before making a new
    /// one, so only one preview model exists at a time.
    /// </summary>
    private NpcLoading m_avatarLoading;
    private CButton btn_tianfu;
    private GameObject obj_attr;
    private GameObject obj_skill;
    private int m_mercenaryID;
    /// <summary>
    /// Stays null until InitData finds the shop entry. OnSkillStateChange checks for null because a
    /// toggle callback can fire before this is filled.
    /// </summary>
    private MercenaryData m_mercenaryData;


    public MercenaryGiftMediator()
        : base("panel_ui_mercenarygift", new string[] { "component_mercenary_zhudong", "component_mercenary_beidong", "(Button)detailattr" })
    {
    }

  
    /// <summary>
    /// Looks up every widget once after the base wiring, and later methods assume these fields are
    /// set. Each lookup casts with as, so a field is null when its element is absent or of another
    /// type.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        btn_tianfu = panel.GetElementBase("(Button)tianfu", true) as CButton;
        // OnTianfuPress receives true when a hold begins and false on release, which opens and
        // closes the skill tip.
        btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
        btn_tianfu.IntervalTime = 10000;
        btn_tianfu.PressTime = 0.2f;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_phyle = panel.GetElementBase("(Label)phyle", true) as CLabel;
        tex_model = panel.GetElementBase("(Texture)model", true) as CUITexture;
        tex_tianfu = panel.GetElementBase("(Texture)tianfu", true) as CUITexture;
        m_attrComponent = panel.GetElementBase("(DynamicComponent)detailgrid", true) as CDynamicComponent;
        m_zhudongSkillComponent = panel.GetElementBase("(DynamicComponent)zhudongskill", true) as CDynamicComponent;
        // The detail grid must sit directly under a UIScrollView, because its parent's component
        // is read here.
        m_attrScrollView = m_attrComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
        check_attr = panel.GetElementBase("(Toggle)attr", true) as CCheckbox;
        // Both toggles join eToggleGroup.Mercenary, so checking one unchecks the other. Their
        // handlers only act when state is true.
        check_attr.SetStateChange(OnAttrStateChange, eToggleGroup.Mercenary);
        check_skill = panel.GetElementBase("(Toggle)skill", true) as CCheckbox;
        check_skill.SetStateChange(OnSkillStateChange, eToggleGroup.Mercenary);
        // These two objects are the right-hand pages that the toggle handlers show and hide in
        // opposite states.
        obj_attr = panel.FindChild("center/right/detail");
        obj_skill = panel.FindChild("center/right/skill");
        spr_hpRate = panel.GetElementBase("(Sprite)hprate", true) as CSprite;
        spr_attackRate = panel.GetElementBase("(Sprite)attackrate", true) as CSprite;
        spr_defenceRate = panel.GetElementBase("(Sprite)defencerate", true) as CSprite;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // The activated and deactivated labels of each toggle share one text id, so the caption is
        // the same in both states.
        Common.SetStaticLabel(this.panel, "(Label)activateattr", 3800011);
        Common.SetStaticLabel(this.panel, "(Label)deactivateattr", 3800011);
        Common.SetStaticLabel(this.panel, "(Label)activateskill", 1090009);
        Common.SetStaticLabel(this.panel, "(Label)deactivateskill", 1090009);

        Common.SetStaticLabel(this.panel, "(Label)tianfu", 2000084);
        Common.SetStaticLabel(this.panel, "(Label)skill_zhudong", 1090009);
        Common.SetStaticLabel(this.panel, "(Label)skill_beidong", 2000081);
        Common.SetStaticLabel(this.panel, "(Label)hprate", 3900107);
        Common.SetStaticLabel(this.panel, "(Label)attackrate", 3900108);
        Common.SetStaticLabel(this.panel, "(Label)defencerate", 3900109);
    }

    protected override void OnClickBack(CButton button)
    {
        base.OnClickBack(button);
        // Back returns to the companion shop rather than to the home screen.
        SingletonObject<MercenaryShopMediator>.GetInst().OpenDirect();
    }

    protected override void OnClickPay(CButton button)
    {
        // Uses the same shop id that UpdatePanel and InitData read. The callback closes this panel
        // and opens the home screen.
        SingletonObject<SDKManager>.GetInst().Pay(4004, delegate
        {
            Close();
            SingletonObject<HomeMainMediator>.GetInst().Open();
        });
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        ShopContent shop = HolderManager.m_ShopHolder.GetStaticInfo(4004);
        // The titles are only set when the shop row exists. InitData still runs and checks the row
        // itself.
        if (shop != null)
        {
            lab_title1.Text = Common.GetText(4900028);
            lab_title2.Text = Common.GetText(4900029);
            // Price column 0 is used for SimpleChinese and column 1 for every other language, so
            // Price needs at least two entries.
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                lab_title3.Text = Common.GetTextS(4900022, shop.Price[0]);
            }
            else
            {
                lab_title3.Text = Common.GetTextS(4900022, shop.Price[1]);
            }
        }
        InitData();
    }

    /// <summary>
    /// Resets the toggles, builds the preview data, selects the page content and starts the model
    /// load, in that order.
    /// </summary>
    private void InitData()
    {
        // optionCanBeNone is allowed only long enough to uncheck the skill toggle, then disallowed
        // before rechecking it. This forces a real state change, so the panel reopens on the skill
        // page even if it was left on attributes. If setting IsChecked fires the handler, the
        // handler still sees the previous data, which is why the page is redrawn explicitly
        // further down.
        check_skill.MyCheckBox.optionCanBeNone = true;
        check_skill.IsChecked = false;
        check_skill.MyCheckBox.optionCanBeNone = false;
        check_skill.IsChecked = true;

        ShopContent shop = HolderManager.m_ShopHolder.GetStaticInfo(4004);
        if (shop != null)
        {
            // The companion id is the first value of the shop's first reward entry, so GetItem and
            // its first list must be non-empty.
            m_mercenaryID = shop.GetItem[0].list[0];
            // A detached record with an empty key, level 1, no experience and position 0. It is
            // used only to compute preview stats.
            m_mercenaryData = new MercenaryData(string.Empty);
            m_mercenaryData.MercenaryID = m_mercenaryID;
            m_mercenaryData.Level = 1;
            m_mercenaryData.Exp = 0;
            m_mercenaryData.Pos = 0;
            MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryID);
            if (mercenary != null)
            {
                // Index 0 of each table pair feeds the base stat and index 1 the matching Rate
                // field. The float multiply and int cast drop any fraction, so 152.9 would become
                // 152.
                m_mercenaryData.MaxHp = (int)(mercenary.Hp[0] * 1.0f);
                m_mercenaryData.Attack = (int)(mercenary.Attack[0] * 1.0f);
                m_mercenaryData.Defence = (int)(mercenary.Defence[0] * 1.0f);
                m_mercenaryData.HpRate = (int)(mercenary.Hp[1] * 1.0f);
                m_mercenaryData.AttackRate = (int)(mercenary.Attack[1] * 1.0f);
                m_mercenaryData.DefenceRate = (int)(mercenary.Defence[1] * 1.0f);
                lab_name.Text = Common.GetText(mercenary.Name);
                lab_name.SetColor(Common.GetQualityColor(mercenary.Quality));
                lab_phyle.Text = Common.GetText(3800009) + ":" + Common.GetPhyleString((ePhyleType)mercenary.PhyleType);
                // The sprite is chosen by MercenaryManager from the stored int rate and the raw
                // table value.
                spr_hpRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(m_mercenaryData.HpRate, mercenary.Hp[1]);
                spr_attackRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(m_mercenaryData.AttackRate, mercenary.Attack[1]);
                spr_defenceRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(m_mercenaryData.DefenceRate, mercenary.Defence[1]);
                // Refreshes whichever page is checked after the data exists; with the forced
                // toggle state above, this is normally the skill page.
                if (check_skill.IsChecked)
                {
                    OnSkillStateChange(check_skill, true);
                }
                else if (check_attr.IsChecked)
                {
                    OnAttrStateChange(check_attr, true);
                }
                // The model is only loaded when the companion's table row exists.
                CreateNpc();
            }
        }
    }

    /// <summary>
    /// The old loader is released first, so reopening the panel replaces the model instead of
    /// stacking a second one.
    /// </summary>
    private void CreateNpc()
    {
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release();
            m_avatarLoading = null;
        }
        m_avatarLoading = new NpcLoading(true, false);
        m_avatarLoading.Init();
        // The completion callback is assigned before CreatNpc, so a load that finishes at once
        // still reaches NpcLoadComplete.
        m_avatarLoading.loadComplete = NpcLoadComplete;
        m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
        m_avatarLoading.CreatNpc((uint)m_mercenaryID, 1);
        m_avatarLoading.SetUITexture = tex_model;
        m_avatarLoading.Depth = 35;
    }

    /// <summary>
    /// Runs when the model finishes loading. It returns early if the loader was cleared, the model
    /// object is missing or the table row is gone.
    /// </summary>
    private void NpcLoadComplete()
    {
        if (null == m_avatarLoading || null == m_avatarLoading.avatarObj)
        {
            return;
        }
        MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryID);
        if (mercenary == null)
        {
            return;
        }
        MuoseSpin msin = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        // An existing MuoseSpin is re-enabled rather than added twice. It is given the loader's
        // camera so input turns the model in that view.
        if (msin == null)
        {
            msin = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            msin.enabled = true;
        }
        msin.speed = 10;
        msin.mCamera = m_avatarLoading.GetCamera;
        // The scale comes from the table's Size, while position and rotation are fixed so every
        // companion stands in the same spot in the loader camera's view.
        m_avatarLoading.avatarObj.transform.localScale = Vector3.one * mercenary.Size;
        m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-2.1f, -2.59f, 9);
        m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 150, 0));
    }

    /// <summary>
    /// While the button is held, shows the companion's PhyleSkill at level 1 as a Skill_Nature tip.
    /// Release closes the tip even if none was opened.
    /// </summary>
    private void OnTianfuPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryID);
            if (mercenary == null)
            {
                return;
            }
            SkillUpContent skillup = HolderManager.m_SkillUpHolder.GetStaticInfo(mercenary.PhyleSkill);
            if (skillup != null)
            {
                SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillup, 1, (byte)eTipType.Skill_Nature);
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// Rebuilds the attribute grid from a card computed by MercenaryManager for the preview data.
    /// The order of the AddAttr calls is the row order after RepositionNow.
    /// </summary>
    private void OnAttrStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            obj_attr.SetActive(true);
            obj_skill.SetActive(false);
            // Clearing first keeps rows from piling up each time the toggle is rechecked.
            m_attrComponent.ClearItem();
            stCharacterCard avatarCard = SingletonObject<MercenaryManager>.GetInst().GetCard(m_mercenaryData, 0);
    
            AddAttr(EnumAttr.ATTR_MAXHP, avatarCard);
            AddAttr(EnumAttr.ATTR_ATTACK, avatarCard);
            AddAttr(EnumAttr.ATTR_DEFENSE, avatarCard);
            AddAttr(EnumAttr.ATTR_CRITRATE, avatarCard);
            AddAttr(EnumAttr.ATTR_CRITHURT, avatarCard);
            AddAttr(EnumAttr.ATTR_DODGERATE, avatarCard);
           
            // Passing GetAttr's value to the double overload produces the same row as the card
            // overload, which reads the same attribute.
            AddAttr(EnumAttr.ATTR_SPEED, avatarCard.GetAttr(EnumAttr.ATTR_SPEED));
            AddAttr(EnumAttr.ATTR_ATTACKSPEED, avatarCard);

            double hprecover = avatarCard.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE);
            AddAttr(EnumAttr.ATTR_HPRECOVER_VALUE, hprecover);
            AddAttr(EnumAttr.ATTR_HURTREDUCE, avatarCard);
            AddAttr(EnumAttr.ATTR_HURTADD, avatarCard.GetAttr(EnumAttr.ATTR_HURTADD));
            AddAttr(EnumAttr.ATTR_DAMAGERETURN, avatarCard);
            AddAttr(EnumAttr.ATTR_SUCKBLOOD, avatarCard);
            AddAttr(EnumAttr.ATTR_GETEXP, avatarCard);
            // Laid out once, after all rows exist.
            m_attrComponent.RepositionNow(true);
        }
    }

    /// <summary>
    /// Shows the PhyleSkill icon and one row per active skill. The pages are swapped only after
    /// both guards pass, so missing data leaves the current page visible.
    /// </summary>
    private void OnSkillStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            if (m_mercenaryData == null)
            {
                return;
            }
            MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
            if (mercenary == null)
            {
                return;
            }
            obj_attr.SetActive(false);
            obj_skill.SetActive(true);
            SkillUpContent skillup = HolderManager.m_SkillUpHolder.GetStaticInfo(mercenary.PhyleSkill);
            if (skillup != null)
            {
                // The icon is drawn only when the skill-up row exists. Otherwise tex_tianfu keeps
                // whatever it showed before.
                UITool.LoadShieldIcon(eResType.Skill, tex_tianfu, skillup.SkillIcon, eShieldHeadIconType.Round, null, false);
            }
            //初始化主动技能
            List<int> activeSkillList = mercenary.ActiveSkillList;
            // The grid is cleared before refilling. Skill ids missing from the skill table are
            // skipped, so there can be fewer rows than ids in ActiveSkillList.
            m_zhudongSkillComponent.ClearItem();
            for (int i = 0, cnt = activeSkillList.Count; i < cnt; i++)
            {
                SkillContent skill = HolderManager.m_SkillHolder.GetStaticInfo(activeSkillList[i]);
                if (skill == null)
                {
                    continue;
                }
                // The item object is not kept here; the row belongs to the component, and
                // ClearItem removes it.
                MercenaryZhudongSkill item = new MercenaryZhudongSkill(m_zhudongSkillComponent);
                item.SetSkill(skill);
            }
            m_zhudongSkillComponent.RepositionNow(true);
        }
    }

    /// <summary>
    /// Both overloads add one DetailComponent into the detail grid, scaled to 0.9 and tied to the
    /// scroll view. The card overload reads the value with GetAttr.
    /// </summary>
    private void AddAttr(EnumAttr attrType, stCharacterCard avatarCard)
    {
        DetailComponent a = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, avatarCard.GetAttr(attrType), 0);
        a.SetScale(0.9f);
    }

    private void AddAttr(EnumAttr attrType, double value)
    {
        DetailComponent a = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, value, 0);
        a.SetScale(0.9f);
    }

    /// <summary>
    /// Empties both grids and releases the preview model after the base close. The null checks
    /// cover a close that happens before AddEvent ran.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        if (m_zhudongSkillComponent != null)
        {
            m_zhudongSkillComponent.ClearItem();
        }
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release();
        }
    }
}

/// <summary>
/// One row in a gift list: an item icon built as a BattleResultComponent, plus the item's
/// description text.
/// </summary>
public class CGiftItem
{
    private CLabel lab_drscribe;
    private CDynamicComponent m_component;

    public CGiftItem(CDynamicComponent parent)
    {
        CPanel panel = parent.AddItem("component_giftitem");
        lab_drscribe = panel.GetElementBase("(Label)describe", true) as CLabel;
        m_component = panel.GetElementBase("(DynamicComponent)battleresultitem", true) as CDynamicComponent;
    }

    /// <summary>
    /// Clears the inner component first, so calling this twice shows only the last item. If the
    /// item table lacks the id, the description label keeps its previous text.
    /// </summary>
    public void SetGiftItem(int itemID, int num)
    {
        m_component.ClearItem();
        BattleResultComponent result = new BattleResultComponent(m_component);
        ItemData item = new ItemData(string.Empty);
        item.ItemID = itemID;
        item.Num = num;
        result.InitBattleResult(item, null);
        m_component.RepositionNow(true);
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if(content!=null)
        {
            lab_drscribe.Text = Common.GetText(content.DescribeID);
        }
    }

    public void Release()
    {
        m_component.ClearItem();
    }
}

/// <summary>
/// Lists the contents of shop entry 4005, split between a hero list and an item list. The hero
/// components are kept so Release can free their avatars.
/// </summary>
public class SpecialHeroGiftMediator : BaseGiftMediator
{

    private CDynamicComponent m_heroComponent;
    private CDynamicComponent m_itemComponent;

    /// <summary>
    /// Invoked after a successful payment and before the panel closes; a null value is skipped.
    /// </summary>
    public Action BuyCallback;

    private List<HeroGiftComponent> m_heroList = new List<HeroGiftComponent>();


    public SpecialHeroGiftMediator()
        : base("panel_ui_specialherogift", new string[] { "component_herogift", "component_giftitem", "component_battleresultitem" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_heroComponent = panel.GetElementBase("(DynamicComponent)mercenary", true) as CDynamicComponent;
        m_itemComponent = panel.GetElementBase("(DynamicComponent)item", true) as CDynamicComponent;
    }

    protected override void OnClickPay(CButton button)
    {
        SingletonObject<SDKManager>.GetInst().Pay(4005, delegate 
        {
            if(BuyCallback!=null)
            {
                BuyCallback();
            }
            Close();
        });
    }

    /// <summary>
    /// Same title flow as the companion gift screen: language selects Price column 0 or 1, and
    /// InitData runs whether or not the row exists.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        ShopContent shop = HolderManager.m_ShopHolder.GetStaticInfo(4005);
        if(shop!=null)
        {
            lab_title1.Text = Common.GetText(4900030);
            lab_title2.Text = Common.GetText(4900031);
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                lab_title3.Text = Common.GetTextS(4900032, shop.Price[0]);
            }
            else
            {
                lab_title3.Text = Common.GetTextS(4900032, shop.Price[1]);
            }
        }
        InitData();
    }

    /// <summary>
    /// Clears both lists and the kept heroes, then walks every reward entry and uses only the first
    /// value of each.
    /// </summary>
    private void InitData()
    {
        m_heroList.Clear();
        m_heroComponent.ClearItem();
        m_itemComponent.ClearItem();
        ShopContent shop = HolderManager.m_ShopHolder.GetStaticInfo(4005);
        if(shop!=null)
        {
            for (int i = 0; i < shop.GetItem.Count; i++)
            {
                // Integer division keeps the digits above the lowest seven. An id of 23001234
                // gives 2, which is then compared with (int)eGoodsType.Item. Matching ids
                // become CGiftItem rows with count 1 in the item list, and every other id gets a
                // HeroGiftComponent in the hero list.
                if (shop.GetItem[i].list[0] / 10000000 == (int)eGoodsType.Item)
                {
                    CGiftItem giftItem = new CGiftItem(m_itemComponent);
                    giftItem.SetGiftItem(shop.GetItem[i].list[0], 1);
                }
                else
                {
                    // The reward index i is passed along, so each hero component knows its slot in
                    // the shop entry.
                    HeroGiftComponent item = new HeroGiftComponent(m_heroComponent, i);
                    item.CreateAvatar(shop.GetItem[i].list[0]);
                    m_heroList.Add(item);
                }
            }
            m_heroComponent.RepositionNow(true);
            m_itemComponent.RepositionNow(true);
        }
    }

    /// <summary>
    /// Each kept hero is released before the component items are cleared, so their avatars are
    /// freed while the objects still exist.
    /// </summary>
    protected override void Release()
    {
        base.Release();
        for (int i = 0; i < m_heroList.Count; i++)
        {
            m_heroList[i].Release();
        }
        m_heroList.Clear();
        m_heroComponent.ClearItem();
        m_itemComponent.ClearItem();
    }
}

/// <summary>
/// Wraps one talent-map node button. A hold shows the node's tip, a sprite named by the id plus
/// "_a" shows its state, and a drag controller on the button lets a drag that starts on a node
/// still pan the map.
/// </summary>
public class GodRoadComponent
{
    private CButton m_button;
    private CSprite spr_active;
    private float m_effectScale;
    private int m_nID;

    public GodRoadComponent(CPanel panel, CButton button, int id, GameObject drag, Rect rect)
    {
        m_button = button;
        m_button.SetDurationPressDelegate(OnPress);
        m_button.IntervalTime = 10000;
        m_button.PressTime = 0.2f;

        m_nID = id;
        // The sprite name is built from the id, so node 1005 looks up "(Sprite)1005_a".
        spr_active = panel.GetElementBase("(Sprite)" + id.ToString() + "_a", true) as CSprite;

        // Uses the same drag target and bounds as the map's own controller, so both pan the same
        // transform within the same limits.
        EasyDragCamera controller = m_button.ElementObj.AddComponent<EasyDragCamera>();
        controller.dragTrans = drag.transform;
        controller.rect = rect;
    }

    public int GetID()
    {
        return m_nID;
    }

    private void OnPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<GodRoadTipMediator>.GetInst().SetRoadInfo(m_nID);
        }
        else
        {
            SingletonObject<GodRoadTipMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// Sort 1 swaps between two floor sprites, and Sorts 2 and 3 gray the button when inactive. Any
    /// other Sort only releases the particle. A node with no table row is left unchanged.
    /// </summary>
    public void SetActive(bool active)
    {
        GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(m_nID);
        if (content == null)
        {
            return;
        }
        if (content.Sort == 1)
        {
            if (active)
            {
                spr_active.spriteName = "btn_craftsman_floor1";
            }
            else
            {
                spr_active.spriteName = "btn_craftsman_floor2";
            }
        }
        else if (content.Sort == 2 || content.Sort == 3)
        {
            m_button.SetGrayscale(!active);
        }
        // Runs for every node with a table row, clearing any particle left on the state sprite.
        spr_active.ReleaceParticle();
    }
}

/// <summary>
/// Pairs a link sprite with the effect id drawn on it. effectID stays 0 when the sprite name
/// contains neither marker.
/// </summary>
public class CGodRoadSuolian
{
    public CSprite sprite;
    public int effectID;
}

/// <summary>
/// Shows the talent map: the player unlocks nodes by spending a material item or forgets them for a
/// cost. Links between active nodes are lit with particles, and a blur covers the screen behind.
/// </summary>
public class GodRoadMediator : ResourceMediator
{
    private CButton btn_close;
    private CLabel lab_num;
    private GameObject m_drag;
    private CUITexture tex_material;
    private CLabel lab_material;
    /// <summary>
    /// Animates the material count; CheckStatus drives it with StartScroll.
    /// </summary>
    private UIScrollNumber materialUiScroll;


    private List<GodRoadComponent> m_roadList = new List<GodRoadComponent>();
    /// <summary>
    /// Keyed by the element name from the road table. Dictionary.Add throws ArgumentException if
    /// two table entries list the same name.
    /// </summary>
    private Dictionary<string, CGodRoadSuolian> m_suolianDict = new Dictionary<string, CGodRoadSuolian>();

    public GodRoadMediator()
        : base("panel_ui_godroad", false, true, null)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_close = panel.GetElementBase("(Button)back", true) as CButton;
        btn_close.SetClickDelegate(OnClickClose, 0, false, true);
        lab_num = panel.GetElementBase("(Label)materialnum", true) as CLabel;
        tex_material = panel.GetElementBase("(Texture)material", true) as CUITexture;
        lab_material = panel.GetElementBase("(Label)materialnum", true) as CLabel;
        // The label starts at "0" so the first StartScroll animates up from zero.
        lab_material.Text = "0";
        materialUiScroll = lab_material.ElementObj.AddComponent<UIScrollNumber>();

        m_drag = panel.FindChild("center/drag");
        // Unity's Rect takes x, y, width and height, so this spans x from -300 to 300 and y from
        // -1200 to 0. The same bounds go to every node's controller.
        Rect rect = new Rect(-300, -1200, 600, 1200);
        EasyDragCamera controller = m_drag.AddComponent<EasyDragCamera>();
        controller.dragTrans = m_drag.transform;
        controller.rect = rect;

        // A flat 5000 by 5000 collider centred on the map catches presses anywhere on it, so
        // dragging works between nodes as well as on them.
        BoxCollider collider = m_drag.GetComponent<BoxCollider>();
        if (null == collider)
        {
            collider = m_drag.AddComponent<BoxCollider>();
        }
        collider.center = Vector3.zero;
        collider.size = new Vector3(5000, 5000, 0);

        //初始化UI
        for (int i = 0; i < 49; i++)
        {
            // Buttons are named 1001 to 1049; for i = 48 the name is "(Button)1049". Index stores
            // the id string that OnRoadClick parses back, and every one of these buttons must
            // exist or the call on the null cast fails.
            CButton button= panel.GetElementBase("(Button)"+(1001 + i).ToString(), true) as CButton;
            button.SetClickDelegate(OnRoadClick, 0, false, true);
            button.Index = (1001 + i).ToString();
            GodRoadComponent item = new GodRoadComponent(panel, button, 1001 + i,m_drag,rect);
            m_roadList.Add(item);
        }

        // Suolians runs parallel to Conditions: entry j, n names the link sprite between this node
        // and condition node j, n. CheckStatus relies on the two having the same shape.
        Dictionary<int, GodRoadContent> dict = HolderManager.m_GodRoadHolder.GetDict();
        foreach (var item in dict)
        {
            int suolianListCount = item.Value.Suolians.Count;
            for (int i = 0, count = suolianListCount; i < count; i++)
            {
                int suolianCount = item.Value.Suolians[i].list.Count;
                for (int j = 0, sCount = suolianCount; j < sCount; j++)
                {
                    string suolian = item.Value.Suolians[i].list[j];
                    // "0" marks a condition with no link sprite.
                    if (suolian.Equals("0"))
                    {
                        continue;
                    }
                    CGodRoadSuolian suolianItem = new CGodRoadSuolian();
                    suolianItem.sprite = panel.GetElementBase(suolian, true) as CSprite;
                    // The effect is picked by substring of the element name.
                    if (suolian.Contains("suolian2"))
                    {
                        suolianItem.effectID = 10003801;
                    }
                    else if (suolian.Contains("suolian3"))
                    {
                        suolianItem.effectID = 10003802;
                    }
                    m_suolianDict.Add(suolian, suolianItem);
                }
            }
        }
    }

    /// <summary>
    /// Closing the map always returns to the home screen.
    /// </summary>
    private void OnClickClose(CButton button)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// Asks for confirmation showing the node name, cost and material name; cancelling does
    /// nothing. On OK, LearnNewRoad returns -2, -3 or -4, each shown as a red tip, or 0, which
    /// redraws the map. Any other result is silent.
    /// </summary>
    private void LearnRoad(int roadID, string name, string itemName, int costNum)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(4200005, name, costNum, itemName), delegate(PopFrameMediator.ClickType clickType2)
        {
            if (clickType2 == PopFrameMediator.ClickType.clickOk)
            {
                int nRt = SingletonObject<GodRoadManager>.GetInst().LearnNewRoad(roadID);
                if (nRt == -2)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200007, itemName, costNum), Color.red);
                }
                else if (nRt == -3)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(4200008), Color.red);
                }
                else if (nRt == -4)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(4200013), Color.red);
                }
                else if (nRt == 0)
                {
                    CheckStatus();
                }
            }
        }, true);
    }

    /// <summary>
    /// Clicking an inactive node tries to learn it, and clicking an active node offers to forget
    /// it. Both paths need the node's table row and the material item's row, or the click is
    /// ignored.
    /// </summary>
    private void OnRoadClick(CButton button)
    {
        int roadID =MyConvert_Convert.ToInt32( button.Index);

        //如果没点亮，则学习之
        GodRoadContent roadContent = HolderManager.m_GodRoadHolder.GetStaticInfo(roadID);
        if(roadContent==null)
        {
            return;
        }
        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(49000007);
        if (itemContent == null)
        {
            return;
        }
        string itemName = Common.GetText(itemContent.Name);

        string name = Common.GetText(roadContent.Name);
        bool active = SingletonObject<GodRoadManager>.GetInst().IsRoadActive(roadID);

        if (!active)
        {
            //如果不满足其激活条件
            if (!SingletonObject<GodRoadManager>.GetInst().IsRoadConditionCan(roadID))
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200012, name), Color.red);
                return;
            }
            int costNum = roadContent.CostItemNUm;
            LearnRoad(roadID, name, itemName, costNum);
        }
        else//否则遗忘
        {
            // Node 1001, the first button, is never offered for forgetting.
            if (roadID == 1001)
            {
                return;
            }
            // The cost comes from GodRoadManager, and Green nodes use a different prompt text.
            int cost = SingletonObject<GodRoadManager>.GetInst().ForgetCost(roadContent);
            string text=string.Empty;
            if(roadContent.Sort==(int)eGodRoadType.Green)
            {
                text = Common.GetTextS(4200009, name, cost, itemName);
            }
            else
            {
                text = Common.GetTextS(4200006, name, cost, itemName);
            }


            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, text, delegate(PopFrameMediator.ClickType clickType)
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    // -2 shows a tip, -3 passes the negated cost to CheckDiamond, and 0 redraws
                    // the map. A successful forget of a Green node also calls ReloadRelice(0).
                    int nRt = SingletonObject<GodRoadManager>.GetInst().ForgetRoad(roadID);
                    if (nRt == -2)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200010,name), Color.red);
                    }
                    if (nRt == -3)
                    {
                        SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-cost, this);
                    }
                    else if (nRt == 0)
                    {
                        CheckStatus();
                        if(roadContent.Sort==(int)eGodRoadType.Green)
                        {
                            SingletonObject<CPlayer>.GetInst().ReloadRelice(0);
                        }
                    }
                }
            }, true);
        }
    }

    /// <summary>
    /// Redraws the node states, starts the blur, and returns the map to the origin at scale 1, so
    /// each opening starts unpanned and unzoomed.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        CheckStatus();
        OpenEffect();
        if (null != m_drag)
        {
            m_drag.transform.localPosition = Vector3.zero;
            m_drag.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Releases every link particle first, so links whose nodes are no longer both active go dark.
    /// It then repaints the 49 nodes from the avatar's unlock map, lights links between active
    /// pairs, and refreshes the material icon and count.
    /// </summary>
    public void CheckStatus()
    {
        foreach (var item in m_suolianDict)
        {
            item.Value.sprite.ReleaceParticle();
        }

        List<int> actives = new List<int>();
        Dictionary<int, bool> dict = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
        foreach (var item in m_roadList)
        {
            int itemID = item.GetID();
            // Ids absent from the returned dictionary are added to it as false and drawn inactive.
            if (dict.ContainsKey(itemID))
            {
                item.SetActive(dict[itemID]);
                if (dict[itemID])
                {
                    actives.Add(itemID);
                }
            }
            else
            {
                dict.Add(itemID, false);
                item.SetActive(false);
            }
        }

        CSprite temp = null;
        // For each active node, a condition node that is also active lights the link at the same
        // j, n. With Conditions[0] = [1002, 1003] and only 1002 active, only Suolians[0][0] is
        // lit. Links whose names were skipped as "0" are never in the dictionary, so they are
        // passed over.
        for (int k = 0, count = actives.Count; k < count; k++)
        {
            GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(actives[k]);
            if (content != null)
            {
                for (int j = 0, jcount = content.Conditions.Count; j < jcount; j++)
                {
                    for (int n = 0, ncount = content.Conditions[j].list.Count; n < ncount; n++)
                    {
                        if (actives.Contains(content.Conditions[j].list[n]))
                        {
                            if (m_suolianDict.ContainsKey(content.Suolians[j].list[n]))
                            {
                                temp = m_suolianDict[content.Suolians[j].list[n]].sprite;
                                // The sprite is passed as the callback argument, so
                                // LoadEffectCompleted knows which link's effect finished.
                                temp.CreateParticle((uint)m_suolianDict[content.Suolians[j].list[n]].effectID, LoadEffectCompleted, temp);
                            }
                        }
                    }
                }
            }
        }

        //更新材料数量
        ItemContent materialContent = HolderManager.m_ItemHolder.GetStaticInfo(49000007);
        if (materialContent != null)
        {
            // The count animates to the player's current number of the material item.
            UITool.LoadIconTexture(tex_material, materialContent.m_icon, eResType.ItemOrEquip);
            if (null != materialUiScroll)
            {
                materialUiScroll.StartScroll(SingletonObject<ItemManager>.GetInst().GetItemNum(49000007));
            }
        }
    }

    /// <summary>
    /// Runs when a link effect loads. It makes sure the effect has a UIParticleRenderQuquq at the
    /// sprite's depth plus one, so the particles draw above the link, and resets any LineMesh on
    /// the effect object.
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
        CSprite sprite = args[0] as CSprite;
        if (null != sprite && null != sprite.EffectObj && null != sprite.EffectObj.EffectObj)
        {
            UIParticleRenderQuquq quade = sprite.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (null == quade)
            {
                quade = sprite.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            quade.Depth = sprite.Depth + 1;
            quade.enabled = true;
            LineMesh mesh = sprite.EffectObj.EffectObj.GetComponent<LineMesh>();
            if (null != mesh)
            {
                mesh.Reset();
            }
        }
    }

    public override void OpenEffect()
    {
        //模糊,这里用1号相机
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != cam)
        {
            // The blur is only created when that camera exists; Close turns it off.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3f, 0.25f, false, 0f, null, null), 8);
        }
    }

    /// <summary>
    /// The FastBlur is closed after the base close, so it does not stay over the next screen.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
}
