/*
 * Builds one diamond-priced shop entry inside a dynamic list and carries out its purchase. The
 * constructor adds a component item, caches its widgets, and fills the icon, name, price and
 * description from the static shop record for the given ID. The buy button is wired to OnClickBuy,
 * which looks the same record up again at click time. A purchase first checks the avatar's diamond
 * balance. It then branches on the record's shop type to grant equipment, an item, gold or a
 * skill, and deducts Price[0] diamonds through AddDiamond once that branch's own conditions pass.
 */
using UnityEngine;
using System;

public class DiamondShopComponent
{
    CButton btn_buy;
    CLabel lab_name;
    CLabel lab_price;
    CUITexture tex_background;
    CUITexture tex_icon;
    CLabel lab_describe;
    CSprite spr_skillBg;

    /// <summary>
    /// Static shop record ID. The constructor and OnClickBuy both look the record up by this ID
    /// instead of keeping the record.
    /// </summary>
    private int m_ShopID;
    public DiamondShopComponent(CDynamicComponent parent, int shopID)
    {
        CPanel panle = parent.AddItem("(component)diamondshop", true);
        lab_name = panle.GetElementBase("(Label)rechargegiftbagname", true) as CLabel;
        lab_price = panle.GetElementBase("(Label)needpaid", true) as CLabel;
        tex_background = panle.GetElementBase("(Texture)background2", true) as CUITexture;
        tex_icon = panle.GetElementBase("(Texture)aboxofdiamond", true) as CUITexture;
        btn_buy = panle.GetElementBase("(Button)rechargegiftbag", true) as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);

        lab_describe = panle.GetElementBase("(Label)describe", true) as CLabel;
        spr_skillBg = panle.GetElementBase("(Sprite)skillbg", true) as CSprite;

        m_ShopID = shopID;
        // The background loads before the record lookup, so it shows even when the ID has no
        // record. In that case the name, price, description and icon keep whatever the component
        // prefab had.
        UITool.LoadIconTexture(tex_background, "floor_card_background", eResType.Public);
        ShopContent data = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (data != null)
        {
            // Equip, Gold and Item use the item/equip icon with the skill backing hidden. Skill
            // shows the backing and a round shield icon. Any other type leaves both untouched.
            switch ((eDiamondShopType)data.ShopType)
            {
                case eDiamondShopType.Equip:
                case eDiamondShopType.Gold:
                case eDiamondShopType.Item:
                    spr_skillBg.SetActive(false);
                    UITool.LoadIconTexture(tex_icon, data.Icon, eResType.ItemOrEquip, null, true);
                    break;
                case eDiamondShopType.Skill:
                    spr_skillBg.SetActive(true);
                    UITool.LoadShieldIcon(eResType.Skill, tex_icon, data.Icon, eShieldHeadIconType.Round);
                    break;
            }
            lab_name.Text = Common.GetText(data.Name);
            // Only the first price entry is shown, and it is the same amount OnClickBuy checks and
            // deducts.
            lab_price.Text = data.Price[0].ToString();
            lab_describe.Text = Common.GetText(data.Describe);
        }

    }

    private void OnClickBuy(CButton button = null)
    {
        ShopContent data = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (data == null)
        {
            return;
        }
        // The check gets the negated price, matching the negative amount later passed to
        // AddDiamond. When it fails, nothing is granted or charged.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-data.Price[0]))
        {
            return;
        }
        switch ((eDiamondShopType)data.ShopType)
        {
            case eDiamondShopType.Equip:
                {
                    // The bag check is made once, before any equipment is created.
                    if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
                        return;
                    }
                    // Integer Random.Range excludes the upper bound, so 2 or 3 equipments are
                    // created, each generated at the avatar's level.
                    int count = UnityEngine.Random.Range(2, 4);
                    for (int j = 0; j < count; ++j)
                    {
                        ItemData item = SingletonObject<ItemManager>.GetInst().CreateEquipExtra
                        (
                        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level,
                        1000,
                        0, eDropBattleType.Shop
                        );
                        SingletonObject<ItemManager>.GetInst().AddEquip(item);
                        // Each closure captures its own iteration's item. The award popups are
                        // staggered by half a second each, e.g. at 0, 0.5 and 1.0 seconds for
                        // three items.
                        ItemData data2 = item;
                        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(j * 0.5f, (object[] args) =>
                        {
                            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(data2.ItemID, data2.Quality, 1);
                        }, null);
                    }
                    // Diamonds are charged once, after all the equipments are added.
                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-data.Price[0], true);
                }
                break;
            case eDiamondShopType.Item:
                if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
                    return;
                }
                // GetItem[0].list holds the item ID at index 0 and the count at index 1. Diamonds
                // are charged only when AddItem returns an item, and the award shows that count.
                ItemData item1 = SingletonObject<ItemManager>.GetInst().AddItem(data.GetItem[0].list[0], data.GetItem[0].list[1], string.Empty);
                if (item1 != null)
                {
                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-data.Price[0], true);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(item1.ItemID, item1.Quality, (data.GetItem[0].list[1]));
                }
                break;
            case eDiamondShopType.Gold:
                // Gold charges first and has no bag check, so the purchase always completes once
                // the diamond check has passed.
                SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-data.Price[0], true);
                // The base amount is level times a roll in 2000..3999. Then rand in 0..99 applies
                // a multiplier: 0–2 (3%) multiplies by 5 and 3–10 (8%) by 2. Example: level 10
                // with a roll of 3000 gives 30000, and rand 7 doubles it to 60000.
                int addgold = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level * UnityEngine.Random.Range(2000, 4000);
                int rand = UnityEngine.Random.Range(0, 100);
                if (rand <= 2)
                {
                    addgold *= 5;
                }
                else if (rand <= 10)
                {
                    addgold *= 2;
                }
                SingletonObject<AvatarDataManager>.GetInst().AddGold(addgold, true);
                break;
            case eDiamondShopType.Skill:
                // Skills can't be bought in the battle state; the tip text is shown and nothing is
                // charged.
                if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000007), Color.red);
                    return;
                }
                int skillID = data.GetItem[0].list[0];
                // Diamonds are deducted only when LearnSkill reports success.
                if (SingletonObject<SkillManager>.GetInst().LearnSkill(skillID))
                {
                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-data.Price[0], true);
                }
                break;
        }
    }
}
