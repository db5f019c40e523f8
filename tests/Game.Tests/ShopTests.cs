/*
 * Shops: the gold shop, the secret and sponsor shops, the diamond shop, the first-recharge and
 * cumulative-pay rewards and gift codes, reached from Home as the player does. Diamonds come from
 * recharges that the test confirms (AvatarDataManager.PayCallBack), as the store would.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The gold shop's NPC; WalkToNpc walks there until ShopMediator opens.
    /// </summary>
    private const int GOLD_SHOP_NPC = 3001;

    [Fact]
    public void GoldShopOffersOnlyKnownPiecesOfEveryKindAndSellsOneForItsShownPrice()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(10);
            List<ItemData> offers = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData;
            SortedSet<int> kinds = new SortedSet<int>();
            // 200 refreshes through ItemManager sample the offers. Every offer must be found in
            // the equipment table or the item table, and equipment adds its kind.
            for (int i = 0; i < 200; i++)
            {
                SingletonObject<ItemManager>.GetInst().RefreshShop();
                foreach (ItemData d in offers)
                {
                    EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(d.ItemID);
                    // The offer id is part of the failure message, so a bad id is shown.
                    Assert.True(equip != null || HolderManager.m_ItemHolder.GetStaticInfo(d.ItemID) != null, "offer " + d.ItemID);
                    if (equip != null)
                    {
                        kinds.Add(equip.EquipType);
                    }
                }
            }
            // Exactly the kinds 2, 3, 5 and 6 appear. The SortedSet lists them in ascending order,
            // which xUnit compares element by element with the array.
            Assert.Equal(new[] { 2, 3, 5, 6 }, kinds);

            GameDriver.WalkToNpc(GOLD_SHOP_NPC, () => SingletonObject<ShopMediator>.GetInst().IsOpen);
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            ItemData offer = offers[0];
            // Pos is the offer's grid slot, and the price is read from that slot's label, as the
            // player sees it.
            int slot = offer.Pos;
            int gold = data.Gold;
            int price = int.Parse(GameDriver.GridLabel("panel_ui_shop", "(DynamicComponent)shop", slot, "(Label)price"));
            Assert.True(price > 0);
            int owned = OwnedCount(offer.ItemID);
            GameDriver.TapGridElement("panel_ui_shop", "(DynamicComponent)shop", slot, "(Button)buy");

            Assert.Equal(gold - price, data.Gold);
            Assert.Equal(owned + 1, OwnedCount(offer.ItemID));
            // The bought offer leaves ShopData, and no other offer takes its slot.
            Assert.DoesNotContain(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData, d => d == offer || d.Pos == slot);
        });
    }

    [Fact]
    public void GoldShopRefreshCostsGoldAsksFirstForHighQualityEquipmentAndRerollsOnItsOwn()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            // Starts from one normal-quality necklace in slot 0, so the first refresh has no
            // high-quality offer to ask about.
            ItemData plain = OfferEquipment(eItemQuality.Normal);
            GameDriver.WalkToNpc(GOLD_SHOP_NPC, () => SingletonObject<ShopMediator>.GetInst().IsOpen);
            int gold = data.Gold;

            // Level 1: a refresh costs 50 gold and asks nothing while no offer is of high quality.
            TapRefresh();
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Equal(gold - 50, data.Gold);
            Assert.DoesNotContain(plain, avatar.ShopData);

            // A gold-quality necklace on offer: the refresh asks first, and Cancel keeps everything.
            ItemData necklace = OfferEquipment(eItemQuality.Gold);
            gold = data.Gold;
            TapRefresh();
            // The box opens, and no gold is taken before it is answered.
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(gold, data.Gold);
            // Cancel keeps the same object in slot 0.
            Assert.Same(necklace, avatar.ShopData[0]);

            TapRefresh();
            // OK takes the 50 gold and replaces the offers.
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(gold - 50, data.Gold);
            Assert.DoesNotContain(necklace, avatar.ShopData);

            // After 600 s the offers are rerolled for nothing.
            List<ItemData> before = new List<ItemData>(avatar.ShopData);
            gold = data.Gold;
            // Seven steps of 100 make 700 seconds, past the 600-second reroll, and 2 more
            // GameDriver steps follow.
            for (int i = 0; i < 7; i++)
            {
                EngineHost.Step(100f);
            }
            GameDriver.Step(2);
            // The timed reroll costs nothing, fills 3 offers and keeps none of the earlier ones.
            Assert.Equal(gold, data.Gold);
            Assert.Equal(3, avatar.ShopData.Count);
            Assert.All(avatar.ShopData, d => Assert.DoesNotContain(d, before));
        });
    }

    [Fact]
    public void GoldShopRefusesWithoutGoldOrBagRoomAndOffersRecharge()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            ItemData offer = OfferEquipment(eItemQuality.Normal);
            GameDriver.WalkToNpc(GOLD_SHOP_NPC, () => SingletonObject<ShopMediator>.GetInst().IsOpen);
            // The price is read before the bag is filled, while slot 0 holds the normal necklace.
            int price = int.Parse(GameDriver.GridLabel("panel_ui_shop", "(DynamicComponent)shop", 0, "(Label)price"));

            // A full bag (100 pieces of equipment): no sale, no charge.
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // Equipment is added until the visible list reaches GetMaxBagNum; each CreateEquip of
            // 30050001 adds one entry.
            while (items.GetShowItemList().Count < items.GetMaxBagNum())
            {
                items.AddEquip(items.CreateEquip((byte)eItemQuality.Normal, 30050001, 1));
            }
            int gold = data.Gold;
            GameDriver.TapGridElement("panel_ui_shop", "(DynamicComponent)shop", 0, "(Button)buy");
            Assert.Equal(gold, data.Gold);
            Assert.Contains(offer, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData);
            // Freeing one place leaves gold as the only thing that can block the next try.
            items.RemoveItem(items.GetShowItemList()[0]);

            // Short of gold: the offer stays, and the popup's OK opens the recharge screen in the
            // shop's place; its Back returns to the shop.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(price - 1 - data.Gold);
            GameDriver.TapGridElement("panel_ui_shop", "(DynamicComponent)shop", 0, "(Button)buy");
            // AddGold(price - 1 - Gold) set gold to exactly one below the price: with a price of
            // 300 and 10000 gold it adds -9701, leaving 299. The refused buy takes none of it.
            Assert.Equal(price - 1, data.Gold);
            Assert.Contains(offer, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData);
            // OK on the popup swaps the shop for the recharge screen, and Back from there reopens
            // the shop.
            GameDriver.AnswerMessageBox(true);
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<ShopMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_recharge", "(Button)back");
            Assert.True(SingletonObject<ShopMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void DiamondShopSellsEquipmentGoldItemsAndSkillsForDiamonds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            ForverData data = manager.ForverData;
            // PayCallBack(1003) credits a recharge as a confirmed purchase would; the spending
            // below runs to 950 diamonds.
            manager.PayCallBack(1003);
            int diamond = data.Diamond;
            int gold = data.Gold;
            int potions = OwnedCount(48000007);
            int entries = manager.MyAvatarData.ItemData.Count;
            // The skill may not be learned yet, in which case its level counts as 0 and buying
            // makes it 1.
            SkillData skill = SingletonObject<SkillManager>.GetInst().GetSkill(21001);
            int skillLevel = skill != null ? skill.Level : 0;

            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            GameDriver.Tap("panel_ui_recharge", "(TabButton)shop");
            const string GRID = "(DynamicComponent)diamond";
            const string BUY = "(Button)rechargegiftbag";
            // Grid slot 2 holds the potion bundle; slots 0 to 3 are bought by index below.
            Assert.Equal("10 health potions", GameDriver.GridLabel("panel_ui_recharge", GRID, 2, "(Label)describe"));

            // 1103: ten health potions for 50.
            GameDriver.TapGridElement("panel_ui_recharge", GRID, 2, BUY);
            Assert.Equal(diamond - 50, data.Diamond);
            Assert.Equal(potions + 10, OwnedCount(48000007));

            // 1102: level × 2000..4000 gold (×2 or ×5 when lucky) for 100.
            GameDriver.TapGridElement("panel_ui_recharge", GRID, 1, BUY);
            Assert.Equal(diamond - 150, data.Diamond);
            // At level 1 the gold is 2000 to 4000, times up to 5, so the gain is checked between
            // 2000 and 20000.
            Assert.InRange(data.Gold - gold, 2000, 5 * 4000);

            // 1101: two or three pieces of equipment for 300.
            entries = manager.MyAvatarData.ItemData.Count;
            // entries was counted again just before this buy, because the earlier buys may have
            // changed it.
            GameDriver.TapGridElement("panel_ui_recharge", GRID, 0, BUY);
            Assert.Equal(diamond - 450, data.Diamond);
            Assert.InRange(manager.MyAvatarData.ItemData.Count - entries, 2, 3);

            // 1104: skill 21001 learned or raised a level for 200.
            GameDriver.TapGridElement("panel_ui_recharge", GRID, 3, BUY);
            Assert.Equal(diamond - 650, data.Diamond);
            Assert.Equal(skillLevel + 1, SingletonObject<SkillManager>.GetInst().GetSkill(21001).Level);

            // 350 left: the chest (300) once more, then it is refused with a tip and no popup, as
            // the recharge screen is already open.
            GameDriver.TapGridElement("panel_ui_recharge", GRID, 0, BUY);
            // The second chest needs 300 with 50 left, so diamonds stay at diamond - 950 and no
            // popup opens.
            GameDriver.TapGridElement("panel_ui_recharge", GRID, 0, BUY);
            Assert.Equal(diamond - 950, data.Diamond);
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void CumulativePayRewardIsClaimedOnceThenFateFruitEvery5000()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            ForverData data = manager.ForverData;

            // Nothing paid yet: the page's button leads to the recharge screen, whose Back returns.
            GameDriver.Tap("panel_ui_home", "(Button)extradrop");
            // With nothing paid, the extradrop button opens FirstRechargeMediator, whose pay
            // button leads to recharge.
            Assert.True(SingletonObject<FirstRechargeMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<FirstRechargeMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_recharge", "(Button)back");
            Assert.True(SingletonObject<FirstRechargeMediator>.GetInst().IsOpen);

            // 1000 paid unlocks the reward (FirstRechargeHolder 2): claimed once.
            manager.PayCallBack(1003);
            // The 1000 paid moves TotalPayState to TakeAward. One tap of pay claims 300 diamonds
            // and 10 of 48000007 and moves the state to Over.
            Assert.Equal((byte)eTotalPayGiftState.TakeAward, data.TotalPayState);
            int diamond = data.Diamond;
            int potions = OwnedCount(48000007);
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            Assert.Equal((byte)eTotalPayGiftState.Over, data.TotalPayState);
            Assert.Equal(diamond + 300, data.Diamond);
            Assert.Equal(potions + 10, OwnedCount(48000007));
            // A second tap while the state is Over adds nothing and does not open recharge.
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            Assert.Equal(diamond + 300, data.Diamond);
            Assert.False(SingletonObject<RechargeMediator>.GetInst().IsOpen);

            // Then the button opens the fate fruit page: a fruit (FirstRechargeHolder 3) for every
            // 5000 paid; short of the next 5000 it leads to the recharge screen.
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)back");
            GameDriver.Tap("panel_ui_home", "(Button)extradrop");
            diamond = data.Diamond;
            // Reopened, the page is the fate fruit page; with only 1000 paid its pay button leads
            // to recharge instead of giving a fruit.
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_recharge", "(Button)back");
            Assert.Equal(0, data.FateFruitNum);
            // Four more recharges make five in all, so 5000 paid, enough for one fruit.
            for (int i = 0; i < 4; i++)
            {
                manager.PayCallBack(1003);
            }
            diamond = data.Diamond;
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            Assert.Equal(1, data.FateFruitNum);
            // Claiming the fruit also adds 500 diamonds.
            Assert.Equal(diamond + 500, data.Diamond);
            // A second claim at 5000 paid gives no second fruit and opens recharge.
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            Assert.Equal(1, data.FateFruitNum);
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void SponsorShopSellsForDiamondsAndRefreshesFor100()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            ForverData data = manager.ForverData;
            // Five recharges reach 5000 paid.
            for (int i = 0; i < 5; i++)
            {
                manager.PayCallBack(1003);
            }
            // The sponsor button shows on the fate fruit page (5000 paid), after the cumulative reward.
            GameDriver.Tap("panel_ui_home", "(Button)extradrop");
            // The first pay tap claims the cumulative reward; after the page is closed and
            // reopened, it shows the sponsor button.
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)pay");
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)back");
            GameDriver.Tap("panel_ui_home", "(Button)extradrop");
            GameDriver.Tap("panel_ui_firstrecharge", "(Button)sponsor");
            Assert.True(SingletonObject<SponsorShopMediator>.GetInst().IsOpen);
            Assert.Equal(3, data.SponsorShopData.Count);

            const string GRID = "(DynamicComponent)shop";
            // The offer is found by its Pos of 0 to match the grid slot tapped below.
            SponsorShopData offer = data.SponsorShopData.Find(d => d.ShopItemData.Pos == 0);
            int itemID = offer.ShopItemData.ItemID;
            Assert.True(HolderManager.m_ItemHolder.GetStaticInfo(itemID) != null || HolderManager.m_EquipHolder.GetStaticInfo(itemID) != null);
            int price = int.Parse(GameDriver.GridLabel("panel_ui_sponsorshop", GRID, 0, "(Label)price"));
            int owned = OwnedCount(itemID);
            int diamond = data.Diamond;
            GameDriver.TapGridElement("panel_ui_sponsorshop", GRID, 0, "(Button)buy");
            GameDriver.TapGridElement("panel_ui_sponsorshop", GRID, 0, "(Button)buy"); // the bought slot takes nothing more
            Assert.Equal(diamond - price, data.Diamond);
            // An item comes in the row's number, a piece of equipment (ItemList = [kind, quality]) alone.
            SponsorShopContent row = HolderManager.m_SponsorShopHolder.GetStaticInfo(offer.ShopID);
            // When the row's ItemType is 4, ItemList[1] is the count added, so an ItemList of [x,
            // 5] adds 5; any other row adds one.
            Assert.Equal(owned + (row.ItemType == 4 ? row.ItemList[1] : 1), OwnedCount(itemID));
            Assert.DoesNotContain(offer, data.SponsorShopData);

            List<SponsorShopData> before = new List<SponsorShopData>(data.SponsorShopData);
            diamond = data.Diamond;
            GameDriver.Tap("panel_ui_sponsorshop", "(Button)refresh");
            // A refresh costs 100 and replaces all 3 offers.
            Assert.Equal(diamond - 100, data.Diamond);
            Assert.Equal(3, data.SponsorShopData.Count);
            Assert.All(data.SponsorShopData, d => Assert.DoesNotContain(d, before));

            // Short of the 100: the popup's OK opens the recharge screen in the shop's place.
            manager.AddDiamond(99 - data.Diamond);
            GameDriver.Tap("panel_ui_sponsorshop", "(Button)refresh");
            // Diamonds stay at the 99 set just before, one short of a refresh, and the refused
            // refresh takes none of them.
            Assert.Equal(99, data.Diamond);
            GameDriver.AnswerMessageBox(true);
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<SponsorShopMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_recharge", "(Button)back");
            // Back from recharge reopens the sponsor shop, and the shop's own Back returns to the
            // fate fruit page.
            GameDriver.Tap("panel_ui_sponsorshop", "(Button)back");
            Assert.True(SingletonObject<FirstRechargeMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void SecretShopSellsForDiamondsRefreshesAsOftenAsItsRuneAllowsAndLeavesAfterAnHour()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            ForverData data = manager.ForverData;
            AvatarData avatar = manager.MyAvatarData;
            manager.PayCallBack(1003);
            // Rune 1003 grants two paid refreshes per merchant visit.
            items.AddItem(45000103);
            items.AddItem(45000203);
            items.AddItem(45000303);
            // The three items are added before ActiveFuwen(1003), which must succeed here.
            Assert.True(SingletonObject<FuwenManager>.GetInst().ActiveFuwen(1003));
            // Fate books call the merchant (or send an exploration, half the time each).
            items.AddItem(47000010, 30);
            // Books are used until LeftSecretShopTime turns positive, when the merchant has come.
            // A popup raised by an exploration is answered with OK so that the next book can be
            // used.
            while (avatar.LeftSecretShopTime <= 0)
            {
                Assert.True(items.UseItem(items.FindItem(47000010), 1));
                GameDriver.Step(15);
                if (SingletonObject<PopFrameMediator>.GetInst().IsOpen)
                {
                    GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok", 15);
                }
            }
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            // The merchant arrives with the rune's two refreshes counted.
            Assert.Equal(2, avatar.SecretRefreshNum);
            // The merchant stands at NPC 3002.
            GameDriver.WalkToNpc(3002, () => SingletonObject<SecretShopMediator>.GetInst().IsOpen);
            Assert.Equal(3, avatar.SecretShopData.Count);

            const string GRID = "(DynamicComponent)shop";
            SecretShopData offer = avatar.SecretShopData.Find(d => d.ShopItemData.Pos == 0);
            int itemID = offer.ShopItemData.ItemID;
            SecretShopContent row = HolderManager.m_SecretShopHolder.GetStaticInfo(offer.ShopID);
            int price = int.Parse(GameDriver.GridLabel("panel_ui_secretshop", GRID, 0, "(Label)price"));
            int owned = OwnedCount(itemID);
            int diamond = data.Diamond;
            GameDriver.TapGridElement("panel_ui_secretshop", GRID, 0, "(Button)buy");
            GameDriver.TapGridElement("panel_ui_secretshop", GRID, 0, "(Button)buy"); // the bought slot takes nothing more
            // Buying slot 0 twice takes the price once.
            Assert.Equal(diamond - price, data.Diamond);
            // The same rule as the sponsor shop applies: ItemType 4 adds ItemList[1] of the item,
            // anything else adds one.
            Assert.Equal(owned + (row.ItemType == 4 ? row.ItemList[1] : 1), OwnedCount(itemID));
            Assert.DoesNotContain(offer, avatar.SecretShopData);

            // Two refreshes for 100 diamonds each, then the button is gone.
            for (int i = 0; i < 2; i++)
            {
                List<SecretShopData> before = new List<SecretShopData>(avatar.SecretShopData);
                diamond = data.Diamond;
                GameDriver.Tap("panel_ui_secretshop", "(Button)refresh");
                Assert.Equal(diamond - 100, data.Diamond);
                Assert.Equal(3, avatar.SecretShopData.Count);
                Assert.All(avatar.SecretShopData, d => Assert.DoesNotContain(d, before));
            }
            // With both refreshes used, SecretRefreshNum is 0 and the refresh button is hidden.
            Assert.Equal(0, avatar.SecretRefreshNum);
            Assert.False(GameDriver.Element("panel_ui_secretshop", "(Button)refresh").activeInHierarchy);

            // An hour after he came the merchant leaves: his screen closes back to Home.
            for (int i = 0; i < 37; i++)
            {
                EngineHost.Step(100f);
            }
            GameDriver.Step(2);
            // 37 steps of 100 make 3700 seconds, past an hour of 3600. The merchant's screen
            // closes by itself, Home is open and the timer reads 0.
            Assert.False(SingletonObject<SecretShopMediator>.GetInst().IsOpen);
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.Equal(0, avatar.LeftSecretShopTime);
        });
    }

    [Fact]
    public void GiftCodeGrantsItsRewardsOncePerAccount()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            ForverData data = manager.ForverData;
            int gold = data.Gold;
            int diamond = data.Diamond;
            int exp = manager.MyAvatarData.Exp;
            int potions = OwnedCount(48000007);
            GameDriver.Tap("panel_ui_home", "(Button)pause");
            GameDriver.Tap("panel_ui_pause", "(Button)cdk");

            // No code, then an unknown one: nothing.
            RedeemCode(string.Empty);
            // Neither the empty code nor the unknown code changes gold.
            RedeemCode("NOSUCHCODE");
            Assert.Equal(gold, data.Gold);
            // GiftList stays empty, so neither attempt is recorded.
            Assert.Empty(data.GiftList);

            // GiftHolder 1: gold, diamonds, hero experience and two potions.
            RedeemCode("WELCOME");
            Assert.Equal(gold + 5000, data.Gold);
            Assert.Equal(diamond + 50, data.Diamond);
            Assert.Equal(exp + 100, manager.MyAvatarData.Exp);
            Assert.Equal(potions + 2, OwnedCount(48000007));
            // A successful redeem clears the input field.
            Assert.Equal(string.Empty, GameDriver.Element("panel_ui_pause", "(Input)cdkey").GetComponent<UIInput>().value);
            // The same code a second time adds nothing.
            RedeemCode("WELCOME");
            Assert.Equal(gold + 5000, data.Gold);

            // GiftHolder 2: a purple necklace (the count is the quality).
            RedeemCode("NECKLACE");
            ItemData necklace = manager.MyAvatarData.ItemData.Find(d => d.ItemID == 30020001);
            Assert.Equal((byte)eItemQuality.Purple, necklace.Quality);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            int gold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
            GameDriver.Tap("panel_ui_home", "(Button)pause");
            GameDriver.Tap("panel_ui_pause", "(Button)cdk");
            // After the restart WELCOME is still refused, so the used code is kept in the
            // account's save.
            RedeemCode("WELCOME");
            Assert.Equal(gold, SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
        });
    }

    /// <summary>Types a code into the pause screen's CDK field and taps Exchange.</summary>
    private static void RedeemCode(string code)
    {
        GameDriver.Element("panel_ui_pause", "(Input)cdkey").GetComponent<UIInput>().value = code;
        GameDriver.Tap("panel_ui_pause", "(Button)duihuan");
    }

    /// <summary>Puts a necklace of the quality up as the gold shop's only offer (slot 0), as a refresh would.</summary>
    private static ItemData OfferEquipment(eItemQuality quality)
    {
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        ItemData necklace = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)quality, 30020001, 1);
        // Pos 0 puts the necklace in the first grid slot, and ClearShopItem empties every offer
        // first, so it is the only one.
        necklace.Pos = 0;
        avatar.ClearShopItem();
        avatar.AddShopItem(necklace);
        return necklace;
    }

    private static void TapRefresh()
    {
        GameDriver.Step(20);
        GameDriver.Tap("panel_ui_shop", "(Button)refresh", 15);
    }

    /// <summary>How many of an item or piece of equipment the hero owns.</summary>
    private static int OwnedCount(int itemID)
    {
        int count = 0;
        foreach (ItemData d in SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData)
        {
            if (d.ItemID == itemID)
            {
                // An id whose integer division by 10000000 is 3, such as 30020001, counts one per
                // entry; any other id, such as 48000007 (which gives 4), adds the entry's Num.
                count += itemID / 10000000 == 3 ? 1 : d.Num;
            }
        }
        return count;
    }
}
