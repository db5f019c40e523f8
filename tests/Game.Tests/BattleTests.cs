/*
 * The battle as the player runs it: the battle screen (floor count, potions, auto, paid-only speed), the
 * skill bar, the joystick, the numbers, bars and pickups of the fight, the companion, the win and
 * lose screens, and pausing (by the button or by leaving the app).
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Each test enters from the home screen through GameDriver.StartToHome, sets up game state by
/// calling the singletons directly, then plays the battle by tapping HUD elements and stepping
/// frames. The frame-stepping waits make the asserts depend on what the battle has reached, not on
/// a fixed frame count.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Taken from ChallengeTests so that element lookups here and in the challenge helpers name the
    /// same battle panel.
    /// </summary>
    private const string HUD = ChallengeTests.HUD;

    [Fact]
    public void TheBattleScreenCountsTheFloorsAndItsPotionHealsOncePerCooldown()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Records challenge 1001 as passed on the persistent data before the test enters
            // challenge index 2.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(1001);
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            items.AddItem(48000007, 2);
            // The count is read after adding two, so the later asserts are relative to whatever
            // the starting inventory holds and not a fixed 2.
            int potions = items.GetItemNum(48000007);
            ChallengeTests.EnterChallenge(2);
            Avatar hero = SingletonObject<Avatar>.GetInst();

            // In this battle the speed button, the companion button, the cityblood bar and the
            // dodge button all start hidden. No dodge was granted here, unlike in the skill bar
            // test.
            Assert.False(GameDriver.Element(HUD, "(Button)speed").activeSelf);
            Assert.False(GameDriver.Element(HUD, "(Button)mercenary").activeSelf);
            Assert.False(GameDriver.Element(HUD, "(ProgressBar)cityblood").activeSelf);
            Assert.False(GameDriver.Element(HUD, "(Button)roll").activeSelf);
            GameDriver.StepUntil(() => GameDriver.Label(HUD, "(Label)typename") == "Floor 1");
            // The hero must lose more than 50 HP first, so that the potion's heal has room to
            // raise HP measurably instead of being capped at the maximum.
            GameDriver.StepUntil(() => hero.GetHp() < hero.GetMaxHp() - 50);

            long hurt = hero.GetHp();
            GameDriver.TapGridElement(HUD, "(DynamicComponent)useitem", 0, "(Button)item");
            Assert.True(hero.GetHp() > hurt);
            Assert.Equal((potions - 1).ToString(), GameDriver.GridLabel(HUD, "(DynamicComponent)useitem", 0, "(Label)num"));
            // Right after use, the slot's cooldown label reads 30.
            Assert.Equal("30", GameDriver.GridLabel(HUD, "(DynamicComponent)useitem", 0, "(Label)cdtime"));
            // A second tap during the cooldown must not use another potion, so the count stays at
            // one below the start.
            GameDriver.TapGridElement(HUD, "(DynamicComponent)useitem", 0, "(Button)item");
            Assert.Equal(potions - 1, items.GetItemNum(48000007));

            // Auto mode is read back through hero.Trusteeship. Reaching the second floor shows
            // that the battle carries on while auto is on.
            GameDriver.Tap(HUD, "(Button)auto");
            Assert.True(hero.Trusteeship);
            GameDriver.StepUntil(() => GameDriver.Label(HUD, "(Label)typename") == "Floor 2");
            GameDriver.Tap(HUD, "(Button)auto");
            Assert.False(hero.Trusteeship);
        });
    }

    [Fact]
    public void TheSkillBarAttacksCastsALearnedSkillAndDodgesOncePerCooldown()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(1001);
            // Gives skill 21011 a level of 1 so that the skill1 button has something to cast.
            SingletonObject<SkillManager>.GetInst().GetSkill(21011).Level = 1;
            // The god road node that grants the dodge.
            Assert.Equal(0, SingletonObject<GodRoadManager>.GetInst().LearnNewRoad(1006));
            ChallengeTests.EnterChallenge(2);
            Avatar hero = SingletonObject<Avatar>.GetInst();
            BattleScene battle = SingletonObject<BattleScene>.GetInst();

            // Waits for an enemy to come near, then repeats the same query with the same arguments
            // so that target is the one the wait found.
            GameDriver.StepUntil(() => battle.GetNearestNpc(hero, eCheckNpcType.Emeny, 3f, 360f, false) != null);
            CBaseNpc target = battle.GetNearestNpc(hero, eCheckNpcType.Emeny, 3f, 360f, false);
            long full = target.GetHp();
            GameDriver.Tap(HUD, "(Button)joystick_normalattack");
            // Thirty frames give the normal attack time to land before the HP comparison.
            GameDriver.Step(30);
            Assert.True(target.GetHp() < full);

            // A skill tap is made only once the hero has left its current action.
            GameDriver.StepUntil(() => hero.NotInAction());
            GameDriver.Tap(HUD, "(Button)joystick_skill1");
            // Right after the cast, the skill cooldown label reads 6.
            Assert.Equal("6", GameDriver.Label(HUD, "(Label)joystick_cdtime1"));

            // Being hit is excluded as well, so that the roll is tried from a state where the hero
            // is free to act.
            GameDriver.StepUntil(() => hero.NotInAction() && hero.GetCurrActState() != eActionState.BeHit);
            Vector3 from = hero.GetPosition();
            GameDriver.Tap(HUD, "(Button)roll");
            Assert.Equal(eActionState.Roll, hero.GetCurrActState());
            Assert.Equal("20", GameDriver.Label(HUD, "(Label)rollcdtime"));
            GameDriver.StepUntil(() => hero.GetCurrActState() != eActionState.Roll);
            // A real roll moves the hero more than 2 units from where it started.
            Assert.True(Vector3.Distance(from, hero.GetPosition()) > 2f);
            // This second tap falls inside the 20 cooldown, so the state must not turn back to
            // Roll.
            GameDriver.Tap(HUD, "(Button)roll");
            Assert.NotEqual(eActionState.Roll, hero.GetCurrActState());
            // The cooldown label is empty once the dodge is ready again. This wait is given a
            // larger limit, 900, than the default.
            GameDriver.StepUntil(() => GameDriver.Label(HUD, "(Label)rollcdtime") == string.Empty, 900);
            GameDriver.StepUntil(() => hero.NotInAction() && hero.GetCurrActState() != eActionState.BeHit);
            // After the cooldown clears, the dodge works again.
            GameDriver.Tap(HUD, "(Button)roll");
            Assert.Equal(eActionState.Roll, hero.GetCurrActState());
        });
    }

    [Fact]
    public void TheJoystickRunsTheHeroInBattleAndLettingGoStopsIt()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ChallengeTests.EnterChallenge(0);
            Avatar hero = SingletonObject<Avatar>.GetInst();
            // The joystick is found under bottomleft, and it is driven by sending it the same
            // OnPress and OnDrag messages that a touch would deliver.
            GameObject stick = GameDriver.Element(HUD, "bottomleft/NguiJoystick");
            Vector3 start = hero.GetPosition();

            stick.SendMessage("OnPress", true);
            // A drag of (0, -100) pushes the stick straight down. Its size only has to be enough
            // to start the hero running.
            stick.SendMessage("OnDrag", new Vector2(0f, -100f));
            GameDriver.Step(30);
            Assert.True(Vector3.Distance(start, hero.GetPosition()) > 1f);
            Assert.Equal(eActionState.Run, hero.GetCurrActState());

            // Releasing the stick must end the Run state within two frames.
            stick.SendMessage("OnPress", false);
            GameDriver.Step(2);
            Assert.NotEqual(eActionState.Run, hero.GetCurrActState());
            Vector3 stopped = hero.GetPosition();
            // Over the next 15 frames the hero may drift less than 0.01 units, which shows it has
            // really stopped and not merely changed state.
            GameDriver.Step(15);
            Assert.True(Vector3.Distance(stopped, hero.GetPosition()) < 0.01f);
        });
    }

    [Fact]
    public void TheFightShowsDamageNumbersHpBarsGoldPickupsDropsEquipmentAndTheLevelUp()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // The potion count is taken before entering, so that the one potion dropped in this
            // battle can be checked as an increase of one.
            int potions = SingletonObject<ItemManager>.GetInst().GetItemNum(48000007);
            ChallengeTests.EnterChallenge(0);
            GameDriver.Tap(HUD, "(Button)auto");
            // The wait ends once any damage number object exists in the scene.
            GameDriver.StepUntil(() => Object.FindObjectsOfType<Flyword_damage>().Length > 0);
            // At least four HP bars sit under the fightblood component at that point.
            Assert.True(GameDriver.Element("panel_ui_fightblood", "(DynamicComponent)fightblood").transform.childCount >= 4);

            // Fewer than three monsters left means kills have happened. The two extra frames let
            // the pickup label appear.
            GameDriver.StepUntil(() => SingletonObject<BattleScene>.GetInst().GetMonsterNum() < 3);
            GameDriver.Step(2);
            // The first pickup row shows X10, which matches the 10 gold each of these monsters
            // gives in the auto-sell test.
            Assert.Equal("X10", GameDriver.GridLabel("panel_ui_flyword", "(DynamicComponent)flyword", 0, "(Label)picknumber"));

            // The win screen can take up to 4000 frames. By then the hero is level 2 and holds one
            // more potion than before.
            GameDriver.StepUntil(() => SingletonObject<BattleResultWinMediator>.GetInst().IsOpen, 4000);
            Assert.Equal(2, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level);
            Assert.Equal(potions + 1, SingletonObject<ItemManager>.GetInst().GetItemNum(48000007));
            // the boss drops a purple necklace besides the potion
            Assert.Equal(4, SingletonObject<ItemManager>.GetInst().FindItem(30020001).Quality);
        });
    }

    [Fact]
    public void AutoSellSellsAPickedUpPieceOfATickedQualityAndKeepsTheOthers()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager data = SingletonObject<AvatarDataManager>.GetInst();
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // level 2 holds through the battle, so the boss's ring is priced as one made now
            data.LevelUp(2);
            // The battle settings are reached from the home pause screen. The ticks turn on
            // auto-sell and the blue quality, and screenClick closes the pause screen.
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            GameDriver.Tap("panel_ui_pause", "(Button)battlesetting");
            GameDriver.Tap("panel_ui_pause", "(Toggle)autosell");
            GameDriver.Tap("panel_ui_pause", "(Toggle)blue");
            GameDriver.Tap("panel_ui_pause", "(Button)back");
            GameDriver.Tap("panel_ui_pause", "(Button)screenClick");
            // The price is worked out before the battle, because after the battle the ring no
            // longer exists to be priced.
            int price = items.SellPrice(items.MapDropEquip(30030001, 3));
            // The gold balance is read after all setup, so the final assert counts only what the
            // battle adds.
            int gold = data.ForverData.Gold;

            ChallengeTests.EnterChallenge(0);
            ChallengeTests.FightInAuto();

            // The ring is gone because it was sold. The quality 4 necklace is kept, since only
            // blue was ticked.
            Assert.Null(items.FindItem(30030001));
            Assert.Equal(4, items.FindItem(30020001).Quality);
            // nine 10-gold monsters, the 50-gold boss, the first win's 500 and the ring
            Assert.Equal(gold + 140 + 500 + price, data.ForverData.Gold);
        });
    }

    [Fact]
    public void TheHerosGoldBonusRaisesWhatAKillGives()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // Builds a Cyan ring whose one extra attribute is the gold bonus, then equips it in
            // the ring slot. The bonus is read from the character card only after equipping, so it
            // includes the ring.
            ItemData ring = items.CreateSpecifiedEquip(30030001, (byte)eItemQuality.Cyan, 1, 0, new byte[] { (byte)eEquipAttr.ATTR_GETGOLD });
            items.AddEquip(ring);
            Assert.True(items.DoEquip(ring, (byte)eEquipType.Ring));
            double bonus = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_GETGOLD);

            ChallengeTests.EnterChallenge(0);
            // Gold is read after entering the challenge, so any change caught by the wait comes
            // from the fight.
            int gold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
            GameDriver.Tap(HUD, "(Button)auto");
            GameDriver.StepUntil(() => SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold != gold);
            // each kill of the 10-gold monsters gives 10 raised by the bonus (two may fall in one frame)
            int gained = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold - gold;
            // The gain must be a whole multiple of one kill's reward. For example, with a bonus of
            // 0.2 a kill gives (int)(10 × 1.2) = 12, so one kill gives 12 and two kills in the
            // same frame give 24, and both leave a remainder of 0.
            Assert.Equal(0, gained % (int)(10 * (1 + bonus)));
        });
    }

    [Fact]
    public void AHiredCompanionIsSummonedAndFightsButNotWhereTheMapForbidsSummoning()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            MercenaryManager mercenaries = SingletonObject<MercenaryManager>.GetInst();
            // Creates and hires a companion, then sets its Pos as the fight position so that this
            // companion is the one summoned.
            MercenaryData merc = mercenaries.CreateMercenary(60001, 0, false);
            Assert.True(mercenaries.EmployMercenary(merc, false));
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = merc.Pos;
            ChallengeTests.EnterChallenge(0);
            BattleScene battle = SingletonObject<BattleScene>.GetInst();

            GameDriver.StepUntil(() => battle.GetMercenary() != null);
            // The companion button shows only once a companion is in the battle.
            Assert.True(GameDriver.Element(HUD, "(Button)mercenary").activeSelf);
            // This waits up to 1800 frames for a kill. Auto stays off, so the kill does not come
            // from auto mode.
            GameDriver.StepUntil(() => SingletonObject<TriggerManager>.GetInst().KillMonsterNum() > 0, 1800);
            Assert.False(SingletonObject<Avatar>.GetInst().Trusteeship);

            GameDriver.Tap(HUD, "(Button)pause");
            // The battle is left through the pause screen's exit. The battle singleton is then
            // reused when entering challenge index 1.
            GameDriver.Tap("panel_ui_pause", "(Button)09exit");
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
            SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(1001);
            ChallengeTests.EnterChallenge(1);
            // After 60 frames challenge 1 still has no companion, and its button stays hidden.
            GameDriver.Step(60);
            Assert.Null(battle.GetMercenary());
            Assert.False(GameDriver.Element(HUD, "(Button)mercenary").activeSelf);
        });
    }

    [Fact]
    public void TheWinScreenRetriesOnRequestAndByItselfOnlyWhenAutoContinueIsOn()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ChallengeTests.EnterChallenge(0);
            ChallengeTests.FightInAuto();
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            // On this win screen "again" is shown and "next" is not.
            Assert.True(GameDriver.Element(ChallengeTests.WIN, "(Button)again").activeSelf);
            Assert.False(GameDriver.Element(ChallengeTests.WIN, "(Button)next").activeSelf);
            // With no auto-continue set, the win screen is still open after 1000 idle frames.
            GameDriver.Step(1000);
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);

            GameDriver.Tap(ChallengeTests.WIN, "(Button)again");
            // FightInAuto returns the type of the battle it fought, which here is Protect.
            Assert.Equal(eBattleType.Protect, ChallengeTests.FightInAuto());
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);

            // The battle setting "continue by itself" (settings screen) is on for the next win.
            SingletonObject<CGameConfig>.GetInst().FailContinue = true;
            GameDriver.Tap(ChallengeTests.WIN, "(Button)again");
            ChallengeTests.FightInAuto();
            // With FailContinue on, the game leaves the battle state by itself within 1000 frames
            // and then returns to it. The new battle's scene key is 2001, not a replay of the same
            // screen.
            GameDriver.StepUntil(() => GameDriver.State != eGameState.Battle, 1000);
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
            Assert.False(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            Assert.Equal(2001, (int)SingletonObject<BattleScene>.GetInst().SceneContent.Key);
        });
    }

    [Fact]
    public void ADefeatIsUndoneForFiftyDiamondsOnlyWhenThePlayerHasThem()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            data.SetChallengeSuccess(1001);
            ChallengeTests.EnterChallenge(2);
            // In this challenge the auto fight ends in a loss, returned as the Forver battle type,
            // with the hero dead.
            Assert.Equal(eBattleType.Forver, ChallengeTests.FightInAuto());
            Avatar hero = SingletonObject<Avatar>.GetInst();
            Assert.True(SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen);
            Assert.True(hero.IsDead());
            Assert.Equal("50", GameDriver.Label(ChallengeTests.LOSE, "(Label)reliveprice"));

            GameDriver.Tap(ChallengeTests.LOSE, "(Button)relive");
            // With no diamonds, tapping relive brings up a message box. Answering no leaves the
            // hero dead and the lose screen open.
            GameDriver.AnswerMessageBox(false);
            Assert.True(hero.IsDead());
            Assert.True(SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen);

            // The assert of 10 left means the balance was zero before this grant: 60 − 50 = 10.
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(60, false);
            GameDriver.Tap(ChallengeTests.LOSE, "(Button)relive");
            // Paying for relive revives the hero at once, closes the lose screen, reopens the
            // battle HUD and clears game over.
            Assert.False(hero.IsDead());
            Assert.Equal(10, data.Diamond);
            Assert.False(SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen);
            Assert.True(SingletonObject<BattleInfoMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<BattleScene>.GetInst().IsGameOver());

            // The revived fight loses again within 3000 frames. The two extra frames let the lose
            // screen settle before "again" is tapped.
            GameDriver.StepUntil(() => SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen, 3000);
            GameDriver.Step(2);
            GameDriver.Tap(ChallengeTests.LOSE, "(Button)again");
            // "Again" starts a fresh battle in which the hero is alive. Once that one is also
            // lost, the test leaves to the home screen.
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
            Assert.False(hero.IsDead());
            GameDriver.StepUntil(() => SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen, 3000);
            GameDriver.Step(2);
            ChallengeTests.ExitToHome(ChallengeTests.LOSE);
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void PausingByTheButtonOrByLeavingTheAppFreezesTheBattleUntilClosed()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ChallengeTests.EnterChallenge(0);
            TriggerManager trigger = SingletonObject<TriggerManager>.GetInst();
            // Sixty frames first, so that battle time is already running before the pause.
            GameDriver.Step(60);

            GameDriver.Tap(HUD, "(Button)pause");
            Assert.True(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
            float time = trigger.GetBattleTime();
            GameDriver.Step(30);
            // While paused, battle time does not move over 30 frames.
            Assert.Equal(time, trigger.GetBattleTime());
            GameDriver.Tap("panel_ui_pause", "(Button)screenClick");
            Assert.False(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
            GameDriver.Step(30);
            // After closing, 30 frames move battle time on by more than half a second.
            Assert.True(trigger.GetBattleTime() > time + 0.5f);

            // Sending OnApplicationPause to ClientMain acts as the app going to the background,
            // and the pause screen opens within two frames.
            GameObject.Find("ClientMain").SendMessage("OnApplicationPause", true);
            GameDriver.Step(2);
            Assert.True(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
            time = trigger.GetBattleTime();
            GameDriver.Step(30);
            Assert.Equal(time, trigger.GetBattleTime());
            GameDriver.Tap("panel_ui_pause", "(Button)screenClick");

            GameDriver.Tap(HUD, "(Button)auto");
            // Once the battle is over, leaving the app must not open the pause screen.
            GameDriver.StepUntil(() => SingletonObject<BattleScene>.GetInst().IsGameOver(), 3000);
            GameObject.Find("ClientMain").SendMessage("OnApplicationPause", true);
            GameDriver.Step(2);
            Assert.False(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void AHornTauntsTheMonstersNearbyAndACloneScrollLeavesAHalfStrongCloneForTenSeconds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // Adds one of each item. The later asserts tell them apart: using 47000012 taunts, and
            // using 47000011 leaves a Ghost.
            items.AddItem(47000011, 1);
            items.AddItem(47000012, 1);
            ChallengeTests.EnterChallenge(0);
            Avatar hero = SingletonObject<Avatar>.GetInst();
            BattleScene battle = SingletonObject<BattleScene>.GetInst();

            // The monster taken is the nearest enemy within a radius of 6 when the taunt item is
            // used.
            GameDriver.StepUntil(() => battle.GetNearestNpc(hero, eCheckNpcType.Emeny, 6f, 360f, false) != null);
            CBaseNpc monster = battle.GetNearestNpc(hero, eCheckNpcType.Emeny, 6f, 360f, false);
            Assert.True(items.UseItem(items.FindItem(47000012), 1));
            Assert.Equal(eActionState.BeTauntState, monster.GetCurrActState());
            // Under the taunt, the monster's current target is the hero object itself, not a copy.
            Assert.Same(hero, monster.CurrTarget);

            Assert.True(items.UseItem(items.FindItem(47000011), 1));
            CBaseNpc ghost = battle.GetNpcList().Find(npc => npc is Ghost);
            // The clone's max HP is half the hero's base max HP from OriginCard, truncated to
            // long. Buffs from the current card are not included.
            Assert.Equal((long)(hero.OriginCard.GetAttr(EnumAttr.ATTR_MAXHP) * 0.5), ghost.GetMaxHp());
            // The clone is still present and still has a transform after 270 frames. It must then
            // be gone within 60 more frames.
            GameDriver.Step(270);
            Assert.Contains(ghost, battle.GetNpcList());
            Assert.NotNull(ghost.GetTransform());
            GameDriver.StepUntil(() => !battle.GetNpcList().Contains(ghost), 60);
        });
    }

    [Fact]
    public void ASkillRunsItsScriptsWhenCastAndAPassiveOnMissesHitsBlowsTakenCriticalsAndKillsAtItsOdds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            SkillManager skills = SingletonObject<SkillManager>.GetInst();
            // SkillUp 21004 buffs on each trigger (scripts 6-10, 13-15; born: critical rate); 21005 has a hit script at odds 0.
            // Hero buffs: miss SHOUREN, hit RENZU, hit taken JINGLING, kill AIREN, critical WANGLING, skill1 cast CHONGZU, 21005 EMO.
            Assert.True(skills.LearnSkill(21004));
            Assert.True(skills.LearnSkill(21005));
            skills.GetSkill(21011).Level = 1;
            // A fixed seed, so the battle's rolls take the same course at every run.
            UnityEngine.Random.seed = 102;
            ChallengeTests.EnterChallenge(0);
            Avatar hero = SingletonObject<Avatar>.GetInst();

            // Under this seed, the first normal attack misses: the miss buff rises and the hit
            // buff stays zero.
            GameDriver.Tap(HUD, "(Button)joystick_normalattack");
            GameDriver.StepUntil(() => hero.NotInAction());
            Assert.True(HeroAttr(EnumAttr.ATTR_SHOUREN_ADD) > 0);
            Assert.Equal(0, HeroAttr(EnumAttr.ATTR_RENZU_ADD));
            GameDriver.Tap(HUD, "(Button)joystick_skill1");
            Assert.True(HeroAttr(EnumAttr.ATTR_CHONGZU_ADD) > 0);

            GameDriver.Tap(HUD, "(Button)auto");
            // The wait ends when the hit, hit-taken, kill and critical buffs have all appeared on
            // the hero, and the monster bits have reached 1 | 2 | 4 = 7.
            GameDriver.StepUntil(() => HeroAttr(EnumAttr.ATTR_RENZU_ADD) > 0 && HeroAttr(EnumAttr.ATTR_JINGLING_ADD) > 0
                && HeroAttr(EnumAttr.ATTR_AIREN_ADD) > 0 && HeroAttr(EnumAttr.ATTR_WANGLING_ADD) > 0 && MonsterScripts() == 7);
            // EMO belongs to 21005, whose hit script has odds 0, so it must stay zero through the
            // whole fight.
            Assert.Equal(0, HeroAttr(EnumAttr.ATTR_EMO_ADD));
        });
    }

    /// <summary>
    /// Static and never reset here, so bits gathered on earlier calls are kept even after the
    /// monster that carried them has left the list.
    /// </summary>
    private static int s_monsterScripts;

    /// <summary>The max MP buffs the hero's scripts have put on monsters so far: 1 hit, 2 critical, 4 struck back.</summary>
    private static int MonsterScripts()
    {
        foreach (CBaseNpc npc in SingletonObject<BattleScene>.GetInst().GetNpcList())
        {
            // Each monster's max MP is ORed into the total, and non-monsters add 0. For example, a
            // monster with 1 and another with 6 give 7 between them.
            s_monsterScripts |= npc is Monster ? npc.GetMaxMp() : 0;
        }
        return s_monsterScripts;
    }

    /// <summary>
    /// Reads the hero's CharacterCard, so the value includes buffs added during the fight, unlike
    /// the OriginCard used for the clone.
    /// </summary>
    private static double HeroAttr(EnumAttr attr)
    {
        return SingletonObject<Avatar>.GetInst().CharacterCard.GetAttr(attr);
    }
}
