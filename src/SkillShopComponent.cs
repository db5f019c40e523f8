/*
 * Drives one skill slot in a shop list. It shows the skill's icon, name, level, frame and price,
 * shows the skill tip while the slot is held, and buys the skill on click. GetPrice squares the
 * level, scales it by a factor chosen by the skill's max level and applies two TarotManager
 * adjustments; CheckPrice colors the result against a gold amount. A successful purchase deducts
 * gold and empties the slot through SetSkillInfo(null).
 */
using UnityEngine;

public class SkillShopComponent
{
    CLabel lab_skillName;
    CLabel lab_level;
    CLabel lab_price;
    CButton btn_buy;
    CButton btn_item;
    CUITexture tex_skill;
    CSprite spr_card_frame;

    /// <summary>
    /// Null marks an empty slot: GetPrice returns 0, and the press and buy handlers do nothing.
    /// </summary>
    SkillData m_skillData = null;

    CPanel m_panel;
    Transform skillTrans;
    Transform unSkillTrans;

    BaseMediator m_parentMediator;
    /// <summary>
    /// 构造函数
    /// </summary>
    public SkillShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
    {
        m_parentMediator = parentMediator;
        m_panel = parentComponent.AddItem("component_skill");
        lab_skillName = m_panel.GetElementBase("(Label)name") as CLabel;
        lab_level = m_panel.GetElementBase("(Label)level") as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price") as CLabel;
        tex_skill = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        spr_card_frame = m_panel.GetElementBase("(Sprite)cardframe") as CSprite;
        btn_buy = m_panel.GetElementBase("(Button)buy") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        btn_item = m_panel.GetElementBase("(Button)skillitem") as CButton;
        btn_item.SetDurationPressDelegate(OnSkillPress);
        btn_item.IntervalTime = 10000.0f;
        btn_item.PressTime = 0.2f;

        // Either child may be missing, which is why SetSkillInfo null-checks both before toggling
        // them.
        skillTrans = btn_item.ElementObj.transform.Find("skill");
        unSkillTrans = btn_item.ElementObj.transform.Find("noskill");
    }

    /// <summary>
    /// 刷新技能金币
    /// </summary>
    /// <returns>金币</returns>
    int GetPrice()
    {
        if (m_skillData == null)
        {
            return 0;
        }

        int currLevel = m_skillData.Level;
        SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(m_skillData.SkillUpID);

        if (skillUpContent == null)
        {
            return 0;
        }

        int price = 0;
        // A level at or above SkillMostLevel costs ten times more. For level 3, the price is
        // 100*3*3 = 900 below the max and 9000 at it.
        if (currLevel >= skillUpContent.SkillMostLevel)
        {
            price = 1000 * currLevel * currLevel;
        }
        else
        {
            price = 100 * currLevel * currLevel;
        }

        // The adjustments run in sequence. The second is computed from the already adjusted price
        // with the flag false, and both results are added, so a negative value lowers the price.
        double tarotAttr = SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.SkillLearnPrice, true);
        price += (int)tarotAttr;

        int tarotAttr2 = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.SkillLearnPrice, false);
        price += tarotAttr2;

        // Adjustments that push the price below zero are clamped, so the price returned is never
        // negative.
        if (price < 0)
        {
            price = 0;
        }

        return price;
    }

    public void CheckPrice(int currGold)
    {
        int price = GetPrice();
        // Only a price strictly above the gold amount turns red; equal gold shows the plain
        // number.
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
    /// 设置技能信息
    /// </summary>
    /// <param name="data">技能数据</param>
    public void SetSkillInfo(SkillData data)
    {
        m_skillData = data;

        // A null skill swaps the visible child to the empty-slot one but leaves the labels, frame
        // and button text as they were.
        if (data == null)
        {
            if (skillTrans != null)
            {
                skillTrans.gameObject.SetActive(false);
            }

            if (unSkillTrans != null)
            {
                unSkillTrans.gameObject.SetActive(true);
            }

            return;
        }

        SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
        // A missing SkillUp entry stops the method after data is stored, leaving both children's
        // visibility unchanged.
        if (skillUpContent == null)
        {
            return;
        }

        if (skillTrans != null)
        {
            skillTrans.gameObject.SetActive(true);
        }

        if (unSkillTrans != null)
        {
            unSkillTrans.gameObject.SetActive(false);
        }

        CheckPrice(SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);

        //技能等级
        if (m_skillData.Level > 1)
        {
            // A level above 1 uses text 2000206 and the red sprite; level 1 or lower uses text
            // 2000205 and the blue sprite.
            btn_buy.Text = Common.GetText(2000206);
            btn_buy.MySprite.spriteName = "btn_red";
        }
        else
        {
            btn_buy.Text = Common.GetText(2000205);
            btn_buy.MySprite.spriteName = "btn_blue2";
        }

        // The frame index is the level divided by five, clamped into the frame array. Level 12
        // gives 2; with a three-entry array, level 17 gives 3, clamped to 2.
        int frool = data.Level / 5;
        if (frool >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
        {
            frool = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
        }

        if (frool < 0)
        {
            frool = 0;
        }

        spr_card_frame.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[frool];
        UITool.LoadIconTexture(tex_skill, skillUpContent.SkillIcon, eResType.Skill);

        lab_skillName.Text = Common.GetText(skillUpContent.SkillName);
        lab_level.Text = data.Level.ToString();
    }

    private void OnSkillPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            if (m_skillData != null)
            {
                SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(m_skillData.SkillUpID);
                if (skillUpContent != null)
                {
                    SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillUpContent, m_skillData.Level);
                }
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    private void OnClickBuy(CButton button = null)
    {
        if (m_skillData == null)
        {
            return;
        }

        // A free position is required only at level 1; higher levels proceed even when GetEmptyPos
        // returns -1.
        int pos = SingletonObject<SkillManager>.GetInst().GetEmptyPos();

        if (pos == -1 && m_skillData.Level == 1)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000209), Color.red);

            return;
        }

        int price = GetPrice();
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, m_parentMediator))
        {
            return;
        }

        // Gold is deducted only after LearnSkillFromShop reports success, using the same price as
        // the check, so a failed learn costs nothing.
        bool sucess = SingletonObject<SkillManager>.GetInst().LearnSkillFromShop(m_skillData.Pos);
        if (sucess)
        {
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);

            SetSkillInfo(null);
        }
    }
}
