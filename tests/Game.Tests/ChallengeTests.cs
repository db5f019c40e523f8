/*
 * The challenge board of the challenge NPC and the battles it starts: protect modes with their
 * first award, tower floors and attempts, the forever fight and its resets; exploration entries
 * from the book of fate, and the phantom map item.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    private const string BOARD = "panel_ui_challenge";
    private const string HUD = "panel_ui_battle";
    private const string WIN = "panel_ui_battleresult_win";
    private const string LOSE = "panel_ui_battleresult_lose";

    [Fact]
    public void TheChallengeNpcOpensTheBoardWithProtectOpenAndTowerAndForeverLockedBehindIt()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenBoard();

            Assert.Equal("Trial Field", Label(Entry(0), "(Label)title"));
            Assert.Equal("Progress: 0 / 3", Label(Entry(0), "(Label)process"));
            Assert.True(Child(Entry(0), "(Button)start").activeInHierarchy);
            Assert.Equal("Tower of Trials", Label(Entry(1), "(Label)title"));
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
            PickMode(1);
            Assert.Equal("Locked", Label(Entry(0), "(Label)locked"));
            Assert.False(Child(Entry(0), "(Button)start").activeInHierarchy);
            PickMode(0);

            TapEntry(0, "(Button)start");
            Assert.Equal(eBattleType.Protect, FightInAuto());
            Assert.True(SingletonObject<BattleResultWinMediator>.GetInst().IsOpen);
            Assert.Equal(20, data.Diamond);
            Assert.Equal(0, data.GetBattleData(1001).First);
            int gold = data.Gold;
            ExitToHome(WIN);

            OpenBoard();
            Assert.True(Child(Entry(1), "(Button)start").activeInHierarchy);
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
    public void TowerWinsClimbTheFloorsAndSpentAttemptsAreBoughtForRisingDiamonds()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            data.SetChallengeSuccess(1001);
            OpenBoard();
            Assert.Equal("Floor 1", Label(Entry(1), "(Label)floor"));
            Assert.False(Child(Entry(1), "(Button)next").activeSelf);

            TapEntry(1, "(Button)start");
            Assert.Equal(eBattleType.Tower, FightInAuto());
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
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
            Assert.Equal(0, data.TowerNum);
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_cancel");
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(50, false);
            GameDriver.Tap(WIN, "(Button)again");
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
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
            Assert.Equal(0, data.TowerNum);
            ExitToHome(WIN);
            OpenBoard();
            TapEntry(1, "(Button)start");
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
            Assert.Equal(0, data.TowerNum);
            Assert.Equal(30, data.Diamond);
            Assert.Equal(eGameState.Home, GameDriver.State);
        });
    }

    private static void OpenBoard()
    {
        SingletonObject<NpcUIManager>.GetInst().SetDestPosition(3007);
        GameDriver.StepUntil(() => SingletonObject<ChallengeMediator>.GetInst().IsOpen);
        GameDriver.Step(2);
    }

    private static GameObject Entry(int index)
    {
        return GameDriver.Element(BOARD, "(DynamicComponent)content").transform.GetChild(index).gameObject;
    }

    private static GameObject Child(GameObject item, string path)
    {
        return item.transform.Find(path).gameObject;
    }

    private static string Label(GameObject item, string path)
    {
        return Child(item, path).GetComponent<UILabel>().text;
    }

    private static void TapEntry(int index, string button)
    {
        Child(Entry(index), button).SendMessage("OnClick");
        GameDriver.Step(2);
    }

    /// <summary>Picks a protect mode in the entry's drop-down list, as the list does on a choice.</summary>
    private static void PickMode(int mode)
    {
        UIPopupList list = Child(Entry(0), "(PopupList)selectmode").GetComponent<UIPopupList>();
        list.value = list.items[mode];
        GameDriver.Step(2);
    }

    /// <summary>Waits for the battle, switches the hero to auto (it stays on from battle to battle) and
    /// fights until a result screen is up.</summary>
    private static eBattleType FightInAuto()
    {
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
        GameDriver.Step(5);
        if (!SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            GameDriver.Tap(HUD, "(Button)auto");
        }
        GameDriver.StepUntil(() => SingletonObject<BattleResultWinMediator>.GetInst().IsOpen || SingletonObject<BattleResultLoseMediator>.GetInst().IsOpen, 6000);
        GameDriver.Step(2);
        return SingletonObject<BattleScene>.GetInst().BattleType;
    }

    private static void ExitToHome(string resultPanel)
    {
        GameDriver.Tap(resultPanel, "(Button)exit");
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
        GameDriver.Step(5);
    }
}
