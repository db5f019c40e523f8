/*
 * Skills and the special weapon: spending and resetting skill points on the character sheet,
 * the skill trainer's shop, and evolving / switching the weapon view.
 */
using UnityEngine;
using Xunit;

public class SkillTests
{
    /// <summary>
    /// Level 3 leaves two points to spend, and the test checks that one tap on the first active
    /// skill moves one point into skill 21011 and that the reset gives it back.
    /// </summary>
    [Fact]
    public void SpendingASkillPointRaisesTheActiveSkillAndResetReturnsThePoints()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(3);
            Assert.Equal(2, Avatar().LeftSkillPoint);
            OpenSheet("(Toggle)skills");

            // Grid cell 0 of the active list holds skill 21011, so both the data and the "LV 1"
            // label of that cell are checked.
            GameDriver.TapGridElement(SHEET, ACTIVE, 0, "(Button)addlevel");

            SkillData skill = Skill(21011);
            Assert.Equal(1, skill.Level);
            Assert.Equal(1, Avatar().LeftSkillPoint);
            Assert.Equal("X 1", GameDriver.Label(SHEET, "(Label)skillpoint"));
            Assert.Equal("LV 1", GameDriver.GridLabel(SHEET, ACTIVE, 0, "(Label)zhudonglevel"));

            // The reset only acts after the message box is confirmed, so the answer is given
            // before the level and point count are read again.
            GameDriver.Tap(SHEET, "(Button)resetzhudong");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(0, skill.Level);
            Assert.Equal(2, Avatar().LeftSkillPoint);
            Assert.Equal("X 2", GameDriver.Label(SHEET, "(Label)skillpoint"));
        });
    }

    /// <summary>
    /// Reaching level 8 gives seven points here, which the hold spends on the first skill.
    /// </summary>
    [Fact]
    public void HoldingAddLevelStopsWhenPointsRunOutOrAtTheCapAndLockedSkillsStayShut()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // The third active skill needs level 10, so its add button stays hidden and its cell
            // shows the unlock text instead.
            Adm().LevelUp(8);
            OpenSheet("(Toggle)skills");
            // The third skill needs level 10.
            Assert.False(GameDriver.GridElement(SHEET, ACTIVE, 2, "(Button)addlevel").activeSelf);
            Assert.Equal("Unlocks at level 10", GameDriver.GridLabel(SHEET, ACTIVE, 2, "(Label)zhudonglevelnotenough"));

            // Holding the button keeps adding levels until it stops: seven points make level 7 and
            // leave 0 points, so the button hides.
            GameDriver.Hold(GameDriver.GridElement(SHEET, ACTIVE, 0, "(Button)addlevel"), 60);
            Assert.Equal(7, Skill(21011).Level);
            Assert.Equal(0, Avatar().LeftSkillPoint);
            Assert.False(GameDriver.GridElement(SHEET, ACTIVE, 0, "(Button)addlevel").activeSelf);

            // Seven more levels: the first skill stops at its highest level, 10.
            Adm().LevelUp(15);
            // Switching to another tab and back rebuilds the skills page, so it picks up the
            // points from the new levels.
            GameDriver.Tap(SHEET, "(Toggle)items");
            GameDriver.Tap(SHEET, "(Toggle)skills");
            // From level 8 to 15 gives seven more points, but the skill can only rise from 7 to
            // its cap of 10, using 3 and leaving 4. The third skill's button now shows because
            // level 10 is reached and points remain.
            GameDriver.Hold(GameDriver.GridElement(SHEET, ACTIVE, 0, "(Button)addlevel"), 60);
            Assert.Equal(10, Skill(21011).Level);
            Assert.Equal(4, Avatar().LeftSkillPoint);
            Assert.False(GameDriver.GridElement(SHEET, ACTIVE, 0, "(Button)addlevel").activeSelf);
            Assert.True(GameDriver.GridElement(SHEET, ACTIVE, 2, "(Button)addlevel").activeSelf);
        });
    }

    [Fact]
    public void ResettingPassivesForgetsThemAfterConfirmation()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Two passives are learned straight through the manager, so the sheet shows a level in
            // passive cell 1 before the reset.
            Assert.True(SingletonObject<SkillManager>.GetInst().LearnSkill(900001));
            Assert.True(SingletonObject<SkillManager>.GetInst().LearnSkill(900002));
            OpenSheet("(Toggle)skills");
            Assert.Equal("LV 1", GameDriver.GridLabel(SHEET, "(DynamicComponent)beidongskill", 1, "(Label)beidonglevel"));

            GameDriver.Tap(SHEET, "(Button)resetbeidong");
            // Declining the prompt leaves the passives untouched.
            GameDriver.AnswerMessageBox(false);
            Assert.NotNull(Skill(900001));

            GameDriver.Tap(SHEET, "(Button)resetbeidong");
            GameDriver.AnswerMessageBox(true);
            // A confirmed reset removes the learned passives but keeps active skill 21011. The
            // first free passive slot goes back to 0, and the cell label becomes empty.
            Assert.Null(Skill(900001));
            Assert.Null(Skill(900002));
            Assert.NotNull(Skill(21011));
            Assert.Equal(0, SingletonObject<SkillManager>.GetInst().GetEmptyPos());
            Assert.Equal(string.Empty, GameDriver.GridLabel(SHEET, "(DynamicComponent)beidongskill", 1, "(Label)beidonglevel"));
        });
    }

    [Fact]
    public void BuyingFromTheSkillTrainerTeachesAPassiveForGold()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenTrainer();
            // The trainer shows three offers, and offer slot 0 costs 100 gold at level 1.
            Assert.Equal(3, Avatar().SkillShopData.Count);
            int offer = Avatar().SkillShopData.Find(s => s.Pos == 0).SkillUpID;
            int gold = Adm().ForverData.Gold;
            Assert.Equal("100", GameDriver.GridLabel(TRAINER, OFFERS, 0, "(Label)price"));

            GameDriver.TapGridElement(TRAINER, OFFERS, 0, "(Button)buy");

            // Buying takes exactly the price and adds the skill at level 1 in passive slot 0. The
            // bought offer leaves the list, so two remain.
            Assert.Equal(gold - 100, Adm().ForverData.Gold);
            SkillData learned = Skill(offer);
            Assert.Equal(1, learned.Level);
            Assert.Equal(0, learned.Pos);
            Assert.Equal(2, Avatar().SkillShopData.Count);
            // A second tap on cell 0 leaves gold at its old minus 100.
            GameDriver.TapGridElement(TRAINER, OFFERS, 0, "(Button)buy");
            Assert.Equal(gold - 100, Adm().ForverData.Gold);
        });
    }

    [Fact]
    public void TrainerRefreshCostsGoldAKnownSkillIsRaisedAtItsPriceShortGoldIsRefusedAndTheRestockIsFree()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Four passives are learned before the trainer opens, so the refreshed offers can
            // include skills that are already known.
            for (int id = 900001; id <= 900004; id++)
            {
                Assert.True(SingletonObject<SkillManager>.GetInst().LearnSkill(id));
            }
            OpenTrainer();
            int price = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
            int gold = Adm().ForverData.Gold;

            GameDriver.Tap(TRAINER, "(Button)refresh");

            // The refresh costs what GetRefreshGold reports and restocks three offers, all at
            // level 2.
            Assert.Equal(gold - price, Adm().ForverData.Gold);
            Assert.Equal(3, Avatar().SkillShopData.Count);
            Assert.All(Avatar().SkillShopData, s => Assert.Equal(2, s.Level));
            // Level 2 costs 100 x 2 x 2.
            int offer = Avatar().SkillShopData.Find(s => s.Pos == 0).SkillUpID;
            Assert.Equal("400", GameDriver.GridLabel(TRAINER, OFFERS, 0, "(Label)price"));
            // AddGold is given the gap to 399, which may be negative, so the balance is set to one
            // below the 400 price.
            Adm().AddGold(399 - Adm().ForverData.Gold, false);
            GameDriver.TapGridElement(TRAINER, OFFERS, 0, "(Button)buy");
            // With 399 gold the purchase is refused, and the prompt is dismissed. The known skill
            // stays at level 1 and no gold is spent.
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(1, Skill(offer).Level);
            Assert.Equal(399, Adm().ForverData.Gold);

            // One more gold makes exactly 400, so the purchase goes through: the skill rises from
            // 1 to 2 and gold drops to 0.
            Adm().AddGold(1, false);
            GameDriver.TapGridElement(TRAINER, OFFERS, 0, "(Button)buy");
            Assert.Equal(2, Skill(offer).Level);
            Assert.Equal(0, Adm().ForverData.Gold);
            GameDriver.Step(20);
            // A paid refresh with 0 gold is refused and leaves the two offers in place.
            GameDriver.Tap(TRAINER, "(Button)refresh");
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(2, Avatar().SkillShopData.Count);

            // The ten-minute restock is free.
            EngineHost.Step(10 * 60f + 1f);
            GameDriver.Step(2);
            Assert.Equal(3, Avatar().SkillShopData.Count);
            Assert.Equal(0, Adm().ForverData.Gold);
        });
    }

    [Fact]
    public void EvolvingTheWeaponSpendsItsSoulAndStonesAndRaisesItsQuality()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // One weapon soul fills the first quality's 100 experience, and two stones are added
            // for the evolve.
            UseWeaponSoul(1);
            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 2);
            double attack = Adm().CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK);
            OpenSheet("(Toggle)weapon");
            Assert.Equal("100 / 100", GameDriver.Label(SHEET, "(Label)weaponexp"));
            Assert.True(GameDriver.Element(SHEET, "(Button)evolve").activeSelf);

            GameDriver.Tap(SHEET, "(Button)evolve");

            // The evolve raises the quality from 1 to 2, clears the experience and uses both
            // stones. Attack rises by 120 − 50 = 70, and the next goal becomes 300 experience.
            Assert.Equal(2, Avatar().WeaponQuality);
            Assert.Equal(0, Avatar().WeaponExp);
            Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(STONE));
            // The green edge gives 120 attack where the white gave 50.
            Assert.Equal(attack + 70, Adm().CurrCharacterCard.GetAttr(EnumAttr.ATTR_ATTACK));
            Assert.Equal("0 / 300", GameDriver.Label(SHEET, "(Label)weaponexp"));
            Assert.False(GameDriver.Element(SHEET, "(Button)evolve").activeSelf);
        });
    }

    [Fact]
    public void WeaponEvolveWaitsForSoulStonesAndItsChallengeAndTheSwitchFlipsTheView()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenSheet("(Toggle)weapon");
            // With no experience yet, the evolve button is hidden.
            Assert.False(GameDriver.Element(SHEET, "(Button)evolve").activeSelf);

            GameObject evolveBase = GameDriver.Element(SHEET, "center/weapon/base");
            // The switch hides the evolve view and shows the attribute view, including the next
            // quality's attack. A second tap flips it back.
            GameDriver.Tap(SHEET, "(Button)switchweapon");
            Assert.False(evolveBase.activeSelf);
            Assert.True(GameDriver.Element(SHEET, "center/weapon/attr").activeSelf);
            // The next quality's attack shows in green beside the current one.
            Assert.Equal("[22ff22]Attack + 120[-]", GameDriver.GridLabel(SHEET, "(DynamicComponent)weapon_next_attr", 0, "(Label)weaponattr"));
            GameDriver.Tap(SHEET, "(Button)switchweapon");
            Assert.True(evolveBase.activeSelf);

            // Soul but no stones: the button shows but takes no taps.
            UseWeaponSoul(1);
            ReopenWeaponTab();
            Assert.True(GameDriver.Element(SHEET, "(Button)evolve").activeSelf);
            // With 100 experience but no stones, the button shows, yet tapping it leaves the
            // quality at 1.
            GameDriver.Tap(SHEET, "(Button)evolve");
            Assert.Equal(1, Avatar().WeaponQuality);

            SingletonObject<ItemManager>.GetInst().AddItem(STONE, 7);
            ReopenWeaponTab();
            GameDriver.Tap(SHEET, "(Button)evolve");
            Assert.Equal(2, Avatar().WeaponQuality);

            // Blue also asks for challenge 1001 won.
            UseWeaponSoul(3);
            ReopenWeaponTab();
            GameDriver.Tap(SHEET, "(Button)evolve");
            Assert.Equal(2, Avatar().WeaponQuality);
            SingletonObject<WeaponManager>.GetInst().CheckChallengeSuccess(1001);
            ReopenWeaponTab();
            GameDriver.Tap(SHEET, "(Button)evolve");
            Assert.Equal(3, Avatar().WeaponQuality);
            // The seven stones are used up after both evolves, and at quality 3 the switch button
            // is hidden.
            Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(STONE));
            Assert.False(GameDriver.Element(SHEET, "(Button)switchweapon").activeSelf);
        });
    }

    private const string SHEET = "panel_ui_playerinfo";
    private const string TRAINER = "panel_ui_skill";
    private const string ACTIVE = "(DynamicComponent)zhudongskill";
    private const string OFFERS = "(DynamicComponent)skill";
    private const uint SKILL_TRAINER = 3003;
    /// <summary>
    /// Item ids for the weapon soul and the evolve stone, used with ItemManager.
    /// </summary>
    private const int SOUL = 44000105;
    private const int STONE = 44000106;

    /// <summary>The portrait opens the character sheet; a tab toggle shows its page.</summary>
    private static void OpenSheet(string tab)
    {
        GameDriver.Tap("panel_ui_home", "(Button)playerinfo");
        Assert.True(SingletonObject<PlayerInfoMediator>.GetInst().IsOpen);
        GameDriver.Tap(SHEET, tab);
    }

    /// <summary>
    /// Leaving for the items tab and coming back rebuilds the weapon page, so the button state
    /// reflects items or challenges added since it was last shown.
    /// </summary>
    private static void ReopenWeaponTab()
    {
        GameDriver.Tap(SHEET, "(Toggle)items");
        GameDriver.Tap(SHEET, "(Toggle)weapon");
    }

    /// <summary>
    /// The driver walks to NPC 3003 until the skill shop mediator reports open.
    /// </summary>
    private static void OpenTrainer()
    {
        GameDriver.WalkToNpc(SKILL_TRAINER, () => SingletonObject<SkillShopMediator>.GetInst().IsOpen);
    }

    /// <summary>Uses weapon soul (100 weapon experience each) as the bag does.</summary>
    private static void UseWeaponSoul(int num)
    {
        ItemData soul = SingletonObject<ItemManager>.GetInst().AddItem(SOUL, num);
        for (int i = 0; i < num; i++)
        {
            Assert.True(SingletonObject<ItemManager>.GetInst().UseItem(soul, 1));
        }
    }

    /// <summary>
    /// Returns the first of the avatar's skills with this id, or null when none is learned, which
    /// the reset tests rely on.
    /// </summary>
    private static SkillData Skill(int skillUpID)
    {
        return Avatar().SkillData.Find(s => s.SkillUpID == skillUpID);
    }

    private static AvatarDataManager Adm()
    {
        return SingletonObject<AvatarDataManager>.GetInst();
    }

    private static AvatarData Avatar()
    {
        return Adm().MyAvatarData;
    }
}
