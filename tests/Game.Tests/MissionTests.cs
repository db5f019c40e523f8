/*
 * Daily missions, mission refresh, mission progress, achievements and the seven-day sign-in, played
 * from the home screen's buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the game, reaches home and works the mission, achievement and sign-in screens
/// through their buttons, then checks the saved ForverData. The private helpers at the end replay
/// mission events, wait for the mission cards to be rebuilt and find UI elements by panel and name.
/// </summary>
public class MissionTests
{
    [Fact]
    public void CompletedMissionIsClaimedFromItsCardForItsRewards()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // The starting list holds ten missions, and building a set of their IDs shows that no
            // ID appears twice.
            Assert.Equal(10, forver.MissionList.Count);
            Assert.Equal(10, new HashSet<int>(forver.MissionList.ConvertAll(m => m.MissionID)).Count);
            MissionData first = forver.MissionList[0];
            int quality = first.Quality;
            Complete(first);
            OpenMissions();
            Assert.True(CardButton(0).activeSelf);
            int gold = forver.Gold;
            int lottery = forver.LotteryMoney;

            CardButton(0).SendMessage("OnClick");
            GameDriver.Step(2);

            int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
            // The gold reward is 100 × level × quality², and the lottery reward is quality. For
            // example, at level 1 a quality-2 mission adds 400 gold and 2 lottery money.
            Assert.Equal(gold + 100 * level * quality * quality, forver.Gold);
            Assert.Equal(lottery + quality, forver.LotteryMoney);
            // A claimed mission leaves the list, and MissionNum counts the claims.
            Assert.Equal(9, forver.MissionList.Count);
            Assert.DoesNotContain(first, forver.MissionList);
            Assert.Equal(1, forver.MissionNum);
        });
    }

    [Fact]
    public void UnfinishedMissionHidesItsClaimAndTheTenthClaimGivesTheBoxAndNewMissions()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            OpenMissions();
            // An unfinished mission's card keeps its claim button hidden.
            Assert.False(CardButton(0).activeSelf);
            // The screen is closed here so that OpenMissions builds the cards again after every
            // mission has been completed.
            GameDriver.Tap("panel_ui_mission", "(Button)back");
            foreach (MissionData mission in forver.MissionList)
            {
                Complete(mission);
            }
            // This snapshot is used later to prove that none of the old missions come back in the
            // new set.
            List<MissionData> old = new List<MissionData>(forver.MissionList);
            OpenMissions();

            // Card 0 is tapped each time because every claim removes that mission and moves the
            // next one to the front. Item 43000018 stays at zero before each of the ten claims.
            for (int i = 0; i < 10; i++)
            {
                Assert.True(CardButton(0).activeSelf);
                Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(43000018));
                CardButton(0).SendMessage("OnClick");
                GameDriver.Step(2);
                WaitForCards();
            }

            // Only the tenth claim gives item 43000018. It also sets MissionNum back to zero and
            // deals ten fresh missions with no progress.
            Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(43000018));
            Assert.Equal(0, forver.MissionNum);
            Assert.Equal(10, forver.MissionList.Count);
            Assert.All(forver.MissionList, m => Assert.DoesNotContain(m, old));
            Assert.All(forver.MissionList, m => Assert.Equal(0, m.Process));
            Assert.False(CardButton(0).activeSelf);
        });
    }

    [Fact]
    public void RefreshIsRefusedWithoutFiftyDiamondsAndRerollsTheMissionsForThem()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager avatar = SingletonObject<AvatarDataManager>.GetInst();
            MissionData first = avatar.ForverData.MissionList[0];
            Complete(first);
            OpenMissions();

            // With too few diamonds, refresh opens the message box and leaves the list unchanged.
            // Cancel closes the box.
            GameDriver.Tap("panel_ui_mission", "(Button)refresh");
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Same(first, avatar.ForverData.MissionList[0]);
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_cancel");

            avatar.AddDiamond(60, false);
            GameDriver.Tap("panel_ui_mission", "(Button)refresh");
            WaitForCards();

            // After 60 diamonds are added, a balance of 10 matches a refresh that takes 50.
            Assert.Equal(10, avatar.ForverData.Diamond);
            Assert.Equal(10, avatar.ForverData.MissionList.Count);
            Assert.DoesNotContain(first, avatar.ForverData.MissionList);
            Assert.All(avatar.ForverData.MissionList, m => Assert.Equal(0, m.Process));
            Assert.False(CardButton(0).activeSelf);
        });
    }

    [Fact]
    public void WonBattleMovesTheMissionsAndTheClearAchievementOn()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // This copy keeps the mission objects that were dealt before the battle, so each one
            // can be checked afterwards.
            List<MissionData> missions = new List<MissionData>(forver.MissionList);
            Assert.All(missions, m => Assert.Equal(0, m.Process));

            ChallengeTests.EnterChallenge(0);
            GameDriver.Tap("panel_ui_battle", "(Button)auto");
            // Auto play runs the battle. The test steps until the win screen opens, for at most
            // 4000 steps.
            GameDriver.StepUntil(() => SingletonObject<BattleResultWinMediator>.GetInst().IsOpen, 4000);

            // challenge 1001: nine monsters 50001 and the boss 50002
            foreach (MissionData mission in missions)
            {
                MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(mission.MissionID);
                // Expected progress depends on the mission type. KillMonsterNum counts all ten
                // kills. KillMonster counts the nine matching kills, capped at its target of 3 ×
                // quality, so quality 2 gives 6 and quality 4 gives 9. LuckyLottery is not moved
                // by a battle. Every other type advances by one.
                switch ((eMissionType)content.CompleteCondition)
                {
                    case eMissionType.KillMonsterNum:
                        Assert.Equal(10, mission.Process);
                        break;
                    case eMissionType.KillMonster:
                        Assert.Equal(Mathf.Min(9, 3 * mission.Quality), mission.Process);
                        break;
                    case eMissionType.LuckyLottery:
                        Assert.Equal(0, mission.Process);
                        break;
                    default:
                        Assert.Equal(1, mission.Process);
                        break;
                }
            }
            // Winning the challenge completes achievement 1002.
            Assert.True(SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(1002));

            GameDriver.Tap("panel_ui_battleresult_win", "(Button)exit");
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
            // The extra steps let the home screen update its badges. The mission badge shows
            // exactly when at least one mission is complete.
            GameDriver.Step(5);
            bool anyDone = missions.Exists(m => SingletonObject<MissionManager>.GetInst().IsMissionCompleted(m.MissionID));
            Assert.Equal(anyDone, GameDriver.Element("panel_ui_home", "(Sprite)missionnew").activeSelf);
            Assert.True(GameDriver.Element("panel_ui_home", "(Sprite)achievenew").activeSelf);
        });
    }

    [Fact]
    public void ReachedAchievementIsClaimedOnceAndAnUnreachedOneGivesNothing()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Adding 250 exp raises the avatar to level 2.
            SingletonObject<AvatarDataManager>.GetInst().AddExp(250, false);
            Assert.Equal(2, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level);

            GameDriver.Tap("panel_ui_home", "(Button)achieve");
            // Each row's label shows current/target, so the level achievement reads 2/2 and the
            // challenge achievement reads 0/1001.
            Assert.Equal("2/2", AchieveRow(0).Find("(Label)process").GetComponent<UILabel>().text);
            Assert.Equal("0/1001", AchieveRow(1).Find("(Label)process").GetComponent<UILabel>().text);
            // the second row (win challenge 1001) is not reached; the first is taken once
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // Tapping the unreached row gives nothing. The reached row is tapped twice, but it
            // pays only one item 44000001 and sets IsGetAward.
            AchieveRow(1).Find("(Button)award").gameObject.SendMessage("OnClick");
            AchieveRow(0).Find("(Button)award").gameObject.SendMessage("OnClick");
            AchieveRow(0).Find("(Button)award").gameObject.SendMessage("OnClick");
            GameDriver.Step(2);

            Assert.Equal(1, items.GetItemNum(44000001));
            Assert.Equal(0, items.GetItemNum(44000031));
            Assert.True(SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList[0].IsGetAward);
            GameDriver.Tap("panel_ui_achieve", "(Button)back");
            // Once the award is taken, the home achievement badge goes away.
            Assert.False(GameDriver.Element("panel_ui_home", "(Sprite)achievenew").activeSelf);
        });
    }

    [Fact]
    public void SignInGivesTodaysRewardOnce()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // A fresh save starts on sign-in day 1 with the sign badge showing.
            Assert.Equal(1, forver.SignInDay);
            Assert.True(GameDriver.Element("panel_ui_home", "(Sprite)signnew").activeSelf);
            int gold = forver.Gold;

            // Opening, closing and reopening the screen means the checks below run on a screen
            // that has been opened again.
            GameDriver.Tap("panel_ui_home", "(Button)sign");
            GameDriver.Tap("panel_ui_signin", "(Button)back");
            GameDriver.Tap("panel_ui_home", "(Button)sign");
            // DaySlot returns the first child of its parent, and that parent holds exactly one
            // child.
            Assert.Equal(1, DaySlot(1).parent.childCount);
            // Two taps on today's element pay 1000 gold only once and set HasSignIn to 1.
            SignElement(1).SendMessage("OnClick");
            SignElement(1).SendMessage("OnClick");
            GameDriver.Step(2);

            Assert.Equal(gold + 1000, forver.Gold);
            Assert.Equal(1, forver.HasSignIn);
            Assert.True(DaySlot(1).Find("(Sprite)signed").gameObject.activeSelf);
            GameDriver.Tap("panel_ui_signin", "(Button)back");
            Assert.False(GameDriver.Element("panel_ui_home", "(Sprite)signnew").activeSelf);
        });
    }

    [Fact]
    public void SignInDayMovesOnOnlyOnANewDayAfterASignAndTheTopUpComesOnDaySix()
    {
        GameDriver.NewSaveFolder();
        // Each Fresh block restarts the game on the save folder created above, so the day counters
        // carry over from one block to the next.
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Assert.Equal(1, SingletonObject<AvatarDataManager>.GetInst().ForverData.SignInDay);
            // The day changes without a sign, so the next run still offers day 1.
            NextDay();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            Assert.Equal(1, forver.SignInDay);
            GameDriver.Tap("panel_ui_home", "(Button)sign");
            // Tapping day 2 before day 1 is signed does nothing. Only today's element signs.
            SignElement(2).SendMessage("OnClick");
            Assert.Equal(0, forver.HasSignIn);
            SignElement(1).SendMessage("OnClick");
            Assert.Equal(1, forver.HasSignIn);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            List<ItemData> bag = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
            int equips = bag.FindAll(i => i.ItemID == 30010001).Count;
            // Signing day 2 adds one piece of equipment 30010001 to the bag.
            Assert.Equal(2, SignToday());
            Assert.Equal(equips + 1, bag.FindAll(i => i.ItemID == 30010001).Count);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Assert.Equal(2, SingletonObject<AvatarDataManager>.GetInst().ForverData.SignInDay);
            NextDay();
        });
        // Each run signs the offered day and then moves the date on, which covers days 3 to 6.
        for (int day = 3; day <= 6; day++)
        {
            GameDriver.Fresh(() =>
            {
                GameDriver.StartToHome();
                // On day six, hero 10113 is already unlocked. Tapping top-up twice gives only one
                // item 43000017, and then the top-up button hides.
                if (SignToday() == 6)
                {
                    Assert.False(SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(10113));
                    GameDriver.Tap("panel_ui_signin", "(Button)fillup");
                    GameDriver.Tap("panel_ui_signin", "(Button)fillup");
                    Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(43000017));
                    Assert.False(GameDriver.Element("panel_ui_signin", "(Button)fillup").activeSelf);
                }
                NextDay();
            });
        }
    }

    /// <summary>Opens the sign-in screen from home and signs the day it offers; the top-up shows from day six.</summary>
    private static int SignToday()
    {
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int today = forver.SignInDay;
        Assert.Equal(0, forver.HasSignIn);
        GameDriver.Tap("panel_ui_home", "(Button)sign");
        // The top-up button shows exactly when the offered day is 6 or later.
        Assert.Equal(today >= 6, GameDriver.Element("panel_ui_signin", "(Button)fillup").activeSelf);
        SignElement(today).SendMessage("OnClick");
        GameDriver.Step(2);
        Assert.Equal(1, forver.HasSignIn);
        return today;
    }

    /// <summary>The saved day of the last day change is another day than today, as after midnight.</summary>
    private static void NextDay()
    {
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        // Day % 28 + 1 always lands in 1 to 28 and never equals today's day number. For example,
        // the 5th gives 6, the 28th gives 1 and the 31st gives 4.
        forver.SignDay = (byte)(System.DateTime.Now.Day % 28 + 1);
        // The steps give the game time to notice the changed day.
        GameDriver.Step(2);
    }

    private static Transform DaySlot(int day)
    {
        // A day's slot is the first child of the dynamic component named signin plus the day
        // number.
        return GameDriver.Element("panel_ui_signin", "(DynamicComponent)signin" + day).transform.GetChild(0);
    }

    /// <summary>What a tap on the day signs with: the item day itself, the equipment's button or the hero's picture.</summary>
    private static GameObject SignElement(int day)
    {
        byte type = HolderManager.m_SignInHolder.GetStaticInfo(day).SignType;
        // SignType 1 uses the slot itself, SignType 2 uses its sign button, and any other type
        // uses its icon texture.
        return type == 1 ? DaySlot(day).gameObject : DaySlot(day).Find(type == 2 ? "(Button)sign" : "(Texture)icon").gameObject;
    }

    private static Transform AchieveRow(int index)
    {
        // Achievement rows are the children of the achieve component, in display order.
        return GameDriver.Element("panel_ui_achieve", "(DynamicComponent)achieve").transform.GetChild(index);
    }

    /// <summary>Plays the events that finish the mission, the way battles report them.</summary>
    private static void Complete(MissionData mission)
    {
        MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(mission.MissionID);
        eMissionType type = (eMissionType)content.CompleteCondition;
        // Most types need one event. KillMonster repeats CompleteArg[1] × quality times, while
        // KillMonsterNum and LuckyLottery repeat CompleteArg[0] × quality times. For example, a
        // KillMonster mission with CompleteArg[1] = 3 and quality 2 gets six events.
        int times = 1;
        if (type == eMissionType.KillMonster)
        {
            times = content.CompleteArg[1] * mission.Quality;
        }
        else if (type == eMissionType.KillMonsterNum || type == eMissionType.LuckyLottery)
        {
            times = content.CompleteArg[0] * mission.Quality;
        }
        for (int i = 0; i < times; i++)
        {
            // Each event passes CompleteArg[0] as its argument, the same way a battle report
            // would.
            SingletonObject<MissionManager>.GetInst().UpdateMission(type, content.CompleteArg[0]);
        }
    }

    private static void OpenMissions()
    {
        GameDriver.Tap("panel_ui_home", "(Button)mission");
        WaitForCards();
    }

    private static void WaitForCards()
    {
        MissionMediator missions = SingletonObject<MissionMediator>.GetInst();
        // The screen shows at most six cards, so nine missions give 6 cards and three missions
        // give 3.
        int cards = Mathf.Min(6, SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList.Count);
        GameDriver.Step(2);
        // The wait ends only when the card count matches and the UI is no longer locked, so taps
        // land on finished cards.
        GameDriver.StepUntil(() => missions.MissionDynamic.GetList().Count == cards && !SingletonObject<UIManager>.GetInst().IsLocked);
    }

    private static GameObject CardButton(int index)
    {
        List<CPanel> cards = SingletonObject<MissionMediator>.GetInst().MissionDynamic.GetList();
        // The claim button is looked up under the card's element object.
        return cards[index].ElementObj.transform.Find("(Button)getaward").gameObject;
    }
}
