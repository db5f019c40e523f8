/*
 * The challenge board of the challenge NPC and the battles it starts: protect modes with their
 * first award, tower floors and attempts, the forever fight and its resets; exploration entries
 * from the book of fate, and the phantom map item.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the real game through GameDriver and checks each challenge feature from the board's
/// labels and buttons and from the saved values in ForverData and AvatarData. Each test begins at
/// Home in its own save folder.
/// </summary>
public class ChallengeTests
{
    /// <summary>
    /// These are panel root names that GameObject.Find looks up. Element throws if the named panel
    /// is not open, so a lookup on one of them also checks that the panel is up.
    /// </summary>
    internal const string BOARD = "panel_ui_challenge";
    internal const string HUD = "panel_ui_battle";
    internal const string WIN = "panel_ui_battleresult_win";
    internal const string LOSE = "panel_ui_battleresult_lose";

    [Fact]
    public void TheChallengeNpcOpensTheBoardWithProtectOpenAndTowerAndForeverLockedBehindIt()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenBoard();

            // Entries are read by child order of the board grid: 0 is the protect entry, 1 the
            // tower and 2 the forever fight, the same indexes the other tests use.
            Assert.Equal("Trial Field", Label(Entry(0), "(Label)title"));
            Assert.Equal("Progress: 0 / 3", Label(Entry(0), "(Label)process"));
            Assert.True(Child(Entry(0), "(Button)start").activeInHierarchy);
            Assert.Equal("Tower of Trials", Label(Entry(1), "(Label)title"));
            // Start is hidden rather than disabled, which is why the lock checks use
            // activeInHierarchy.
            Assert.False(Child(Entry(1), "(Button)start").activeInHierarchy);
            Assert.False(Child(Entry(2), "(Button)start").activeInHierarchy);

            GameDriver.Tap(BOARD, "(Button)back");
            Assert.False(SingletonObject<ChallengeMediator>.GetInst().IsOpen);
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void AProtectWinGrantsTheFirstAwardOnceAndUnlocksTheHarderModeAndTheTower()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            OpenBoard();
            // Mode 1 is locked until mode 0 has been won once. The test picks mode 0 again before
            // starting, so the fight runs in the open mode.
            PickMode(1);
            Assert.Equal("Locked", Label(Entry(0), "(Label)locked"));
            Assert.False(Child(Entry(0), "(Button)start").activeInHierarchy);
            PickMode(0);

            TapEntry(0, "(Button)start");
            // The first wait is for the battle state. After that the HUD is read, and the second
            // wait lasts until the first wave is shown.
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
            Assert.Equal("3000 / 3000", GameDriver.Label(HUD, "(Label)cityhp"));
            GameDriver.StepUntil(() => GameDriver.Label(HUD, "(Label)currwave").Contains("1 / 50"));
            // The battle is already running, so FightInAuto's own wait for the battle state passes
            // at once.
            Assert.Equal(eBattleType.Protect, FightInAuto());
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            // The first win leaves Diamond at 20. The second win below leaves it at 20 again,
            // which is what shows the award is paid only once.
            Assert.Equal(20, data.Diamond);
            Assert.Equal(0, data.GetBattleData(1001).First);
            int gold = data.Gold;
            ExitToHome(WIN);

            OpenBoard();
            Assert.True(Child(Entry(1), "(Button)start").activeInHierarchy);
            // The tower and forever entries (1 and 2) show Start only after this protect win.
            Assert.True(Child(Entry(2), "(Button)start").activeInHierarchy);
            PickMode(1);
            Assert.True(Child(Entry(0), "(Button)start").activeInHierarchy);
            PickMode(0);
            TapEntry(0, "(Button)start");
            FightInAuto();
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            Assert.Equal(20, data.Diamond);
            Assert.True(data.Gold - gold < 500);
        });
    }

    [Fact]
    public void ALostProtectFightKeepsItsWaveForTheNextFightUntilTheWavesAreReset()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            EnterChallenge(0);
            GameDriver.Tap(HUD, "(Button)auto");
            // Auto is switched on only until wave 2 shows. That makes the lost fight end at a
            // known wave.
            GameDriver.StepUntil(() => GameDriver.Label(HUD, "(Label)currwave").Contains("2 / 50"));
            // Auto off, the hero walks away from the fight and leaves the guarded NPC to the monsters.
            GameDriver.Tap(HUD, "(Button)auto");
            GameObject stick = GameDriver.Element(HUD, "bottomleft/NguiJoystick");
            stick.SendMessage("OnPress", true);
            // The stick is dragged straight down and held for 60 frames, which is two seconds at
            // GameDriver.FRAME. The press is then released so the hero stops.
            stick.SendMessage("OnDrag", new Vector2(0f, -100f));
            GameDriver.Step(60);
            stick.SendMessage("OnPress", false);
            // The wait is widened to 6000 frames from StepUntil's default of 3000, because the
            // loss depends on the monsters reaching the NPC.
            GameDriver.StepUntil(() => SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen, 6000);
            GameDriver.Step(2);
            Assert.True(SingletonObject<BattleScene>.GetInst().ProtectNpc.IsDead());
            // A lost protect fight offers no revive on the lose screen.
            Assert.False(GameDriver.Element(LOSE, "(Button)relive").activeSelf);
            ExitToHome(LOSE);

            OpenBoard();
            Assert.Equal("Progress: 2 / 3", Label(Entry(0), "(Label)process"));
            Assert.True(Child(Entry(0), "(Button)reset").activeSelf);
            TapEntry(0, "(Button)start");
            // The wave is read once monsters are out, so the fight has begun from the kept wave 2
            // rather than from wave 1.
            GameDriver.StepUntil(() => SingletonObject<BattleScene>.GetInst().GetMonsterNum() > 0);
            Assert.Equal(2, SingletonObject<TriggerManager>.GetInst().byCurrWave);
            GameDriver.Tap(HUD, "(Button)pause");
            // Leaving through the pause menu goes straight to Home without a result screen.
            GameDriver.Tap("panel_ui_pause", "(Button)09exit");
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);

            OpenBoard();
            TapEntry(0, "(Button)reset");
            // The reset takes effect only after the confirmation, and it clears the progress back
            // to 0 / 3 and hides the reset button.
            GameDriver.AnswerMessageBox(true);
            Assert.Equal("Progress: 0 / 3", Label(Entry(0), "(Label)process"));
            Assert.False(Child(Entry(0), "(Button)reset").activeSelf);
        });
    }

    [Fact]
    public void TowerWinsClimbTheFloorsAndSpentAttemptsAreBoughtForRisingDiamonds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // This is set before OpenBoard, so the board is built from the changed data.
            data.SetChallengeSuccess(1001);
            OpenBoard();
            Assert.Equal("Floor 1", Label(Entry(1), "(Label)floor"));
            Assert.False(Child(Entry(1), "(Button)next").activeSelf);

            TapEntry(1, "(Button)start");
            Assert.Equal(eBattleType.Tower, FightInAuto());
            // One win leaves TowerFloor at 1 and TowerNum at 2. After the third win it is
            // TowerFloor 2 and TowerNum 0, so each win takes one attempt.
            Assert.Equal(1, data.TowerFloor);
            Assert.Equal(2, data.TowerNum);
            GameDriver.Tap(WIN, "(Button)next");
            Assert.Equal(eBattleType.Tower, FightInAuto());
            Assert.Equal(2002, SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
            GameDriver.Tap(WIN, "(Button)next");
            FightInAuto();
            Assert.Equal(2, data.TowerFloor);
            Assert.Equal(0, data.TowerNum);

            GameDriver.Tap(WIN, "(Button)again");
            // With no attempts left, confirming Again buys nothing and TowerNum stays 0. A further
            // message box then comes up and is cancelled.
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(0, data.TowerNum);
            GameDriver.AnswerMessageBox(false);
            // After 50 diamonds are added, the buy goes through. It leaves TowerNum at 1 and
            // Diamond at 30.
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(50, false);
            GameDriver.Tap(WIN, "(Button)again");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(1, data.TowerNum);
            Assert.Equal(30, data.Diamond);
            ExitToHome(WIN);

            OpenBoard();
            Assert.Equal("Floor 1", Label(Entry(1), "(Label)floor"));
            TapEntry(1, "(Button)next");
            Assert.Equal("Floor 2", Label(Entry(1), "(Label)floor"));
            TapEntry(1, "(Button)next");
            Assert.Equal("Floor 3", Label(Entry(1), "(Label)floor"));
            Assert.False(Child(Entry(1), "(Button)next").activeSelf);
            TapEntry(1, "(Button)start");
            FightInAuto();
            // The win on Floor 3 spends the bought attempt, so TowerNum goes from 1 to 0.
            Assert.Equal(0, data.TowerNum);
            ExitToHome(WIN);
            OpenBoard();
            TapEntry(1, "(Button)start");
            // Confirming here changes nothing: TowerNum stays 0, Diamond stays 30 and the game
            // stays at Home. So this buy does not take place.
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(0, data.TowerNum);
            Assert.Equal(30, data.Diamond);
            Assert.Equal(eGameState.Home, GameDriver.State);
        });
    }

    [Fact]
    public void TheForeverFightKeepsTheFloorsClearedAndResetsThemOnlyAsOftenAsAllowed()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            data.SetChallengeSuccess(1001);
            OpenBoard();
            // The label shows ForverFloor plus one. ForverFloor 0 reads Floor 1, and 2 reads Floor
            // 3.
            Assert.Equal("Floor 1", Label(Entry(2), "(Label)forver_floor"));
            TapEntry(2, "(Button)resetforver");
            // While the floor is still at the start, a reset tap opens no message box.
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);

            TapEntry(2, "(Button)start");
            Assert.Equal(eBattleType.Forver, FightInAuto());
            // The forever fight ends on the lose screen, yet the two floors it cleared stay saved.
            Assert.True(SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen);
            Assert.Equal(2, data.ForverFloor);
            ExitToHome(LOSE);

            OpenBoard();
            Assert.Equal("Floor 3", Label(Entry(2), "(Label)forver_floor"));
            TapEntry(2, "(Button)resetforver");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(0, data.ForverFloor);
            // ResetForver counts resets that have been used. Once it is 1, a later reset tap with
            // floors cleared opens no box and leaves ForverFloor at 2.
            Assert.Equal(1, data.ResetForver);
            Assert.Equal("Floor 1", Label(Entry(2), "(Label)forver_floor"));

            TapEntry(2, "(Button)start");
            FightInAuto();
            Assert.Equal(2, data.ForverFloor);
            ExitToHome(LOSE);
            OpenBoard();
            TapEntry(2, "(Button)resetforver");
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Equal(2, data.ForverFloor);
        });
    }

    [Fact]
    public void AnExplorationFromTheBookOfFateCostsATryAndIsGoneOnceWon()
    {
        // The folder is made once, and the two Fresh runs share it. Run would give each run a new,
        // empty folder.
        GameDriver.NewSaveFolder();
        // Neither body captures locals, as Fresh requires. Whatever the second run needs has to
        // come from the save folder.
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(25);
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            // The book brings an exploration or the secret merchant, half the time each.
            items.AddItem(47000010, 1);
            // The seed makes the first Random.Range(0, 10000) fall in [0, 5000), which is the half
            // that brings the exploration.
            UnityEngine.Random.seed = GameDriver.SeedRolling(10000, 0, 5000);
            Assert.True(items.UseItem(items.FindItem(47000010), 1));
            Assert.NotNull(hero.GetTanxianData(1));
            GameDriver.StepUntil(() => SingletonObject<PopFrameMediator>.GetInst().IsOpen, 60);
            // The name is wrapped in NGUI colour tags. The regex accepts any colour code before
            // [-].
            Assert.Matches(@"^A new expedition was found: \[\w+\]Lost Ruins\[-\]!$", GameDriver.Label("panel_ui_messagebox", "(Label)msg_text"));
            // The save queue is drained before the run ends, so the restart finds the exploration
            // entry.
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            // The exploration comes back from the save with 2 tries. Start spends one (2 to 1)
            // before the fight, and a win removes the entry, so GetTanxianData returns null.
            Assert.Equal(2, hero.GetTanxianData(1).Times);
            GameDriver.Tap("panel_ui_home", "(Button)tanxian");
            Assert.True(SingletonObject<TanxianMediator>.GetInst().IsOpen);
            Assert.Equal("Defeat the ruin guards.", GameDriver.Element("panel_ui_tanxian", "(Label)target").GetComponent<UILabel>().text);

            GameDriver.Tap("panel_ui_tanxian", "(Button)start");
            Assert.Equal(1, hero.GetTanxianData(1).Times);
            Assert.Equal(eBattleType.Challenge, FightInAuto());
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            Assert.Null(hero.GetTanxianData(1));
            ExitToHome(WIN);
        });
    }

    [Fact]
    public void APhantomMapRollsItsAffixesAndUsingItEntersItsBattleWithThemApplied()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            ItemData map = items.AddItem(42000001, 1);
            // The map item carries its 2 rolled attributes as soon as it is added, before it is
            // used.
            Assert.Equal(2, map.ItemAttrCount);

            items.UseItem(map, 1);
            // Using the map asks for confirmation, and the battle starts only after OK. The item
            // count then drops to 0.
            GameDriver.AnswerMessageBox(true);
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
            GameDriver.Step(5);
            Assert.Equal(eBattleType.PhypleMap, SingletonObject<BattleScene>.GetInst().BattleType);
            Assert.Equal(0, items.GetItemNum(42000001));
            Avatar avatar = SingletonObject<Avatar>.GetInst();
            // The bonus is read in ten-thousandths. For example, a value of 1500 gives 0.15, so an
            // origin attack of 200 should show 230 on the character card, within 0.01.
            double bonus = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData[1] / 10000.0;
            double attack = avatar.OriginCard.GetAttr(EnumAttr.ATTR_ATTACK);
            Assert.Equal(attack * (1 + bonus), avatar.CharacterCard.GetAttr(EnumAttr.ATTR_ATTACK), 0.01);

            FightInAuto();
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            ExitToHome(WIN);
        });
    }

    internal static void OpenBoard()
    {
        // This walks to NPC 3007 and steps frames until the challenge mediator reports that it is
        // open.
        GameDriver.WalkToNpc(3007, () => SingletonObject<ChallengeMediator>.GetInst().IsOpen);
    }

    internal static GameObject Entry(int index)
    {
        // The index counts children of the grid's content in their order under it.
        return GameDriver.Element(BOARD, "(DynamicComponent)content").transform.GetChild(index).gameObject;
    }

    internal static GameObject Child(GameObject item, string path)
    {
        return item.transform.Find(path).gameObject;
    }

    internal static string Label(GameObject item, string path)
    {
        return GameDriver.Text(Child(item, path));
    }

    internal static void TapEntry(int index, string button)
    {
        // The tap goes to the element under the index-th child of the same grid that Entry reads.
        GameDriver.TapGridElement(BOARD, "(DynamicComponent)content", index, button);
    }

    /// <summary>From Home: the challenge NPC's board, Start on an entry, and the battle up.</summary>
    internal static void EnterChallenge(int index)
    {
        OpenBoard();
        TapEntry(index, "(Button)start");
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
        // The extra frames let the battle set up its HUD before the caller taps or reads it.
        GameDriver.Step(5);
    }

    /// <summary>Picks a protect mode in the entry's drop-down list, as the list does on a choice.</summary>
    private static void PickMode(int mode)
    {
        UIPopupList list = Child(Entry(0), "(PopupList)selectmode").GetComponent<UIPopupList>();
        // Setting value on the list is how NGUI reports a choice. The two frames that follow let
        // the board rebuild.
        list.value = list.items[mode];
        GameDriver.Step(2);
    }

    /// <summary>Waits for the battle, switches the hero to auto (it stays on from battle to battle) and
    /// fights until a result screen is up.</summary>
    internal static eBattleType FightInAuto()
    {
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
        GameDriver.Step(5);
        // Tapping auto toggles it. It is tapped only while off, so that an earlier battle's
        // setting is not switched back off.
        if (!SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            GameDriver.Tap(HUD, "(Button)auto");
        }
        // The result wait allows 6000 frames, twice StepUntil's default, because a whole fight
        // runs inside it.
        GameDriver.StepUntil(() => SingletonObject<BattleResultWinMediator>.GetInst().IsOpen || SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen, 6000);
        GameDriver.Step(2);
        // The battle type is read while the result screen is still up, before any exit.
        return SingletonObject<BattleScene>.GetInst().BattleType;
    }

    internal static void ExitToHome(string resultPanel)
    {
        GameDriver.Tap(resultPanel, "(Button)exit");
        // The five frames after the Home state give Home time to settle before the next NPC walk
        // or board read.
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
        GameDriver.Step(5);
    }
}
