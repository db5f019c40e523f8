/*
 * Login and hero select: the boot's save keys and device binding, the login notice, the main menu's
 * whitelist gate and settings, browsing heroes, unlocking a hero by diamonds, by a purchase or by an
 * achievement, the hero gift, and going back to the menu.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// The hero select panel and the message box panel, which most of the taps below target.
    /// </summary>
    private const string SELECT = "panel_ui_selectrole";
    private const string POPUP = "panel_ui_messagebox";

    [Fact]
    public void BootKeepsItsGuardKeysAndWipesASaveMadeOnAnotherDevice()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // The two guard keys must fall in their ranges, 10..49 and 100..999. They are stored
            // in PlayerPrefs as "k1/k2" so the next boot can be checked against them.
            Assert.InRange(LoginInit.GameGuardkey1, 10, 49);
            Assert.InRange(LoginInit.GameGuardkey2, 100, 999);
            PlayerPrefs.SetString("guard", LoginInit.GameGuardkey1 + "/" + LoginInit.GameGuardkey2);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            // A normal second boot keeps both keys unchanged and loads the save's 10000 gold.
            Assert.Equal(PlayerPrefs.GetString("guard"), LoginInit.GameGuardkey1 + "/" + LoginInit.GameGuardkey2);
            Assert.Equal(10000, SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
        });
        // The save is moved to a device with another id: the next boot starts from nothing.
        SaveTests.SetSavedValue("device_Unique_Identifier", "another-device");
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            // The wipe covers PlayerPrefs too: the guard key is gone, and gold, the last chosen
            // hero and the unlocked heroes are all back to empty.
            Assert.False(PlayerPrefs.HasKey("guard"));
            Assert.Equal(0, SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
            Assert.Equal(0, SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero);
            Assert.Empty(SingletonObject<AvatarDataManager>.GetInst().ForverData.UnlockHeroList);
        });
    }

    [Fact]
    public void LoginShowsTheNoticeFileWithItsLineBreaks()
    {
        GameDriver.Run(() =>
        {
            // The notice file is written under GAME_DATA_PATH, and GAME_NOTICE_FILE points login
            // to it.
            string file = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_PATH"), "notice.txt");
            // Each '@' in the file becomes a line break in the label, and the trailing newline
            // does not show.
            File.WriteAllText(file, "Server news@Event starts today\n");
            Environment.SetEnvironmentVariable("GAME_NOTICE_FILE", file);
            // The finally block clears the variable even if login throws, so later runs, like the
            // second Run below, see no notice.
            try
            {
                GameDriver.StartToLogin();
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_NOTICE_FILE", null);
            }
            Assert.True(SingletonObject<SystemNoticeMediator>.GetInst().IsOpen);
            Assert.Equal("Server news\nEvent starts today", GameDriver.Label("panel_ui_systemnotice", "(Label)content"));

            GameDriver.Tap("panel_ui_systemnotice", "(Button)fanhui");
            Assert.False(SingletonObject<SystemNoticeMediator>.GetInst().IsOpen);
        });
        GameDriver.Run(() =>
        {
            GameDriver.StartToLogin();
            Assert.False(SingletonObject<SystemNoticeMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void MainMenuRefusesBigSpendersOffTheWhitelistAndOpensSettings()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToLogin();
            // The set button on the main menu opens the pause/settings screen; it is closed
            // directly through its mediator.
            GameDriver.Tap("panel_ui_loading", "(Button)set");
            Assert.True(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
            SingletonObject<PauseGameMediator>.GetInst().Close();

            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // A TotalPay of 80000 is refused at Begin with text 9000062, and the game stays in the
            // Login state with hero select closed.
            data.TotalPay = 80000;
            GameDriver.Tap("panel_ui_loading", "(Button)begin", 15);
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Equal(Common.GetText(9000062), GameDriver.Label(POPUP, "(Label)msg_text"));
            GameDriver.Tap(POPUP, "(Button)msg_ok", 15);
            Assert.Equal(eGameState.Login, GameDriver.State);
            Assert.False(SingletonObject<SelectRoleMediator>.GetInst().IsOpen);

            // A whitelisted account with the same spending goes on to hero select.
            data.IsWhiteAccount = 1;
            // IsWhiteAccount = 1 with the same TotalPay lets Begin lead into ChooseRole.
            GameDriver.LoginToHeroSelect();
            Assert.Equal(eGameState.ChooseRole, GameDriver.State);
        });
    }

    [Fact]
    public void BrowsingHeroesStopsAtBothEndsAndShowsTips()
    {
        GameDriver.Run(() =>
        {
            OpenHeroSelect();
            Assert.Equal("Hero 1", GameDriver.Label(SELECT, "(Label)name"));
            // The first hero is shown at start, and Last does nothing there.
            GameDriver.Tap(SELECT, "(Button)last");
            Assert.Equal("Hero 1", GameDriver.Label(SELECT, "(Label)name"));

            GameDriver.Tap(SELECT, "(Button)next");
            Assert.Equal("Hero 2", GameDriver.Label(SELECT, "(Label)name"));
            // Each attribute shows its base value and then its bonus in green colour tags.
            Assert.Equal("10[00ff00] + 2[-]", GameDriver.Label(SELECT, "(Label)strengthvalue"));
            Assert.Equal("15[00ff00] + 3[-]", GameDriver.Label(SELECT, "(Label)agilityvalue"));
            // Starting from Hero 2, fifteen taps would pass Hero 15, but the list stops there.
            for (int i = 0; i < 15; i++)
            {
                GameDriver.Tap(SELECT, "(Button)next", 5);
            }
            Assert.Equal("Hero 15", GameDriver.Label(SELECT, "(Label)name"));

            GameObject strength = GameDriver.Element(SELECT, "(Button)strength");
            // DontRequireReceiver keeps SendMessage from logging an error if no component handles
            // OnPress. Holding opens the attribute tip, and releasing closes it within two frames.
            strength.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            GameDriver.Step(10);
            Assert.True(SingletonObject<AttrTipMediator>.GetInst().IsOpen);
            strength.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            GameDriver.Step(2);
            Assert.False(SingletonObject<AttrTipMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void ADiamondHeroUnlocksOnlyWhenConfirmedAndPaidFor()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            OpenHeroSelect();
            ShowHero(10104);
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            // Hero 10104 costs 400 diamonds.
            Assert.Equal("400", GameDriver.Label(SELECT, "(Label)costnum"));
            Assert.True(LockShown());

            // Not enough diamonds: the unlock is refused and the recharge question follows.
            GameDriver.Tap(SELECT, "(Button)lock", 15);
            Assert.Equal("Spend 400 diamonds to unlock Hero 4?", GameDriver.Label(POPUP, "(Label)msg_text"));
            // Confirming with too few diamonds leaves the hero locked and replaces the box with
            // the recharge question (text 2920002), which is declined.
            GameDriver.Tap(POPUP, "(Button)msg_ok", 15);
            Assert.True(manager.IsHeroLocked(10104));
            Assert.Equal(Common.GetText(2920002), GameDriver.Label(POPUP, "(Label)msg_text"));
            GameDriver.Tap(POPUP, "(Button)msg_cancel", 15);

            manager.AddDiamond(1000, false);
            GameDriver.Tap(SELECT, "(Button)lock", 15);
            // Cancelling the question with 1000 diamonds changes nothing.
            GameDriver.Tap(POPUP, "(Button)msg_cancel", 15);
            Assert.True(manager.IsHeroLocked(10104));
            Assert.Equal(1000, manager.ForverData.Diamond);

            GameDriver.Tap(SELECT, "(Button)lock", 15);
            // Confirming takes 1000 - 400 = 600 diamonds and swaps the lock group for the enter
            // group.
            GameDriver.Tap(POPUP, "(Button)msg_ok", 15);
            Assert.False(manager.IsHeroLocked(10104));
            Assert.Equal(600, manager.ForverData.Diamond);
            Assert.False(LockShown());
            // Sixty more frames pass before the restart, which must read back the unlock and the
            // 600 diamonds.
            GameDriver.Step(60);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            Assert.False(SingletonObject<AvatarDataManager>.GetInst().IsHeroLocked(10104));
            Assert.Equal(600, SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond);
        });
    }

    [Fact]
    public void AnAchievementHeroUnlocksWhenShownOnceItsAchievementIsDone()
    {
        GameDriver.Run(() =>
        {
            OpenHeroSelect();
            ShowHero(10112);
            Assert.True(LockShown());
            Assert.Equal("Complete the achievement First victory to unlock", GameDriver.Label(SELECT, "(Label)lockcondition"));

            // Completing the achievement does not unlock the hero by itself; stepping Last and
            // then Next shows the hero again, and showing it unlocks it.
            SingletonObject<AchieveManager>.GetInst().UpdateAchieve(eAchieveType.ClearMode, 1001);
            GameDriver.Tap(SELECT, "(Button)last", 5);
            GameDriver.Tap(SELECT, "(Button)next", 5);
            Assert.False(LockShown());
            Assert.False(SingletonObject<AvatarDataManager>.GetInst().IsHeroLocked(10112));
        });
    }

    [Fact]
    public void APayHeroStaysLockedUntilThePurchaseIsConfirmedWhichAlsoCountsForSponsorHeroes()
    {
        GameDriver.Run(() =>
        {
            OpenHeroSelect();
            ShowHero(10114);
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            Assert.True(LockShown());
            // Hero 10114 unlocks by the recharge total, 600.
            Assert.Equal("Unlocked when the total recharge reaches 600", GameDriver.Label(SELECT, "(Label)lockcondition"));

            GameDriver.Tap(SELECT, "(Button)next", 5);
            Assert.True(LockShown());
            // Hero 10115 is bought with money; its lock button shows the price.
            Assert.Equal("Buy $ 10", GameDriver.ButtonText(SELECT, "(Button)lock"));
            GameDriver.Tap(SELECT, "(Button)lock", 15);
            Assert.True(SingletonObject<SpecialHeroGiftMediator>.GetInst().IsOpen);
            // Paying in the gift screen alone neither unlocks the hero nor raises TotalPay.
            GameDriver.Tap("panel_ui_specialherogift", "(Button)pay", 15);
            Assert.True(manager.IsHeroLocked(10115));
            Assert.Equal(0, manager.ForverData.TotalPay);

            // The store's confirmation, which only test code gives here.
            manager.PayCallBack(4005);
            // Product 4005 unlocks 10115 and brings TotalPay to 680.
            Assert.False(manager.IsHeroLocked(10115));
            Assert.Equal(680, manager.ForverData.TotalPay);
            GameDriver.Tap("panel_ui_specialherogift", "(Button)back", 5);

            // The recharge total now passes the sponsor hero's mark: showing it unlocks it.
            Assert.True(manager.IsHeroLocked(10114));
            // Since 680 is at least 600, showing 10114 again unlocks it.
            GameDriver.Tap(SELECT, "(Button)last", 5);
            Assert.False(LockShown());
            Assert.False(manager.IsHeroLocked(10114));
            GameDriver.Tap(SELECT, "(Button)next", 5);
            Assert.False(LockShown());
        });
    }

    [Fact]
    public void TheHeroGiftOpensOnLaterVisitsAndUnlocksItsHeroesOnlyWhenPaid()
    {
        GameDriver.Run(() =>
        {
            OpenHeroSelect();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            // The gift button is shown, but the first visit does not open the gift by itself.
            Assert.True(GameDriver.Element(SELECT, "(Button)herogift").activeSelf);
            Assert.False(SingletonObject<HeroGiftMediator>.GetInst().IsOpen);

            // Back to the menu and Begin again: this visit opens the gift by itself.
            GameDriver.Tap(SELECT, "(Button)back", 5);
            Assert.False(SingletonObject<SelectRoleMediator>.GetInst().IsOpen);
            Assert.True(GameDriver.Element("panel_ui_loading", "(Button)begin").activeSelf);
            GameDriver.Tap("panel_ui_loading", "(Button)begin");
            GameDriver.StepUntil(() => SingletonObject<HeroGiftMediator>.GetInst().IsOpen);
            GameDriver.Step(10);
            Assert.Equal("Price: 5", GameDriver.Label("panel_ui_herogift", "(Label)title3"));

            GameDriver.Tap("panel_ui_herogift", "(Button)pay", 15);
            Assert.True(manager.IsHeroLocked(10105));
            Assert.True(manager.IsHeroLocked(10106));

            // Product 4002 unlocks both heroes of the gift at once and brings TotalPay to 300.
            manager.PayCallBack(4002);
            Assert.False(manager.IsHeroLocked(10105));
            Assert.False(manager.IsHeroLocked(10106));
            Assert.Equal(300, manager.ForverData.TotalPay);

            // Once its heroes are owned the gift no longer offers itself.
            GameDriver.Tap("panel_ui_herogift", "(Button)back", 5);
            GameDriver.Tap(SELECT, "(Button)back", 5);
            // Going back in again after 40 frames leaves the gift closed, because its heroes are
            // owned.
            GameDriver.LoginToHeroSelect();
            GameDriver.Step(40);
            Assert.False(SingletonObject<HeroGiftMediator>.GetInst().IsOpen);
        });
    }

    private static void OpenHeroSelect()
    {
        GameDriver.StartToLogin();
        GameDriver.LoginToHeroSelect();
        // Forty frames let the hero select screen settle before the tests read it.
        GameDriver.Step(40);
    }

    private static void ShowHero(int heroID)
    {
        // Heroes are stepped through as consecutive ids from 10101, so 10104 takes 3 taps of Next.
        for (int id = 10101; id < heroID; id++)
        {
            GameDriver.Tap(SELECT, "(Button)next", 5);
        }
        // The shown name must match the hero's table name, which catches a wrong step count.
        Assert.Equal(Common.GetText(HolderManager.m_PlayerHolder.GetStaticInfo(heroID).NpcName), GameDriver.Label(SELECT, "(Label)name"));
    }

    /// <summary>The lock group (lock button, cost) is up and the enter group hidden.</summary>
    private static bool LockShown()
    {
        bool locked = GameDriver.Element(SELECT, "(Button)lock").transform.parent.gameObject.activeSelf;
        // Exactly one of the two groups must be visible; otherwise the assert fails here.
        Assert.NotEqual(locked, GameDriver.Element(SELECT, "(Button)ok").transform.parent.gameObject.activeSelf);
        return locked;
    }
}
