/*
 * The hero's progress screens: relics, tarot cards, fusion, the talent road, the monster
 * collection, the protect stats and the lottery wheel, reached from the home screen's buttons and
 * the home NPCs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game through GameDriver, reaches the home screen and works a progress
/// screen. It taps named elements or sends OnClick, OnPress and OnDrag messages, steps frames, then
/// checks the saved hero data (gold, diamonds, levels, items) and the labels the screen shows. The
/// helpers at the bottom open screens and pick rows by child index, so the tests rely on the order
/// in which each screen builds its children.
/// </summary>
public class ProgressTests
{
    private const string TRANSFORM = "panel_ui_transform";
    private const string RELICS = "panel_ui_relics";
    /// <summary>
    /// Item IDs put into the bag with ItemManager.AddItem; the tests compare how many of each
    /// remain after a screen spends them.
    /// </summary>
    private const int ROAD_STONE = 49000007;
    private const int RED_GEM = 46000001;
    private const int GREEN_GEM = 46000002;
    private const int YELLOW_GEM = 46000003;
    private const int MONSTER_CARD = 43100001;
    private const int BOSS_CARD = 43100002;

    [Fact]
    public void ProtectStatIsBoughtForGoldAndRaisesTheHerosStat()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // Read before any purchase so the last check can compare the raised stat with this
            // starting value rather than with a fixed number.
            double maxHp = avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP);

            GameDriver.Tap("panel_ui_home", "(Button)crystals");
            // Two buys of card 0, the HP stat, are sent before any frame is stepped, so each click
            // must take effect on its own.
            ProtectCard(0).Find("(Button)buy").gameObject.SendMessage("OnClick");
            ProtectCard(0).Find("(Button)buy").gameObject.SendMessage("OnClick");
            GameDriver.Step(2);

            // The start gold is 10000 and level n costs 25 × n²: level 1 takes 25 and level 2
            // takes 100, leaving 9875.
            Assert.Equal(10000 - 25 - 100, avatar.ForverData.Gold);
            Assert.Equal(2, avatar.ForverData.ProtectHpLevel);
            Assert.Equal(0, avatar.ForverData.ProtectDefenceLevel);
            Assert.Equal("2", Label(ProtectCard(0), "(Label)level"));
            // The price shown is the next level's, 25 × 3² = 225, so the label follows the level
            // just reached.
            Assert.Equal("225", Label(ProtectCard(0), "(Label)price"));
            // Each HP level adds 100 to max HP, so two levels give +200 on the current character
            // card.
            Assert.Equal(maxHp + 200, avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP));
        });
    }

    [Fact]
    public void ProtectStatIsRefusedWithoutTheGoldAndStopsAtLevel120()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            GameDriver.Tap("panel_ui_home", "(Button)crystals");
            GameObject buy = ProtectCard(1).Find("(Button)buy").gameObject;
            // Twenty clicks on card 1, the defence stat, are more than the gold can pay for, so
            // the later clicks must be refused.
            for (int i = 0; i < 20; i++)
            {
                buy.SendMessage("OnClick");
            }
            GameDriver.Step(2);
            // levels 1 to 10 cost 25 × (1² + … + 10²) = 9625 of the 10000 gold; the 11th costs 3025
            Assert.Equal(10, avatar.ForverData.ProtectDefenceLevel);
            Assert.Equal(375, avatar.ForverData.Gold);
            // A refused buy opens the message box, which is cancelled before the next part so that
            // later clicks do not land on it.
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            // An unaffordable price is shown wrapped in a colour tag rather than as a plain
            // number.
            Assert.Equal("[ff2222]3025[-]", Label(ProtectCard(1), "(Label)price"));
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_cancel");

            // Levels 11 to 120 cost 25 × (583220 − 385) = 14570875 gold, so 20000000 plus the 375
            // left covers them all. The 110 clicks therefore reach the cap with gold to spare.
            avatar.AddGold(20000000, false);
            for (int i = 0; i < 110; i++)
            {
                buy.SendMessage("OnClick");
            }
            GameDriver.Step(2);
            Assert.Equal(120, avatar.ForverData.ProtectDefenceLevel);
            // At level 120 the buy button's parent is hidden and the max label's parent is shown
            // instead, so no further buy can be clicked through the screen.
            Assert.False(buy.transform.parent.gameObject.activeSelf);
            Assert.True(ProtectCard(1).Find("(Label)max").parent.gameObject.activeSelf);
        });
    }

    [Fact]
    public void TarotCardIsTurnedOverInTurnAndItsEffectHolds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            List<TarotData> cards = SingletonObject<AvatarDataManager>.GetInst().ForverData.TarotData;
            TarotData first = cards[0];
            TarotManager tarot = SingletonObject<TarotManager>.GetInst();
            // The first card's effect is read for an input of 100; before any card is open it adds
            // nothing. The tarot button is still hidden because the hero is below its unlock
            // level.
            Assert.Equal(0.0, tarot.GetTarotAttr(100, (eTarotEffectType)first.TarotType, first.TarotKey != 2));
            Assert.False(GameDriver.Element("panel_ui_home", "(Button)tarot").activeSelf);
            OpenTarot();

            // Card 2 is tapped before card 0, yet only the first card opens: cards turn strictly
            // in order and an out-of-turn tap is ignored.
            TarotCard(2).Find("(Button)tarotitem").gameObject.SendMessage("OnClick");
            TarotCard(0).Find("(Button)tarotitem").gameObject.SendMessage("OnClick");
            // Thirty frames let the turn-over play out before its result is read.
            GameDriver.Step(30);

            Assert.Equal(1, first.IsOpen);
            Assert.All(cards.FindAll(c => c.TarotID != first.TarotID), c => Assert.Equal(0, c.IsOpen));
            // Once the card is open, its effect gives a positive amount for the same input of 100.
            Assert.True(tarot.GetTarotAttr(100, (eTarotEffectType)first.TarotType, first.TarotKey != 2) > 0);
            // The next card in order, index 1, now shows its open label, while card 2 still does
            // not.
            Assert.True(TarotCard(1).Find("(Label)open").gameObject.activeSelf);
            Assert.False(TarotCard(2).Find("(Label)open").gameObject.activeSelf);
        });
    }

    [Fact]
    public void TarotRedrawNeedsAnOpenCardAndFiftyDiamondsAndComesFreeAfterEightHours()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // 60 diamonds pay for one redraw of 50 and leave 10, too few for a second; the later
            // steps rely on this.
            avatar.AddDiamond(60, false);
            OpenTarot();
            TarotData first = avatar.ForverData.TarotData[0];

            // With no card open the redraw is refused: no diamonds are taken and the same card
            // objects stay in the list.
            GameDriver.Tap("panel_ui_tarot", "(Button)refresh");
            Assert.Equal(60, avatar.ForverData.Diamond);
            Assert.Same(first, avatar.ForverData.TarotData[0]);

            TarotCard(0).Find("(Button)tarotitem").gameObject.SendMessage("OnClick");
            GameDriver.Step(30);
            GameDriver.Tap("panel_ui_tarot", "(Button)refresh");
            // After a card has been opened, the redraw takes 50 diamonds (60 → 10) and replaces
            // the cards with new ones, all of them closed.
            Assert.Equal(10, avatar.ForverData.Diamond);
            Assert.DoesNotContain(first, avatar.ForverData.TarotData);
            Assert.All(avatar.ForverData.TarotData, c => Assert.Equal(0, c.IsOpen));
            // After forty frames the redrawn cards are laid out again and the first one shows as
            // the next to open.
            GameDriver.Step(40);
            Assert.True(TarotCard(0).Find("(Label)open").gameObject.activeSelf);

            TarotCard(0).Find("(Button)tarotitem").gameObject.SendMessage("OnClick");
            GameDriver.Step(30);
            TarotData second = avatar.ForverData.TarotData[0];
            GameDriver.Tap("panel_ui_tarot", "(Button)refresh");
            // A second paid redraw with only 10 diamonds opens the message box and changes neither
            // the diamonds nor the cards.
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Equal(10, avatar.ForverData.Diamond);
            Assert.Same(second, avatar.ForverData.TarotData[0]);

            // eight hours after the last draw the cards are drawn again for free
            EngineHost.Step(28800f);
            // 28800 seconds are eight hours; the two frames after that let the screen take up the
            // new draw.
            GameDriver.Step(2);
            Assert.DoesNotContain(second, avatar.ForverData.TarotData);
            Assert.All(avatar.ForverData.TarotData, c => Assert.Equal(0, c.IsOpen));
            // The free redraw leaves the 10 diamonds untouched.
            Assert.Equal(10, avatar.ForverData.Diamond);
        });
    }

    [Fact]
    public void ThreeLikeEquipsAreFusedForGoldIntoABetterOne()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // This is added to the 10000 start gold; one fusion costs 100000, which leaves 10000.
            avatar.AddGold(100000, false);
            List<ItemData> materials = new List<ItemData>();
            for (int i = 0; i < 3; i++)
            {
                // Three copies of the same equip are kept in a list so the test can check
                // afterwards that every one of them left the bag.
                materials.Add(GameDriver.GiveEquip(30010001, 1));
            }
            OpenTransform();

            // Slots 1 to 3 of the first row hold the three equips, and each tap moves one of them
            // into a fusion slot.
            TapBag(0, 1);
            TapBag(0, 2);
            TapBag(0, 3);
            // Random.seed is set just before the fuse so the fusion's random draws, and the
            // quality checked below, come out the same on every run.
            Random.seed = GameDriver.SeedRolling(100, 50, 100);
            GameDriver.Tap(TRANSFORM, "(Button)hecheng");

            Assert.Equal(10000, avatar.ForverData.Gold);
            List<ItemData> bag = avatar.MyAvatarData.ItemData;
            Assert.All(materials, m => Assert.DoesNotContain(m, bag));
            ItemData result = bag.Find(i => i.ItemID == 30010001);
            // The result keeps the material's item ID at quality 3 and is the only item of that ID
            // left, so all three materials were used up.
            Assert.Equal(3, result.Quality);
            Assert.Single(bag.FindAll(i => i.ItemID == 30010001));
        });
    }

    [Fact]
    public void FusionNeedsThreeMatchingMaterialsAndTheGoldAndRepeatsWhileTheyLast()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // Six stones allow two fusions under the multi toggle later; the two equips have
            // different IDs.
            Items().AddItem(44000001, 6);
            GameDriver.GiveEquip(30010001, 1);
            GameDriver.GiveEquip(30020001, 1);
            OpenTransform();
            // the bag lists the stones first, then the two equips
            TapBag(0, 1);
            TapBag(0, 1);
            TapBag(0, 1);
            // Three of slot 1 are placed, but with only the 10000 start gold the fuse is refused:
            // the price turns to its colour-tagged form and the six stones stay.
            GameDriver.Tap(TRANSFORM, "(Button)hecheng");
            Assert.Equal("[ff2222]100000[-]", GameDriver.Label(TRANSFORM, "(Label)price"));
            Assert.Equal(6, Items().GetItemNum(44000001));
            // The fusion slots are cleared so the next attempt starts from empty ones.
            EmptySlots();

            avatar.AddGold(300000, false);
            TapBag(0, 2);
            TapBag(0, 3);
            // Two unlike equips are refused, and adding a stone as the third still makes a mixed
            // set, which is refused too. The gold (10000 + 300000), the stones and both equips all
            // stay.
            GameDriver.Tap(TRANSFORM, "(Button)hecheng");
            TapBag(0, 1);
            GameDriver.Tap(TRANSFORM, "(Button)hecheng");
            Assert.Equal(310000, avatar.ForverData.Gold);
            // For the equip IDs used here, 30010001 / 10000000 = 3, so this counts the items whose
            // ID starts with 3.
            Assert.Equal(2, avatar.MyAvatarData.ItemData.FindAll(i => i.ItemID / 10000000 == 3).Count);
            Assert.Equal(6, Items().GetItemNum(44000001));
            EmptySlots();

            TapBag(0, 1);
            TapBag(0, 1);
            TapBag(0, 1);
            // With the multi toggle on, a single fuse tap repeats while the stones and the gold
            // last.
            GameDriver.Tap(TRANSFORM, "(Toggle)multi");
            GameDriver.Tap(TRANSFORM, "(Button)hecheng");
            // Two fusions at 100000 each bring 310000 down to 110000 and use all six stones, three
            // per fusion.
            Assert.Equal(110000, avatar.ForverData.Gold);
            Assert.Equal(0, Items().GetItemNum(44000001));
            // Each fusion yields one item from among these three IDs, so their counts add up to
            // two whatever the draws were.
            Assert.Equal(2, Items().GetItemNum(46000001) + Items().GetItemNum(44000031) + Items().GetItemNum(49000012));
        });
    }

    [Fact]
    public void TalentRoadNodeIsLitWithRoadStonesAndAddsItsStat()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // Ten stones cover the two that node 1002 takes, with room to spare.
            Items().AddItem(ROAD_STONE, 10);
            // The road button appears only once the hero reaches level 15.
            Unlock(15, "(Button)godroad");
            double attack = avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK);
            GameDriver.Tap("panel_ui_home", "(Button)godroad");

            TapRoad(1002);
            // Tapping a node asks for confirmation in a message box, and the node is lit only when
            // the answer is yes.
            Answer(true);

            Assert.True(SingletonObject<GodRoadManager>.GetInst().IsRoadActive(1002));
            // Node 1002 costs 2 stones (10 → 8) and adds 20 attack.
            Assert.Equal(8, Items().GetItemNum(ROAD_STONE));
            Assert.Equal(attack + 20, avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK));
        });
    }

    [Fact]
    public void TalentRoadKeepsItsOrderCostsAndOneRelicAndForgetsForDiamonds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            GodRoadManager road = SingletonObject<GodRoadManager>.GetInst();
            Items().AddItem(ROAD_STONE, 6);
            Unlock(15, "(Button)godroad");
            GameDriver.Tap("panel_ui_home", "(Button)godroad");

            // Node 1003 tapped before 1002 opens no popup at all, because a node needs the one
            // before it to be lit.
            TapRoad(1003);
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            TapRoad(1002);
            Answer(false);
            // Declining leaves the node unlit and, as the stone count below shows, takes no
            // stones.
            Assert.False(road.IsRoadActive(1002));
            TapRoad(1002);
            Answer(true);
            TapRoad(1003);
            Answer(true);
            Assert.True(road.IsRoadActive(1003));
            // Six stones less 2 for 1002 and 3 for 1003 leave 1.
            Assert.Equal(1, Items().GetItemNum(ROAD_STONE));
            TapRoad(1004);
            Answer(true);
            Assert.False(road.IsRoadActive(1004));
            // Node 1004 cannot be lit with one stone, and the count is unchanged.
            Assert.Equal(1, Items().GetItemNum(ROAD_STONE));

            // 1003 still needs 1002; 1003 costs 3 stones × 20 diamonds to forget
            TapRoad(1002);
            Answer(true);
            // Forgetting 1002 is refused while 1003, which depends on it, is still lit.
            Assert.True(road.IsRoadActive(1002));
            TapRoad(1003);
            Answer(true);
            // With no diamonds, confirming does not forget 1003.
            Assert.True(road.IsRoadActive(1003));
            Answer(false);
            avatar.AddDiamond(60, false);
            TapRoad(1003);
            Answer(true);
            Assert.False(road.IsRoadActive(1003));
            // With 60 diamonds the forget goes through: all 60 are spent and the 3 stones come
            // back, 1 + 3 = 4.
            Assert.Equal(0, avatar.ForverData.Diamond);
            Assert.Equal(4, Items().GetItemNum(ROAD_STONE));

            Items().AddItem(ROAD_STONE, 6);
            TapRoad(1004);
            Answer(true);
            TapRoad(1005);
            Answer(true);
            // Of the 10 stones, 1004 takes 5, the same 5 that GainRelic adds. 1005 stays unlit and
            // takes nothing, so 10 − 5 = 5 remain.
            Assert.True(road.IsRoadActive(1004));
            Assert.False(road.IsRoadActive(1005));
            // Lighting 1004 grants one relic, read back as the road's extra value of type Relice.
            Assert.Equal(1, road.GetExtraArg(eGodRoadExtraType.Relice));
            Assert.Equal(5, Items().GetItemNum(ROAD_STONE));
        });
    }

    [Fact]
    public void CollectionEntryIsRaisedWithItsCardsAndShownInDetail()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // Seven cards are more than the 5 the first step needs, so 2 will be left over.
            Items().AddItem(MONSTER_CARD, 7);
            Unlock(30, "(Button)collect");
            // Reaching level 30 reveals the collection button together with its new marker.
            Assert.True(GameDriver.Element("panel_ui_home", "(Sprite)collectnew").activeSelf);
            double attack = avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK);
            OpenCollection();
            // The process label reads cards held over cards needed for the next step.
            Assert.Equal("7 / 5", Label(CollectEntry(0), "(Label)process"));

            CollectEntry(0).Find("(Button)add").gameObject.SendMessage("OnClick");
            GameDriver.Step(2);

            // The first step takes 5 cards, raises collect entry 1 to Normal quality and adds 20
            // attack. The label moves to the next need of 10 against the 2 left.
            Assert.Equal((int)eItemQuality.Normal, avatar.MyAvatarData.GetCollectData(1).Quality);
            Assert.Equal(2, Items().GetItemNum(MONSTER_CARD));
            Assert.Equal("2 / 10", Label(CollectEntry(0), "(Label)process"));
            Assert.Equal(attack + 20, avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK));

            // Tapping the entry's body rather than its add button opens the detail view.
            CollectEntry(0).Find("(Button)click").gameObject.SendMessage("OnClick");
            GameDriver.Step(5);
            Assert.True(SingletonObject<CollectInfoMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void CollectionStepNeedsDoubleTheCardsEachTimeABossAFifthAndStopsAtRed()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Entry 0 is the ordinary monster and entry 1 the boss; their data are read back under
            // collect IDs 1 and 2.
            AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            Items().AddItem(MONSTER_CARD, 15);
            Items().AddItem(BOSS_CARD, 127);
            Unlock(30, "(Button)collect");
            OpenCollection();

            GameObject add = CollectEntry(0).Find("(Button)add").gameObject;
            // Three clicks with no frames between them, so each click must check the cards on hand
            // by itself.
            for (int i = 0; i < 3; i++)
            {
                add.SendMessage("OnClick");
            }
            // 5 for white, 10 for green: the third tap finds none of the 20 that blue needs
            Assert.Equal((int)eItemQuality.Green, hero.GetCollectData(1).Quality);
            Assert.Equal(0, Items().GetItemNum(MONSTER_CARD));

            GameObject bossAdd = CollectEntry(1).Find("(Button)add").gameObject;
            // Eight clicks for seven steps, so the last click is made at red and must be refused.
            for (int i = 0; i < 8; i++)
            {
                bossAdd.SendMessage("OnClick");
            }
            GameDriver.Step(2);
            // a boss needs 1 + 2 + 4 + … + 64 = 127 cards up to red
            Assert.Equal((int)eItemQuality.Red, hero.GetCollectData(2).Quality);
            Assert.Equal(0, Items().GetItemNum(BOSS_CARD));
            // At red the label shows Max instead of a count.
            Assert.Equal("Max", Label(CollectEntry(1), "(Label)process"));
        });
    }

    [Fact]
    public void RelicFromTheTalentRoadIsFedItsGemsAndRisesAStage()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            // The relic button stays hidden until a relic has been won.
            Assert.False(GameDriver.Element("panel_ui_home", "(Button)shenqi").activeSelf);
            GainRelic();
            Items().AddItem(RED_GEM, 7);
            // Closing and reopening home rebuilds its buttons, so the relic button and its new
            // marker reflect the relic just gained.
            SingletonObject<HomeMainMediator>.GetInst().Close();
            SingletonObject<HomeMainMediator>.GetInst().Open();
            GameDriver.Step(2);
            Assert.True(GameDriver.Element("panel_ui_home", "(Sprite)shenqinew").activeSelf);
            double attack = avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK);

            GameDriver.Tap("panel_ui_home", "(Button)shenqi");
            Assert.Equal("0/5", GameDriver.Label(RELICS, "(Label)exp1"));
            // Seven red gems cover the 5 for the first stage and leave 2; the label moves to the
            // 10 of the next stage, with nothing carried over.
            GameDriver.Tap(RELICS, "(Button)up1");

            Assert.Equal(10109, avatar.MyAvatarData.ReliceRedLevel);
            Assert.Equal("0/10", GameDriver.Label(RELICS, "(Label)exp1"));
            Assert.Equal(2, Items().GetItemNum(RED_GEM));
            // One stage of the red hole adds 20 attack.
            Assert.Equal(attack + 20, avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK));
        });
    }

    [Fact]
    public void RelicHoleStopsWhenFullAndThreeFullHolesGiveTheRelicsBonus()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            GainRelic();
            SingletonObject<HomeMainMediator>.GetInst().Close();
            SingletonObject<HomeMainMediator>.GetInst().Open();
            GameDriver.Step(2);
            GameDriver.Tap("panel_ui_home", "(Button)shenqi");
            double maxHp = avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP);

            // the three stages need 5, 10 and 20 gems; the last starts at the 10 fed before
            int[] gems = { RED_GEM, GREEN_GEM, YELLOW_GEM };
            // Holes 1 to 3 take red, green and yellow gems in that order. Each round feeds exactly
            // what the next stage needs and checks that the bonus stays off until the last hole is
            // full.
            for (int hole = 1; hole <= 3; hole++)
            {
                FeedHole(hole, gems[hole - 1], 5);
                FeedHole(hole, gems[hole - 1], 10);
                // Two filled stages of a hole add no max HP; the bonus checked here comes only
                // with every hole full.
                Assert.Equal(maxHp, avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP));
                FeedHole(hole, gems[hole - 1], 10);
                Assert.Equal("20/20", GameDriver.Label(RELICS, "(Label)exp" + hole));
                // A gem fed to a full hole is refused and stays in the bag.
                FeedHole(hole, gems[hole - 1], 1);
                Assert.Equal(1, Items().GetItemNum(gems[hole - 1]));
            }

            Assert.True(SingletonObject<ReliceManager>.GetInst().IsAllFull());
            // Three full holes together add 200 max HP.
            Assert.Equal(maxHp + 200, avatar.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP));
        });
    }

    [Fact]
    public void RelicScreenTurnsTheRelicWhichADragSpinsAndAFedGemFliesIntoIt()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GainRelic();
            Items().AddItem(RED_GEM, 3);
            SingletonObject<HomeMainMediator>.GetInst().Close();
            SingletonObject<HomeMainMediator>.GetInst().Open();
            GameDriver.Step(2);
            GameDriver.Tap("panel_ui_home", "(Button)shenqi");
            Transform relic = GameDriver.Element(RELICS, "relic").transform;
            // The relic holder has a single child once the screen is open.
            Assert.Equal(1, relic.childCount);

            float angle = relic.localEulerAngles.y;
            GameDriver.Step(30);
            // Left alone for thirty frames, the relic turns by itself, so its y angle differs at
            // one decimal place.
            Assert.NotEqual(angle, relic.localEulerAngles.y, 1);
            relic.gameObject.SendMessage("OnPress", true);
            angle = relic.localEulerAngles.y;
            GameDriver.Step(10);
            // While pressed, the relic stops turning on its own.
            Assert.Equal(angle, relic.localEulerAngles.y, 1);
            relic.gameObject.SendMessage("OnDrag", new Vector2(40f, 0f));
            // A drag of 40 along x turns it by −20 degrees, half the distance and in the opposite
            // direction. DeltaAngle keeps the check correct across the 0/360 wrap.
            Assert.Equal(-20f, Mathf.DeltaAngle(angle, relic.localEulerAngles.y), 1);
            relic.gameObject.SendMessage("OnPress", false);

            GameDriver.Tap(RELICS, "(Button)up1");
            Transform gems = GameDriver.Element(RELICS, "(DynamicComponent)gem").transform;
            // Feeding a gem spawns one gem object, which must be gone within 90 frames.
            Assert.Equal(1, gems.childCount);
            GameDriver.StepUntil(() => gems.childCount == 0, 90);
        });
    }

    [Fact]
    public void LotteryWheelIsDrawnForANewPlayerAndRedrawnWhenItsDayIsOver()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            List<ItemData> wheel = new List<ItemData>(forver.LotteryList);
            // A new player already has a wheel of four prizes.
            Assert.Equal(4, wheel.Count);
            for (int slot = 0; slot < 4; slot++)
            {
                // Each slot's static info, keyed from 1, lists two prize options as item ID and
                // count pairs, and the slot must hold exactly one of them.
                List<int> pairs = HolderManager.m_LotteryHolder.GetStaticInfo(slot + 1).LotteryArgs;
                Assert.True((wheel[slot].ItemID == pairs[0] && wheel[slot].Num == pairs[1]) || (wheel[slot].ItemID == pairs[2] && wheel[slot].Num == pairs[3]));
            }
            SingletonObject<HomeMainMediator>.GetInst().Close();
            SingletonObject<LotteryMediator>.GetInst().Open();
            GameDriver.Step(2);
            // The lottery screen shows one award child per prize.
            Assert.Equal(4, GameDriver.Element("panel_ui_lottery", "(DynamicComponent)award").transform.childCount);

            // 86000 seconds, short of a day of 86400, keep the same wheel objects.
            EngineHost.Step(86000f);
            GameDriver.Step(2);
            Assert.Same(wheel[0], forver.LotteryList[0]);

            // The further 400 seconds complete the 86400-second day, so a new wheel is drawn and
            // the countdown starts again close to a full day.
            EngineHost.Step(400f);
            GameDriver.Step(2);
            Assert.Equal(4, forver.LotteryList.Count);
            Assert.All(forver.LotteryList, item => Assert.DoesNotContain(item, wheel));
            Assert.True(SingletonObject<CTimerManager>.GetInst().GetLotteryLeftTime() > 86000);
            Assert.Equal(4, GameDriver.Element("panel_ui_lottery", "(DynamicComponent)award").transform.childCount);
        });
    }

    [Fact]
    public void LotteryWheelAndItsCountdownSurviveARestart()
    {
        // A new save folder means the first session starts as a new player and the second reads
        // only what the first left behind.
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // An hour passes, then 400 frames run before the first session ends.
            EngineHost.Step(3600f);
            GameDriver.Step(400);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            Assert.Equal(4, forver.LotteryList.Count);
            int left = SingletonObject<CTimerManager>.GetInst().GetLotteryLeftTime();
            // After the restart the countdown resumes about an hour down from a day: 86400 − 3600
            // = 82800, with up to 30 seconds of extra margin below that.
            Assert.InRange(left, 86400 - 3600 - 30, 86400 - 3600);
        });
    }

    /// <summary>The talent road's relic node lit with road stones, as the road screen does.</summary>
    private static void GainRelic()
    {
        Items().AddItem(ROAD_STONE, 5);
        // LearnNewRoad is asserted to return 0 once the five stones are in the bag for node 1004.
        Assert.Equal(0, SingletonObject<GodRoadManager>.GetInst().LearnNewRoad(1004));
    }

    /// <summary>
    /// Adds the gems, leaves the relic screen, reopens it through the home button and then taps the
    /// hole's up button; callers expect the screen to be open before and after.
    /// </summary>
    private static void FeedHole(int hole, int gem, int num)
    {
        Items().AddItem(gem, num);
        GameDriver.Tap(RELICS, "(Button)back");
        GameDriver.Tap("panel_ui_home", "(Button)shenqi");
        GameDriver.Tap(RELICS, "(Button)up" + hole);
    }

    /// <summary>Opens the collection; its entries of the first race come one every 0.1 s.</summary>
    private static void OpenCollection()
    {
        GameDriver.Tap("panel_ui_home", "(Button)collect");
        // Waits until both entries exist; the five extra frames let them finish settling.
        GameDriver.StepUntil(() => GameDriver.Element("panel_ui_collect", "(DynamicComponent)collectcomonent").transform.childCount == 2);
        GameDriver.Step(5);
    }

    private static Transform CollectEntry(int index)
    {
        // The index follows the order in which the screen adds its entries.
        return GameDriver.Element("panel_ui_collect", "(DynamicComponent)collectcomonent").transform.GetChild(index);
    }

    private static string Label(Transform parent, string path)
    {
        // Transform.Find returns null for a missing path, so a wrong path fails the test right at
        // this lookup.
        return parent.Find(path).GetComponent<UILabel>().text;
    }

    private static void TapRoad(int node)
    {
        // Road buttons are named after their node IDs, as in "(Button)1002".
        GameDriver.Tap("panel_ui_godroad", "(Button)" + node);
    }

    /// <summary>Answers the popup and lets its closing tween end.</summary>
    private static void Answer(bool ok)
    {
        GameDriver.AnswerMessageBox(ok);
        // Fifteen frames let the box close before the next tap.
        GameDriver.Step(15);
    }

    private static ItemManager Items()
    {
        return SingletonObject<ItemManager>.GetInst();
    }

    /// <summary>Walks the hero to the fusion NPC, whose screen opens on arrival.</summary>
    private static void OpenTransform()
    {
        // Waits until the fusion screen reports open, with 900 as the limit passed to WalkToNpc.
        GameDriver.WalkToNpc(3008, () => SingletonObject<TransformMediator>.GetInst().IsOpen, 900);
        GameDriver.Step(15);
    }

    /// <summary>Taps slot 1..4 of a row of the bag grid.</summary>
    private static void TapBag(int row, int slot)
    {
        // a second tap within 0.3 s would be a double tap
        GameDriver.TapBagSlot(TRANSFORM, row * 4 + slot - 1, 10);
    }

    private static void OpenTarot()
    {
        // Tarot unlocks at level 5; the forty frames let the screen lay out its cards.
        Unlock(5, "(Button)tarot");
        GameDriver.Tap("panel_ui_home", "(Button)tarot");
        GameDriver.Step(40);
    }

    /// <summary>The hero reaches the level that unlocks a home button; back home, the button shows once its notice is over.</summary>
    private static void Unlock(int level, string button)
    {
        SingletonObject<AvatarDataManager>.GetInst().LevelUp(level);
        // Reopening home rebuilds its buttons for the new level.
        SingletonObject<HomeMainMediator>.GetInst().Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
        // activeInHierarchy is used so that a button under a hidden parent does not count as
        // shown.
        GameDriver.StepUntil(() => GameDriver.Element("panel_ui_home", button).activeInHierarchy);
    }

    private static Transform TarotCard(int index)
    {
        // The index follows the order of the cards as the screen lays them out.
        return GameDriver.Element("panel_ui_tarot", "(DynamicComponent)tarotcomponent").transform.GetChild(index);
    }

    private static Transform ProtectCard(int index)
    {
        // Child 0 is the HP stat and child 1 the defence stat, as the tests check.
        return GameDriver.Element("panel_ui_protectup", "(DynamicComponent)protectup").transform.GetChild(index);
    }

    private static void EmptySlots()
    {
        // Taps each of the three fusion slots, which the tests use to empty them between attempts.
        for (int i = 1; i <= 3; i++)
        {
            GameDriver.Tap(TRANSFORM, "(Texture)jewel" + i);
        }
    }
}
