/*
 * The UI framework as the game's screens use it: the gold and diamond corner of a screen, the
 * OK/Cancel message box, a screen's back button and closing every open screen at once.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// SHEET is the character sheet that Home's playerinfo button opens; POPUP is the message box
    /// that asks before some sales.
    /// </summary>
    private const string SHEET = "panel_ui_playerinfo";
    private const string POPUP = "panel_ui_messagebox";

    [Fact]
    public void AScreenOpenedAfterARestartShowsTheSavedGoldAndDiamondsAndFollowsAChange()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            SingletonObject<AvatarDataManager>.GetInst().AddGold(1234);
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(56);
            // The first run ends only once the added gold and diamonds are saved, so the second
            // run can read them.
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            ItemData ring = ItemManager.GetInst().CreateEquip(2, 30030001, 1);
            ItemManager.GetInst().AddEquip(ring);
            GameDriver.Tap("panel_ui_home", "(Button)playerinfo");

            // 11234 is the 10000 gold a new save holds at Home plus the 1234 added in the last
            // run; the 56 diamonds are only the ones added.
            Assert.Equal("11234", GameDriver.ButtonText(SHEET, "(Button)gold"));
            Assert.Equal("56", GameDriver.ButtonText(SHEET, "(Button)diamond"));

            // The first bag slot's toggle is clicked through SendMessage, which selects the ring
            // just added, before Sell is tapped.
            GameDriver.Element(SHEET, "(DynamicComponent)packitem").transform.GetChild(0).Find("(Toggle)item1").gameObject.SendMessage("OnClick");
            GameDriver.Step(12);
            GameDriver.Tap(SHEET, "(Button)sell");
            // This ring is sold without a question. The corner label follows the new gold total
            // without the sheet being reopened.
            Assert.Equal((11234 + ItemManager.GetInst().SellPrice(ring)).ToString(), GameDriver.ButtonText(SHEET, "(Button)gold"));
        });
    }

    [Fact]
    public void MessageBoxCancelAndOkCallBackWithTheirClickType()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData piece = ItemManager.GetInst().CreateEquip(6, 30020001, 1);
            ItemManager.GetInst().AddEquip(piece);
            // Gold is read before any sale, so both answers to the box can be checked against it.
            long gold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
            GameDriver.Tap("panel_ui_home", "(Button)playerinfo");
            SelectFirstSlotAndSell();

            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            // A piece of this quality asks before selling. Cancel closes the box and changes
            // nothing; OK sells the piece and adds its SellPrice.
            Assert.Equal("This is a dark gold piece. Sell it?", GameDriver.Element(POPUP, "(Label)msg_text").GetComponent<UILabel>().text);
            GameDriver.AnswerMessageBox(false);
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.NotNull(ItemManager.GetInst().FindItem(30020001));
            Assert.Equal(gold, SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);

            SelectFirstSlotAndSell();
            GameDriver.AnswerMessageBox(true);
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.Null(ItemManager.GetInst().FindItem(30020001));
            Assert.Equal(gold + ItemManager.GetInst().SellPrice(piece), SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
        });
    }

    [Fact]
    public void BackClosesTheCharacterSheetAndOpensTheHomeScreen()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Tap("panel_ui_home", "(Button)playerinfo");
            GameDriver.Tap(SHEET, "(Button)back");

            // Back marks the sheet's mediator closed and also removes the sheet's object from the
            // scene.
            Assert.False(SingletonObject<PlayerInfoMediator>.GetInst().IsOpen);
            Assert.Null(GameObject.Find(SHEET));
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.True(GameDriver.Element("panel_ui_home", "(Button)playerinfo").activeInHierarchy);
        });
    }

    [Fact]
    public void CloseAllWndLeavesNoScreenOpenEvenWithAnUnansweredMessageBox()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager.GetInst().AddEquip(ItemManager.GetInst().CreateEquip(7, 30020001, 1));
            GameDriver.Tap("panel_ui_home", "(Button)playerinfo");
            SelectFirstSlotAndSell();
            Assert.True(SingletonObject<PopFrameMediator>.GetInst().IsOpen);

            SingletonObject<UIManager>.GetInst().CloseAllWnd(false);
            GameDriver.Step(5);

            // All three layers are closed: the popup, the sheet and the Home screen beneath them,
            // with their objects removed as well.
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<PlayerInfoMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.Null(GameObject.Find(POPUP));
            Assert.Null(GameObject.Find(SHEET));
            Assert.Null(GameObject.Find("panel_ui_home"));
        });
    }

    private static void SelectFirstSlotAndSell()
    {
        // Selects the equipment the test just put in slot 0 of the sheet's bag, then taps Sell.
        GameDriver.TapBagSlot(SHEET, 0, 12);
        GameDriver.Tap(SHEET, "(Button)sell");
    }
}
