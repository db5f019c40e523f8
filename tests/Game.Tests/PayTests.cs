/*
 * Payment (recharge, gifts, channel SDKs, ads, KTPlay): billing, ads and sign-in are services that
 * are not rebuilt, so every tap that asks the SDK to pay leaves the account as it was; only test
 * code confirms a purchase (AvatarDataManager.PayCallBack), as the store would.
 */
using UnityEngine;
using Xunit;

public class PayTests
{
    [Fact]
    public void RechargeTapGrantsNothingWhilePayCallBackGrants()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            int diamond = data.Diamond;
            int totalPay = data.TotalPay;

            // The gift offer that pops up on entering Home is closed, then the hub's diamond
            // counter opens the recharge screen.
            GameDriver.Tap("panel_ui_gift", "(Button)back");
            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
            GameDriver.TapGridElement("panel_ui_recharge", "(DynamicComponent)diamond", 0, "(Button)rechargegiftbag");
            GameDriver.Step(30);

            Assert.Equal(diamond, data.Diamond);
            Assert.Equal(totalPay, data.TotalPay);
            // iOS store: its bridge is added (and its natives called) only on the device, so no
            // request is sent and no wait overlay opens here.
            Assert.Null(ClientMain.GetInst().GetComponent<AppstoreSDK>());
            Assert.False(SingletonObject<WaitingMediator>.GetInst().IsOpen);

            // Shop entry 1001 (the first recharge on the screen): 60 diamonds.
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(1001);

            Assert.Equal(diamond + 60, data.Diamond);
            Assert.Equal(totalPay + 60, data.TotalPay);
        });
    }

    [Fact]
    public void ChannelGrantsOnlyTheTappedRechargeAndOnlyOnItsSuccessAnswer()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome(eSDKType.Ali);
            GameObject clientObj = ClientMain.GetInst().gameObject;
            Assert.NotNull(clientObj.GetComponent<AliSDK>());
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            int diamond = data.Diamond;
            int totalPay = data.TotalPay;
            int potions = SingletonObject<ItemManager>.GetInst().GetItemNum(48000007);

            // Entering Home asked the channel for pending orders and an ad: nothing came of it.
            Assert.Equal(0, data.TotalPay);
            Assert.Equal(0, data.TotalAdvertisingSponsor);

            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            GameDriver.TapGridElement("panel_ui_recharge", "(DynamicComponent)diamond", 1, "(Button)rechargegiftbag");
            GameDriver.Step(30);
            Assert.Equal(diamond, data.Diamond);

            // The channel's answers arrive as messages to ClientMain (test code plays the channel).
            clientObj.SendMessage("PayResult", "0");
            Assert.Equal(diamond, data.Diamond);
            Assert.Equal(totalPay, data.TotalPay);

            clientObj.SendMessage("PayResult", "1");
            // Entry 1002: 300 diamonds and 5 health potions on top.
            Assert.Equal(diamond + 300, data.Diamond);
            Assert.Equal(totalPay + 300, data.TotalPay);
            Assert.Equal(potions + 5, SingletonObject<ItemManager>.GetInst().GetItemNum(48000007));
        });
    }

    [Fact]
    public void YijieChannelKeepsItsNativeLibraryOffThisPlatform()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome(eSDKType.Yijie);
            Assert.NotNull(ClientMain.GetInst().GetComponent<YijieSDK>());
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            int diamond = data.Diamond;

            // Reaching the native library here would throw; the tap and a quit request pass by it.
            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            GameDriver.TapGridElement("panel_ui_recharge", "(DynamicComponent)diamond", 0, "(Button)rechargegiftbag");
            SingletonObject<SDKManager>.GetInst().QuitGame();
            GameDriver.Step(5);

            Assert.Equal(diamond, data.Diamond);
            Assert.False(EngineHost.QuitRequested);
        });
    }

    [Fact]
    public void NoAdIsWatchedHereAndOnlyAFinishedVideoCounts()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome(eSDKType.vivo);
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            SDKManager sdk = SingletonObject<SDKManager>.GetInst();
            // No channel says a video can be played: the hub's ad button stays hidden (the lose
            // screen offers a diamond relive instead).
            Assert.False(sdk.IsCanPlayAd());
            Assert.False(GameDriver.Element("panel_ui_home", "(Button)advertising").activeSelf);

            sdk.ShowVideoAd();
            GameDriver.Step(30);
            Assert.Equal(0, data.TotalAdvertisingSponsor);

            // The channel's answers arrive as messages to ClientMain (test code plays the channel).
            GameObject clientObj = ClientMain.GetInst().gameObject;
            clientObj.SendMessage("ShowVideoAdFinished", "0");
            Assert.Equal(0, data.TotalAdvertisingSponsor);
            clientObj.SendMessage("ShowVideoAdFinished", "1");
            Assert.Equal(30, data.TotalAdvertisingSponsor);
        });
    }

    [Fact]
    public void QuitAsksTheChannelAndOnlyOkQuits()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome(eSDKType.M4399);
            // The back key (Esc) is the caller; no key reaches the engine stand-in.
            SingletonObject<SDKManager>.GetInst().QuitGame();
            GameDriver.AnswerMessageBox(false);
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.False(EngineHost.QuitRequested);

            SingletonObject<SDKManager>.GetInst().QuitGame();
            GameDriver.AnswerMessageBox(true);
            Assert.True(EngineHost.QuitRequested);
        });
    }

    [Fact]
    public void GiftPopupOffersTheHighGiftThenTheFirstGiftUntilThatIsBought()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            int diamond = data.Diamond;
            // Entering Home pops the gift screen up; with nothing bought it offers gift 4003.
            Assert.True(SingletonObject<GiftMediator>.GetInst().IsOpen);
            Assert.Equal("Starter Gift", GameDriver.Label("panel_ui_gift", "(Label)title1"));

            GameDriver.Tap("panel_ui_gift", "(Button)pay");
            Assert.Equal(diamond, data.Diamond);
            Assert.Equal(0, data.BuyGift);

            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4003);
            Assert.Equal(diamond + 680, data.Diamond);
            Assert.Equal(680, data.TotalPay);
            Assert.Equal((int)eGiftBuyState.StateHaveBoughtHigh, data.BuyGift);
            Assert.Equal(2, data.FirstRecharge);

            // Back to Home; its gift button now offers gift 4001.
            GameDriver.Tap("panel_ui_gift", "(Button)back");
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_home", "(Button)gift");
            Assert.Equal("Gift", GameDriver.Label("panel_ui_gift", "(Label)title1"));
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Assert.True(SingletonObject<GiftMediator>.GetInst().IsOpen);
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4001);
            Assert.Equal((int)eGiftBuyState.StateHaveBought, SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift);
            Assert.Equal(680 + 300, SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Assert.False(SingletonObject<GiftMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void MercenaryCampShowsItsGiftUntilTheGiftIsPaid()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            // The camp's NPC opens the mercenary gift (shop entry 4004) instead of the camp.
            GameDriver.WalkToNpc(3009, () => SingletonObject<MercenaryGiftMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<MercenaryShopMediator>.GetInst().IsOpen);
            Assert.Equal("Mercenary Gift", GameDriver.Label("panel_ui_mercenarygift", "(Label)title1"));

            GameDriver.Tap("panel_ui_mercenarygift", "(Button)pay", 15);
            Assert.Equal(0, manager.MyAvatarData.IsBuyMercenary);
            Assert.Empty(manager.MyAvatarData.MyMercenaryData);

            manager.PayCallBack(4004);
            Assert.Equal(1, manager.MyAvatarData.IsBuyMercenary);
            Assert.Contains(manager.MyAvatarData.MyMercenaryData, m => m.MercenaryID == 60007);
            Assert.Equal(300, manager.ForverData.TotalPay);
            // Back goes on into the camp.
            GameDriver.Tap("panel_ui_mercenarygift", "(Button)back", 5);
            Assert.True(SingletonObject<MercenaryShopMediator>.GetInst().IsOpen);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            GameDriver.WalkToNpc(3009, () => SingletonObject<MercenaryShopMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<MercenaryGiftMediator>.GetInst().IsOpen);
        });
    }


    [Fact]
    public void KTPlayScoreReportIsReadFromTheCallbackJson()
    {
        GameDriver.Run(() =>
        {
            // Caller: the KTPlay SDK's leaderboard callback (the service is not here).
            KTLeaderboardCallbackParams report = new KTLeaderboardCallbackParams(
                "{\"what\":302,\"params\":{\"leaderboardId\":\"tower\"},\"requestInfo\":{\"leaderboardId\":\"tower\",\"score\":1200,\"scoreTag\":\"floor 12\"}}");
            Assert.Equal(KTLeaderboardCallbackParams.KTLeaderboardEvent.KTPlayLeaderboardEventReportScore, report.leaderboardEventResult);
            Assert.Equal("tower", report.leaderboardId);
            Assert.Equal(1200, report.score);
            Assert.Equal("floor 12", report.scoreTag);
            Assert.Null(report.reportScoreLeaderboardError);

            KTLeaderboardCallbackParams failed = new KTLeaderboardCallbackParams(
                "{\"what\":302,\"params\":{\"error_code\":7,\"error_description\":\"offline\"}}");
            Assert.Equal(7, failed.reportScoreLeaderboardError.code);
            Assert.Null(failed.leaderboardId);

            KTLeaderboardCallbackParams board = new KTLeaderboardCallbackParams("{\"what\":301,\"params\":{\"leaderboardId\":\"tower\"}}");
            Assert.Equal(KTLeaderboardCallbackParams.KTLeaderboardEvent.KTPlayLeaderboardEventGlobalLeaderboard, board.leaderboardEventResult);
            Assert.Null(board.leaderboardId);
        });
    }
}
