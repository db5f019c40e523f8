/*
 * The blacksmith and rune jobs: the strengthen hub reached at its home NPC, reforging one affix,
 * enchanting, dismantling, sockets, gem recipes, activating and clearing runes, and the rune shop.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the game through GameDriver inside Run, or inside Fresh when a save must
/// outlive a restart. Each starts at Home, where the hero holds 10000 gold; the gold sums below are
/// worked from that figure. The private helpers at the end wrap the panel names and element paths
/// that the taps and labels use.
/// </summary>
public class SmithyTests
{
    /// <summary>
    /// Item ids from the game's tables, used as they stand; the tests only compare them, count
    /// them, or look for them in icon names.
    /// </summary>
    private const int HEAD = 30010001;
    private const int HALLOWS = 36010001;
    private const int STONE = 44000001;
    private const int DRILL = 44000031;
    private const int ENCHANT_STONE = 49000012;
    private const int BOOTS = 30050001;
    private const int BOOTS_STONE = 49000013;
    private const int RED_GEM = 46000001;
    private const int GOLD_GEM = 46000004;
    private const int RED_RUNE = 45000101;
    private const int GREEN_RUNE = 45000201;
    private const int BLUE_RUNE = 45000301;
    /// <summary>
    /// Panel roots that GameDriver.Tap, Label and Element take as their first argument to address a
    /// screen.
    /// </summary>
    private const string REMAKE = "panel_ui_xilian";
    private const string SHEET = "panel_ui_playerinfo";
    private const string CODEX = "panel_ui_fuwen";
    private const string RUNE_SHOP = "panel_ui_fuwenshop";
    private const string HOLE = "panel_ui_hole";
    private const string JEWEL = "panel_ui_jewel";
    // The recipe's three purple gems.
    private static readonly int[] RECIPE_GEMS = new int[] { RED_GEM, 46000002, 46000003 };

    [Fact]
    public void StrengthenHubOpensReforgeSocketAndGemScreensAndBackReturns()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenHub();
            // Walking to the blacksmith replaces the home screen with the hub, so Home must be
            // closed here.
            Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen);

            // Tile 0 hides the hub while its screen is open, and that screen's back button brings
            // the hub back; tiles 1 and 2 are only checked to open.
            TapTile(0);
            Assert.True(SingletonObject<EquipRemakeMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<EquipStrengthMediator>.GetInst().IsOpen);
            GameDriver.Tap(REMAKE, "(Button)back");
            Assert.True(SingletonObject<EquipStrengthMediator>.GetInst().IsOpen);

            TapTile(1);
            Assert.True(SingletonObject<HoleMediator>.GetInst().IsOpen);
            GameDriver.Tap(HOLE, "(Button)back");

            TapTile(2);
            Assert.True(SingletonObject<JewelMediator>.GetInst().IsOpen);
            GameDriver.Tap(JEWEL, "(Button)back");

            // The hub's own back button is what returns to Home.
            GameDriver.Tap("panel_ui_equipstrength", "(Button)back");
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void ReforgeSpendsStoneAndGoldAndRerollsTheChosenAffix()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // The head is the only piece of equipment in the bag, so bag slot 0 below selects it.
            ItemData equip = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Purple);
            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 3);
            OpenTile(0);

            GameDriver.TapBagSlot(REMAKE, 0);
            // Purple head: defence plus three affixes; price = level 1 x quality 4 x 4 affixes x 100 x 2.
            Assert.Equal(4, equip.ItemAttrCount);
            Assert.Equal("3200", GameDriver.Label(REMAKE, "(Label)price"));
            // Captured before the reforge, so that ChongzhuStr can be matched against the chosen
            // affix's gameDataStr afterwards.
            ItemAttr chosen = equip.GetItemAttr(1);
            PickAffix(1);
            // Gold of exactly the price is enough.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(3200 - Gold());

            GameDriver.Tap(REMAKE, "(Button)xilian");

            // One tap takes the whole 3200 gold and one of the three stones, counts one reforge,
            // and records the picked affix in ChongzhuStr.
            Assert.Equal(0, Gold());
            Assert.Equal(2, Count(STONE));
            Assert.Equal(1, equip.ChongzhuNum);
            Assert.Equal(chosen.gameDataStr, equip.ChongzhuStr);
            // The price grows with the reforge count, 3200 x (ChongzhuNum + 1) = 6400. With 0 gold
            // left, the label now carries an NGUI colour tag around the figure.
            Assert.Equal("[ff2222]6400[-]", GameDriver.Label(REMAKE, "(Label)price"));
        });
    }

    [Fact]
    public void ReforgeStaysOnTheFirstAffixAndNeedsStoneAndGold()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData equip = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Purple);
            // Two stones allow exactly two reforges; the third attempt below finds none.
            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 2);
            OpenTile(0);
            GameDriver.TapBagSlot(REMAKE, 0);
            PickAffix(0);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            // Read after the reforge, so this is the rerolled affix's string, which ChongzhuStr
            // must equal.
            string first = equip.GetItemAttr(0).gameDataStr;
            Assert.Equal(first, equip.ChongzhuStr);

            // Another affix can no longer be picked: the next reforge rerolls the first again.
            double other = equip.GetItemAttr(2).Value;
            PickAffix(2);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            // The second reforge still goes through and counts, but it lands on affix 0. Affix 2
            // keeps its value, so picking it had no effect.
            Assert.Equal(2, equip.ChongzhuNum);
            Assert.Equal(first, equip.ChongzhuStr);
            Assert.Equal(other, equip.GetItemAttr(2).Value);

            // Out of stones (and of gold: 10000 - 3200 - 6400 left, the next costs 9600).
            Assert.Equal(400, Gold());
            // Gold is made plentiful so that only the missing stone can block this attempt.
            // Nothing is spent, which leaves 400 + 100000.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(100000);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            Assert.Equal(2, equip.ChongzhuNum);
            Assert.Equal(100400, Gold());

            // A stone but short of gold.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-95000);
            // A stone is added so that gold is now the only shortfall.
            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 1);
            ReselectFirstItem();
            PickAffix(0);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            // The refused attempt keeps both the reforge count and the stone.
            Assert.Equal(2, equip.ChongzhuNum);
            Assert.Equal(1, Count(STONE));
        });
    }

    [Fact]
    public void EnchantRaisesEveryAffixOfBootsByFivePercentForTheirStoneAndAMillionGold()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData equip = GameDriver.GiveEquip(BOOTS, (byte)eItemQuality.Purple);
            SingletonObject<ItemManager>.GetInst().AddItem(BOOTS_STONE, 1);
            // The hero starts with 10000, so the 10000 left afterwards shows that an enchant costs
            // exactly 1000000.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(1000000);
            OpenTile(0);
            GameDriver.Tap(REMAKE, "(Toggle)zengfu");
            GameDriver.TapBagSlot(REMAKE, 0);
            // Every affix value is snapshotted, so that each one can be checked for the same 5 %
            // rise.
            double[] before = new double[equip.ItemAttrCount];
            for (int i = 0; i < before.Length; i++)
            {
                before[i] = equip.GetItemAttr(i).Value;
            }

            GameDriver.Tap(REMAKE, "(Button)xilian");

            Assert.Equal(1, equip.FumoNum);
            Assert.Equal(10000, Gold());
            Assert.Equal(0, Count(BOOTS_STONE));
            for (int i = 0; i < before.Length; i++)
            {
                // Compared to three decimal places, because the factor is the float 1.05f widened
                // to double, not exactly 1.05.
                Assert.Equal(before[i] * 1.05f, equip.GetItemAttr(i).Value, 3);
            }

            // An enchanted item can no longer be reforged: its affixes cannot be picked.
            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 1);
            // Once the screen has left the zengfu mode and reselected the item, a reforge attempt
            // spends nothing: ChongzhuNum stays 0 and the stone stays in the bag.
            GameDriver.Tap(REMAKE, "(Toggle)fumo");
            ReselectFirstItem();
            PickAffix(0);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            Assert.Equal(0, equip.ChongzhuNum);
            Assert.Equal(1, Count(STONE));
        });
    }

    [Fact]
    public void EnchantStopsAtTenAndRefusesHallowsOrAMissingStone()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // A gold-quality head is used here, and the hallows is created at level 1 and added
            // after it, so it sits in bag slot 1.
            ItemData equip = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Gold);
            ItemData hallows = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)eItemQuality.Purple, HALLOWS, 1);
            SingletonObject<ItemManager>.GetInst().AddItem(hallows);
            SingletonObject<AvatarDataManager>.GetInst().AddGold(20000000);
            OpenTile(0);
            GameDriver.Tap(REMAKE, "(Toggle)zengfu");

            // No enchant stone yet.
            GameDriver.TapBagSlot(REMAKE, 0);
            // Without an enchant stone the tap changes nothing, even though gold is plentiful.
            GameDriver.Tap(REMAKE, "(Button)xilian");
            Assert.Equal(0, equip.FumoNum);

            // Eleven stones: ten reach the cap, and the eleventh shows that a refused attempt
            // leaves its stone in the bag.
            SingletonObject<ItemManager>.GetInst().AddItem(ENCHANT_STONE, 11);
            ReselectFirstItem();
            for (int i = 0; i < 10; i++)
            {
                GameDriver.Tap(REMAKE, "(Button)xilian");
            }
            Assert.Equal(10, equip.FumoNum);
            // Gold is recorded after ten enchants, so the refused eleventh can be shown to cost
            // nothing.
            int gold = Gold();
            GameDriver.Tap(REMAKE, "(Button)xilian");
            Assert.Equal(10, equip.FumoNum);
            Assert.Equal(gold, Gold());
            Assert.Equal(1, Count(ENCHANT_STONE));
            // The refusal at the cap shows text 3500052 as a tip.
            Assert.Contains(Common.GetText(3500052), Tips());

            // Hallows take no enchant stone and cannot be enchanted.
            GameDriver.Step(10);
            GameDriver.TapBagSlot(REMAKE, 1);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            Assert.Equal(0, hallows.FumoNum);
            Assert.Equal(gold, Gold());
            // The hallows attempt spends no gold, leaves FumoNum at 0, and shows text 3500051.
            Assert.Contains(Common.GetText(3500051), Tips());
        });
    }

    [Fact]
    public void DismantleTurnsEquipmentIntoStones()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData equip = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Blue);
            OpenTile(0);
            GameDriver.TapBagSlot(REMAKE, 0);

            // A roll under the blue row's 7.5 % (raised by luck) adds its bonus drill.
            Random.seed = GameDriver.SeedRolling(10000, 0, 750);
            // Dismantling removes the head from the bag and gives one stone; the seeded roll adds
            // the drill.
            GameDriver.Tap(REMAKE, "(Button)split");

            Assert.DoesNotContain(equip, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData);
            Assert.Equal(1, Count(STONE));
            Assert.Equal(1, Count(DRILL));

            // Only checks that the multisplit button opens the MultiEventMediator screen.
            GameDriver.Tap(REMAKE, "(Button)multisplit");
            Assert.True(SingletonObject<MultiEventMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void DismantleRefusesLockedOrSocketedEquipmentAndAsksAtDarkGold()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData darkGold = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.DarkGold);
            ItemData locked = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Gold);
            // The bag order here is the dark gold head in slot 0, the locked one in slot 1 and the
            // socketed one in slot 2, matching the order of the GiveEquip calls.
            locked.IsLocked = 1;
            ItemData socketed = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Purple);
            socketed.HasHole = 1;
            // This gem id is the same value as RED_GEM, set straight on the item so that it counts
            // as socketed without going through the socket screen.
            socketed.JewelID = 46000001;
            OpenTile(0);
            List<ItemData> bag = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;

            GameDriver.TapBagSlot(REMAKE, 1);
            // The locked piece stays in the bag and text 9000042 is shown as a tip.
            GameDriver.Tap(REMAKE, "(Button)split");
            Assert.Contains(locked, bag);
            Assert.Contains(Common.GetText(9000042), Tips());

            GameDriver.TapBagSlot(REMAKE, 2);
            // The socketed piece stays in the bag and text 1400208 is shown as a tip.
            GameDriver.Tap(REMAKE, "(Button)split");
            Assert.Contains(socketed, bag);
            Assert.Contains(Common.GetText(1400208), Tips());

            GameDriver.TapBagSlot(REMAKE, 0);
            GameDriver.Tap(REMAKE, "(Button)split");
            // Dark gold opens a confirm box first, and answering no keeps the item.
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            GameDriver.AnswerMessageBox(false);
            Assert.Contains(darkGold, bag);
            GameDriver.Tap(REMAKE, "(Button)split");
            GameDriver.Step(15);
            // The seed is set after the split tap and before the confirm, because the roll happens
            // on confirm. A roll in the 9000 to 10000 band of 10000 misses the drill bonus, so
            // only the five stones arrive.
            Random.seed = GameDriver.SeedRolling(10000, 9000, 10000);
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
            Assert.DoesNotContain(darkGold, bag);
            Assert.Equal(5, Count(STONE));
            Assert.Equal(0, Count(DRILL));
        });
    }

    [Fact]
    public void SocketCutInlayAndRemoveAGem()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData equip = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Purple);
            SingletonObject<ItemManager>.GetInst().AddItem(DRILL, 1);
            SingletonObject<ItemManager>.GetInst().AddItem(RED_GEM, 1);
            OpenTile(1);

            // A piece picked in the cutting mode is not kept for inlaying: it has no socket yet.
            GameDriver.TapBagSlot(HOLE, 1);
            // In the inlay mode the equipment picked earlier is not kept. The gem tap plus the
            // hole tap then leave JewelID at 0 and the gem in the bag.
            GameDriver.Tap(HOLE, "(Toggle)inlay");
            GameDriver.Step(10);
            GameDriver.TapBagSlot(HOLE, 0);
            GameDriver.Tap(HOLE, "(Button)hole");
            Assert.Equal(0, equip.JewelID);
            Assert.Equal(1, Count(RED_GEM));
            // Back in the cutting mode; each mode switch waits ten steps before the next tap.
            GameDriver.Tap(HOLE, "(Toggle)hole");
            GameDriver.Step(10);

            // The bag lists the gem (items first), then the equipment. Cutting: level 1 x 2000 gold and a drill.
            GameDriver.TapBagSlot(HOLE, 1);
            Assert.Equal("2000", GameDriver.Label(HOLE, "(Label)price"));
            GameDriver.Tap(HOLE, "(Button)hole");
            Assert.Equal(1, equip.HasHole);
            // 10000 - 2000 = 8000.
            Assert.Equal(8000, Gold());
            Assert.Equal(0, Count(DRILL));

            GameDriver.Tap(HOLE, "(Toggle)inlay");
            GameDriver.Step(10);
            // Inlaying takes the equipment first (slot 1) and then the gem (slot 0). It costs
            // 1000, takes 8000 to 7000, and moves the gem out of the bag into JewelID.
            GameDriver.TapBagSlot(HOLE, 1);
            GameDriver.TapBagSlot(HOLE, 0);
            GameDriver.Tap(HOLE, "(Button)hole");
            Assert.Equal(RED_GEM, equip.JewelID);
            Assert.Equal(7000, Gold());
            Assert.Equal(0, Count(RED_GEM));

            GameDriver.Tap(HOLE, "(Toggle)remove");
            GameDriver.Step(10);
            // Removing also costs 1000, taking 7000 to 6000. The gem returns to the bag while
            // HasHole stays 1.
            GameDriver.TapBagSlot(HOLE, 1);
            GameDriver.Tap(HOLE, "(Button)hole");
            Assert.Equal(0, equip.JewelID);
            Assert.Equal(1, equip.HasHole);
            Assert.Equal(6000, Gold());
            Assert.Equal(1, Count(RED_GEM));
        });
    }

    [Fact]
    public void SocketModesRefuseEquipmentInTheWrongStateAndCuttingNeedsADrill()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // The gold head already has a socket and sits in slot 0; the plain purple head is in
            // slot 1. No drill is given in this test.
            ItemData holed = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Gold);
            holed.HasHole = 1;
            ItemData plain = GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Purple);
            OpenTile(1);

            GameDriver.TapBagSlot(HOLE, 0);
            // In the cutting mode, tapping equipment that already has a socket shows text 3500015.
            Assert.Contains(Common.GetText(3500015), Tips());
            GameDriver.TapBagSlot(HOLE, 1);
            // The plain head can be picked, but with no drill the cut does nothing and costs
            // nothing.
            GameDriver.Tap(HOLE, "(Button)hole");
            Assert.Equal(0, plain.HasHole);
            Assert.Equal(10000, Gold());

            GameDriver.Tap(HOLE, "(Toggle)inlay");
            GameDriver.Step(10);
            GameDriver.TapBagSlot(HOLE, 1);
            // In the inlay mode, equipment without a socket is refused with text 3500020.
            Assert.Contains(Common.GetText(3500020), Tips());

            GameDriver.Tap(HOLE, "(Toggle)remove");
            GameDriver.Step(10);
            GameDriver.TapBagSlot(HOLE, 0);
            // In the remove mode, a socket holding no gem is refused with text 3500016, and the
            // tap after it spends no gold.
            Assert.Contains(Common.GetText(3500016), Tips());
            GameDriver.Tap(HOLE, "(Button)hole");
            Assert.Equal(10000, Gold());
        });
    }

    [Fact]
    public void GemRecipeCombinesItsThreeGemsForGold()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            Give(RECIPE_GEMS);
            SingletonObject<AvatarDataManager>.GetInst().AddGold(200000);
            OpenTile(2);
            // With these three gems owned, the recipe list under peifang shows exactly one row.
            Assert.Equal(1, GameDriver.Element(JEWEL, "(DynamicComponent)peifang").transform.childCount);

            GameDriver.TapBagSlot(JEWEL, 0);
            GameDriver.TapBagSlot(JEWEL, 1);
            // The price stays blank until all three gems of the recipe are picked.
            Assert.Equal(string.Empty, GameDriver.Label(JEWEL, "(Label)price"));
            GameDriver.TapBagSlot(JEWEL, 2);
            // Three purple gems at 50000 each; three gems give 23 % odds.
            Assert.Equal("150000", GameDriver.Label(JEWEL, "(Label)price"));
            Assert.Equal("23%", GameDriver.Label(JEWEL, "(Label)odds"));

            // A roll in the 0 to 23 band of 100 falls inside the 23 % odds, so the synthesis
            // succeeds.
            Random.seed = GameDriver.SeedRolling(100, 0, 23);
            GameDriver.Tap(JEWEL, "(Button)hecheng");

            // 10000 + 200000 - 150000 = 60000. All three gems are consumed and one GOLD_GEM is
            // made.
            Assert.Equal(60000, Gold());
            Assert.Equal(0, Count(RECIPE_GEMS));
            Assert.Equal(1, Count(GOLD_GEM));
        });
    }

    [Fact]
    public void GemSynthesisThatMissesStillTakesTheGemsAndGold()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            Give(RECIPE_GEMS);
            OpenTile(2);
            GameDriver.TapBagSlot(JEWEL, 0);
            GameDriver.TapBagSlot(JEWEL, 1);
            GameDriver.TapBagSlot(JEWEL, 2);

            // 10000 gold does not cover 150000: the out-of-gold popup, nothing spent.
            GameDriver.Tap(JEWEL, "(Button)hecheng");
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            GameDriver.AnswerMessageBox(false);
            // Declining the popup leaves the gems where they were.
            Assert.Equal(1, Count(RED_GEM));

            SingletonObject<AvatarDataManager>.GetInst().AddGold(200000);
            // The hero now has 210000. A roll in the 23 to 100 band misses the 23 % odds.
            Random.seed = GameDriver.SeedRolling(100, 23, 100);
            GameDriver.Tap(JEWEL, "(Button)hecheng");
            // The miss still spends 150000 of 210000 and all three gems, and gives no GOLD_GEM.
            Assert.Equal(60000, Gold());
            Assert.Equal(0, Count(RECIPE_GEMS));
            Assert.Equal(0, Count(GOLD_GEM));
        });
    }

    [Fact]
    public void ActivatingARuneSetUsesItsThreeRunesAndAppliesItsEffect()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GiveRuneSet();
            OpenRuneTab();

            // Slots 0, 1 and 2 take the red, green and blue rune. Each tap fills its slot from the
            // owned runes of that colour.
            TapRuneSlot(0);
            TapRuneSlot(1);
            TapRuneSlot(2);
            // With the set complete, the preview label shows text 5600026 followed by " + 10".
            Assert.Equal(Common.GetTextS(5600026u, " + 10"), GameDriver.Label(SHEET, "(Label)fuwenattr"));
            GameDriver.Tap(SHEET, "(Button)fuwenactive");

            Assert.Contains(1001, Runes());
            // The effect of rune 1001 is seen in the bag capacity, which reads 100 again once the
            // rune is cleared in the codex test.
            Assert.Equal(110, SingletonObject<ItemManager>.GetInst().GetMaxBagNum());
            Assert.Equal(0, Count(RED_RUNE, GREEN_RUNE, BLUE_RUNE));
        });
    }

    [Fact]
    public void RuneSlotsCycleOwnedRunesOfTheirColourAndOnlyAnUnknownFullSetActivates()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Two red runes, RED_RUNE and 45000102, plus a green one, so that slot 0 has something
            // to cycle through.
            Give(RED_RUNE, 45000102, GREEN_RUNE);
            OpenRuneTab();

            TapRuneSlot(0);
            // Repeated taps on slot 0 move from RED_RUNE to 45000102 and then wrap back to
            // RED_RUNE. SlotRune is matched by the id inside the icon's texture name.
            Assert.Contains(RED_RUNE.ToString(), SlotRune(0));
            GameDriver.Step(10);
            TapRuneSlot(0);
            Assert.Contains("45000102", SlotRune(0));
            GameDriver.Step(10);
            TapRuneSlot(0);
            Assert.Contains(RED_RUNE.ToString(), SlotRune(0));

            // No blue rune owned: the blue slot stays empty and nothing can be activated.
            TapRuneSlot(1);
            TapRuneSlot(2);
            Assert.Equal(string.Empty, SlotRune(2));
            GameDriver.Tap(SHEET, "(Button)fuwenactive");
            Assert.Empty(Runes());

            // Runes of two different sets make no rune.
            Give(45000302);
            GameDriver.Step(10);
            TapRuneSlot(2);
            Assert.Contains("45000302", SlotRune(2));
            GameDriver.Tap(SHEET, "(Button)fuwenactive");
            Assert.Empty(Runes());

            // An active rune is not activated twice.
            Give(BLUE_RUNE);
            GameDriver.Step(10);
            TapRuneSlot(2);
            Assert.Contains(BLUE_RUNE.ToString(), SlotRune(2));
            GameDriver.Tap(SHEET, "(Button)fuwenactive");
            Assert.Single(Runes());
            // A second full set is given and activated. FuwenList still holds one entry, and one
            // red rune is left unspent.
            GiveRuneSet();
            ActivateSlots();
            Assert.Single(Runes());
            Assert.Equal(1, Count(RED_RUNE));
        });
    }

    [Fact]
    public void RuneCodexShowsKnownRunesAndClearingOneReturnsItsRunesForDiamonds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GiveRuneSet();
            OpenRuneTab();
            ActivateSlots();
            // 81 diamonds, one short of the clearing price worked out below.
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(81);

            GameDriver.Tap(SHEET, "(Button)fuwenrecord");
            Assert.True(SingletonObject<FuwenMediator>.GetInst().IsOpen);
            Transform rows = GameDriver.Element(CODEX, "(DynamicComponent)fuwencomponent").transform;
            // The codex has one row per entry in FuwenHolder. Row 0 shows "know" for the active
            // rune, and row 1 shows "unknow".
            Assert.Equal(HolderManager.m_FuwenHolder.GetDict().Count, rows.childCount);
            Assert.True(rows.GetChild(0).Find("know").gameObject.activeSelf);
            Assert.False(rows.GetChild(1).Find("know").gameObject.activeSelf);
            Assert.True(rows.GetChild(1).Find("unknow").gameObject.activeSelf);

            // Clearing costs (2^1 + 2^1 + 2^1) / 3 + 80 = 82 diamonds, after a confirm; 81 keep the rune.
            GameDriver.TapGridElement(CODEX, "(DynamicComponent)fuwencomponent", 0, "(Button)clear");
            Assert.Contains("82", GameDriver.Label("panel_ui_messagebox", "(Label)msg_text"));
            GameDriver.AnswerMessageBox(true);
            // Confirming without enough diamonds shows text 5500009 and changes nothing: the rune
            // stays active and its runes stay spent.
            Assert.Contains(Common.GetText(5500009), Tips());
            Assert.Equal(81, Diamonds());
            Assert.Contains(1001, Runes());
            Assert.Equal(0, Count(RED_RUNE));

            // 81 + 19 = 100, enough for the 82.
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(19);
            GameDriver.TapGridElement(CODEX, "(DynamicComponent)fuwencomponent", 0, "(Button)clear");
            GameDriver.AnswerMessageBox(true);

            // 100 - 82 = 18. The rune is cleared, its three runes come back, the bag capacity
            // drops to 100, and row 0 no longer shows "know".
            Assert.Equal(18, Diamonds());
            Assert.Empty(Runes());
            Assert.Equal(3, Count(RED_RUNE, GREEN_RUNE, BLUE_RUNE));
            Assert.Equal(100, SingletonObject<ItemManager>.GetInst().GetMaxBagNum());
            Assert.False(rows.GetChild(0).Find("know").gameObject.activeSelf);
        });
    }

    [Fact]
    public void RuneShopRefreshFillsThreeSlotsForFiftyDiamonds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // 60 diamonds against a 50-diamond refresh; the 10 left after one refresh show that
            // the hero started with none.
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(60);
            OpenRuneShop();

            GameDriver.Tap(RUNE_SHOP, "(Button)refresh");

            Assert.Equal(10, Diamonds());
            List<ItemData> shop = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenShopData;
            Assert.Equal(3, shop.Count);
            for (int i = 0; i < 3; i++)
            {
                // Every shop slot holds an item whose Sort is 5, the same Sort that counts as a
                // rune in the matching test.
                Assert.Equal(5, HolderManager.m_ItemHolder.GetStaticInfo(shop[i].ItemID).Sort);
            }

            // 10 diamonds left: the refresh is refused with the out-of-diamonds popup.
            GameDriver.Step(20);
            GameDriver.Tap(RUNE_SHOP, "(Button)refresh");
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Equal(10, Diamonds());
        });
    }

    [Fact]
    public void RuneShopGrantsTheThreeRunesWhenTheirColoursMatch()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(5000);
            OpenRuneShop();
            AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;

            // Each refresh costs 50; the three runes are given exactly when their colours match.
            int taps = 0;
            int owned = 0;
            while (owned == 0)
            {
                // The loop is capped at 100 refreshes, so that a run of mismatches fails the test
                // instead of hanging it.
                Assert.True(taps < 100);
                GameDriver.Tap(RUNE_SHOP, "(Button)refresh", 20);
                taps++;
                // All three slots match when each one shares the quality of the item in slot 0.
                byte quality = HolderManager.m_ItemHolder.GetStaticInfo(avatar.FuwenShopData[0].ItemID).Quality;
                bool same = avatar.FuwenShopData.TrueForAll(d => HolderManager.m_ItemHolder.GetStaticInfo(d.ItemID).Quality == quality);
                owned = 0;
                // Counts every Sort 5 item in the bag. The loop exits on the first grant, so
                // before that the count is always 0 and after it exactly 3.
                foreach (ItemData data in avatar.ItemData)
                {
                    if (HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID).Sort == 5)
                    {
                        owned += data.Num;
                    }
                }
                Assert.Equal(same ? 3 : 0, owned);
            }
            // One refresh per pass, 50 each: 20 refreshes would leave 5000 - 1000 = 4000.
            Assert.Equal(5000 - 50 * taps, Diamonds());
            System.Console.WriteLine("rune shop matched after " + taps + " refreshes");
        });
    }

    [Fact]
    public void AReforgeAndAnActiveRuneSurviveARestart()
    {
        // A new save folder, then two Fresh runs that share it, so that the second run starts from
        // what the first one saved.
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            GameDriver.GiveEquip(HEAD, (byte)eItemQuality.Purple);
            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 2);
            GiveRuneSet();
            OpenTile(0);
            GameDriver.TapBagSlot(REMAKE, 0);
            // Affix 2 is reforged once for 3200, then both screens are backed out of before the
            // rune tab is opened.
            PickAffix(2);
            GameDriver.Tap(REMAKE, "(Button)xilian");
            GameDriver.Tap(REMAKE, "(Button)back");
            GameDriver.Tap("panel_ui_equipstrength", "(Button)back");
            OpenRuneTab();
            ActivateSlots();
            // Steps five more times before the first run ends, after the activation.
            GameDriver.Step(5);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            // After the restart the head is found by item id; it is the only HEAD in the bag.
            ItemData equip = avatar.ItemData.Find(d => d.ItemID == HEAD);
            Assert.Equal(1, equip.ChongzhuNum);
            Assert.Equal(equip.GetItemAttr(2).gameDataStr, equip.ChongzhuStr);
            Assert.Equal(1, Count(STONE));
            // 10000 - 3200 = 6800 gold, and 2 - 1 = 1 stone remain.
            Assert.Equal(6800, Gold());
            // FuwenList must hold exactly the one rune, so the save neither drops it nor adds to
            // it.
            Assert.Equal(new int[] { 1001 }, avatar.FuwenList);
            Assert.Equal(110, SingletonObject<ItemManager>.GetInst().GetMaxBagNum());
            Assert.Equal(0, Count(RED_RUNE));
        });
    }

    private static void GiveRuneSet()
    {
        // One rune of each colour, enough for one activation through ActivateSlots.
        Give(RED_RUNE, GREEN_RUNE, BLUE_RUNE);
    }

    /// <summary>One of each item.</summary>
    private static void Give(params int[] itemIDs)
    {
        // Each id in the list adds one of that item, so an id listed twice adds two.
        foreach (int itemID in itemIDs)
        {
            SingletonObject<ItemManager>.GetInst().AddItem(itemID, 1);
        }
    }

    /// <summary>How many of these items the bag holds.</summary>
    private static int Count(params int[] itemIDs)
    {
        // Counts are summed across all ids, so Count(a, b, c) == 0 means none of them is left.
        int num = 0;
        foreach (int itemID in itemIDs)
        {
            num += SingletonObject<ItemManager>.GetInst().GetItemNum(itemID);
        }
        return num;
    }

    private static List<int> Runes()
    {
        // The active rune ids, which the codex and activation tests check for containment and
        // emptiness.
        return SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenList;
    }

    /// <summary>The home portrait opens the character sheet; its rune tab holds the three slots.</summary>
    private static void OpenRuneTab()
    {
        GameDriver.Tap("panel_ui_home", "(Button)playerinfo");
        // Waits two steps for the character sheet before its rune tab toggle is tapped.
        GameDriver.Step(2);
        GameDriver.Tap(SHEET, "(Toggle)fuwen");
    }

    private static void OpenRuneShop()
    {
        // Walks to NPC 3006 until the rune shop reports open; 900 is the limit argument that
        // OpenHub passes as well.
        GameDriver.WalkToNpc(3006, () => SingletonObject<FuwenShopMediator>.GetInst().IsOpen, 900);
    }

    /// <summary>Fills the three slots of the rune tab with owned runes and taps Activate.</summary>
    private static void ActivateSlots()
    {
        // Slots are tapped once each, in order 0 to 2, so each one takes the first owned rune of
        // its colour.
        for (int i = 0; i < 3; i++)
        {
            TapRuneSlot(i);
        }
        GameDriver.Tap(SHEET, "(Button)fuwenactive");
    }

    /// <summary>The name of the rune icon an inlay slot shows ("" when empty).</summary>
    private static string SlotRune(int slot)
    {
        // Reads the slot's UITexture. A slot with no texture returns the empty string, and
        // otherwise the texture name, in which the tests look for a rune id.
        Transform item = GameDriver.Element(SHEET, "(DynamicComponent)fuwencomponent").transform.GetChild(slot);
        Texture icon = item.Find("(Texture)fuwen").GetComponent<UITexture>().mainTexture;
        return icon == null ? string.Empty : icon.name;
    }

    private static void ReselectFirstItem()
    {
        // Waits ten steps and then taps bag slot 0 again. The tests do this after changing bag
        // contents or switching modes, before the next action.
        GameDriver.Step(10);
        GameDriver.TapBagSlot(REMAKE, 0);
    }

    /// <summary>The texts of the short tips now on screen.</summary>
    private static string Tips()
    {
        // Joins the text of every UILabel under top/SystemTextTips with a newline after each, so
        // callers can test with Contains regardless of order.
        Transform hud = GameObject.Find("panel_ui_systip").transform.Find("top/SystemTextTips");
        string text = string.Empty;
        foreach (UILabel label in hud.GetComponentsInChildren<UILabel>())
        {
            text += label.text + "\n";
        }
        return text;
    }

    private static int Gold()
    {
        // Gold and diamonds are read from ForverData.
        return SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
    }

    private static int Diamonds()
    {
        return SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
    }

    /// <summary>Walks the hero to the blacksmith, whose screen is the strengthen hub.</summary>
    private static void OpenHub()
    {
        // Walks to NPC 3005 until the strengthen hub reports open.
        GameDriver.WalkToNpc(3005, () => SingletonObject<EquipStrengthMediator>.GetInst().IsOpen, 900);
    }

    private static void OpenTile(int index)
    {
        // Walks to the blacksmith each time, so each test reaches its tile from Home.
        OpenHub();
        TapTile(index);
    }

    private static void PickAffix(int index)
    {
        // Taps the (Toggle)attr of row index in the reforge screen's affix grid.
        GameDriver.TapGridElement(REMAKE, "(DynamicComponent)attr_component", index, "(Toggle)attr");
    }

    private static void TapRuneSlot(int slot)
    {
        GameDriver.TapGridElement(SHEET, "(DynamicComponent)fuwencomponent", slot, "(Button)fuwen");
    }

    private static void TapTile(int index)
    {
        // Taps the background texture of hub tile index: 0 opens reforge, 1 the socket screen and
        // 2 the gem screen.
        GameDriver.TapGridElement("panel_ui_equipstrength", "(DynamicComponent)equipstrength", index, "(Texture)bg");
    }
}
