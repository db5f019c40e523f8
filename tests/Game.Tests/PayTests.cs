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

            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            Assert.True(SingletonObject<RechargeMediator>.GetInst().IsOpen);
            TapItem("panel_ui_recharge", "(DynamicComponent)diamond", 0, "(Button)rechargegiftbag");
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
            StartToHomeWith(eSDKType.Ali);
            GameObject clientObj = ClientMain.GetInst().gameObject;
            Assert.NotNull(clientObj.GetComponent<AliSDK>());
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            int diamond = data.Diamond;
            int totalPay = data.TotalPay;
            int potions = SingletonObject<ItemManager>.GetInst().GetItemNum(48000007);

            // Entering Home asked the channel for pending orders and an ad: nothing came of it.
            Assert.Equal(0, data.TotalAdvertisingSponsor);

            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            TapItem("panel_ui_recharge", "(DynamicComponent)diamond", 1, "(Button)rechargegiftbag");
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
            StartToHomeWith(eSDKType.Yijie);
            Assert.NotNull(ClientMain.GetInst().GetComponent<YijieSDK>());
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            int diamond = data.Diamond;

            // Reaching the native library here would throw; the tap and a quit request pass by it.
            GameDriver.Tap("panel_ui_home", "(Button)diamond");
            TapItem("panel_ui_recharge", "(DynamicComponent)diamond", 0, "(Button)rechargegiftbag");
            SingletonObject<SDKManager>.GetInst().QuitGame();
            GameDriver.Step(5);

            Assert.Equal(diamond, data.Diamond);
            Assert.False(EngineHost.QuitRequested);
        });
    }

    [Fact]
    public void QuitAsksTheChannelAndOnlyOkQuits()
    {
        GameDriver.Run(() =>
        {
            StartToHomeWith(eSDKType.M4399);
            // The back key (Esc) is the caller; no key reaches the engine stand-in.
            SingletonObject<SDKManager>.GetInst().QuitGame();
            GameDriver.Step(15);
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_cancel");
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.False(EngineHost.QuitRequested);

            SingletonObject<SDKManager>.GetInst().QuitGame();
            GameDriver.Step(15);
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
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
            Assert.Equal("Starter Gift", Label("panel_ui_gift", "(Label)title1"));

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
            Assert.Equal("Gift", Label("panel_ui_gift", "(Label)title1"));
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

    private static string Label(string panel, string path)
    {
        return GameDriver.Element(panel, path).GetComponent<UILabel>().text;
    }

    /// <summary>StartToHome with the given channel SDK set on ClientMain, as a channel build sets it.</summary>
    private static void StartToHomeWith(eSDKType sdk)
    {
        ClientMain client = GameDriver.Start();
        client.SdkType = sdk;
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Login);
        GameDriver.Step(5);
        GameDriver.Tap("panel_ui_loading", "(Button)begin");
        GameDriver.StepUntil(() => SingletonObject<SelectRoleMediator>.GetInst().IsOpen);
        GameDriver.Tap("panel_ui_selectrole", "(Button)ok");
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
        GameDriver.Step(5);
    }

    /// <summary>Taps an element of the index-th item of a dynamic grid of an open panel.</summary>
    private static void TapItem(string panel, string grid, int index, string element)
    {
        Transform item = GameDriver.Element(panel, grid).transform.GetChild(index);
        item.Find(element).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        GameDriver.Step(2);
    }
}
