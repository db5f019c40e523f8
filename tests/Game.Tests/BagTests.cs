/*
 * The bag and equipment jobs, played from Home: the character sheet, the bag grid and its sort,
 * equipping and unequipping, using, selling and locking items, bulk sell/dismantle, item tips,
 * the depot and the attribute detail list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the bag, equipment, depot and attribute screens inside GameDriver.Run. Each test reaches
/// Home, adds items through GiveEquip or ItemManager, and opens the character sheet from the home
/// portrait. It then taps, holds or double-taps elements and checks ItemManager, AvatarDataManager
/// and the shown labels. The slot helpers turn a bag index into grid row index / 4 and part suffix
/// index % 4 + 1, so slot 6 is row 1, part "(Toggle)item3". A double tap sends OnClick twice, one
/// frame apart. A tip is held with OnPress true, read after ten frames, then released with OnPress
/// false.
/// </summary>
public class BagTests
{
    private const string SHEET = "panel_ui_playerinfo";
    private const int EXP_BOOK = 47000001;
    private const int HEAD = 30010001;
    private const int NECKLACE = 30020001;
    private const int RING = 30030001;

    [Fact]
    public void PortraitOpensTheCharacterSheetWithTheHerosValues()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Tap("panel_ui_home", "(Button)playerinfo");

            Assert.True(SingletonObject<PlayerInfoMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.Equal("Lv 1(EXP:0/250)", GameDriver.Label(SHEET, "(Label)level"));
            long maxHp = (long)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP);
            Assert.True(maxHp > 0);
            Assert.Equal(maxHp + " / " + maxHp, GameDriver.Label(SHEET, "(Label)avatarhp"));
        });
    }

    [Fact]
    public void BagShowsItemsFirstThenEquipmentByQualityAndSortPlacesNewOnes()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.GiveEquip(HEAD, 2);
            GameDriver.GiveEquip(NECKLACE, 5);
            ItemManager.GetInst().AddItem(EXP_BOOK, 3);
            OpenSheet();
            Assert.Equal("3", SlotText(0));
            Assert.Equal("floor_quality_gold", SlotQuality(1));
            Assert.Equal("floor_quality_green", SlotQuality(2));
            Assert.False(SlotFilled(3));
            Assert.EndsWith("3 / 100", GameDriver.Label(SHEET, "(Label)itemnum"));

            GameDriver.GiveEquip(RING, 4);
            GameDriver.Tap(SHEET, "(Button)sort");

            Assert.Equal("floor_quality_gold", SlotQuality(1));
            Assert.Equal("floor_quality_purple", SlotQuality(2));
            Assert.Equal("floor_quality_green", SlotQuality(3));
        });
    }

    [Fact]
    public void UseButtonEquipsTheSelectedPieceAndADoubleTapOnItsSlotTakesItOff()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.GiveEquip(HEAD, 3);
            AvatarDataManager data = SingletonObject<AvatarDataManager>.GetInst();
            double defence = data.CurrCharacterCard.GetAttr(EnumAttr.ATTR_DEFENSE);
            OpenSheet();

            TapSlot(0);
            GameDriver.Tap(SHEET, "(Button)use");

            ItemData head = ItemManager.GetInst().GetEquip(1);
            Assert.NotNull(head);
            Assert.Equal(HEAD, head.ItemID);
            Assert.Empty(ItemManager.GetInst().GetShowItemList());
            Assert.True(data.CurrCharacterCard.GetAttr(EnumAttr.ATTR_DEFENSE) > defence);
            Assert.Equal("Lv. 1", EquipSlotText(0));
            Assert.False(SlotFilled(0));

            GameObject slot = EquipSlot(0);
            slot.SendMessage("OnClick");
            GameDriver.Step(1);
            slot.SendMessage("OnClick");
            GameDriver.Step(2);

            Assert.Null(ItemManager.GetInst().GetEquip(1));
            Assert.Equal(defence, data.CurrCharacterCard.GetAttr(EnumAttr.ATTR_DEFENSE));
            Assert.Equal("", EquipSlotText(0));
            Assert.True(SlotFilled(0));
        });
    }

    [Fact]
    public void EquipRefusesAPieceAboveTheHerosLevelAndRingsTakeTheLeftThenTheRightHand()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.GiveEquip(30010050, 3);
            ItemData first = GameDriver.GiveEquip(RING, 5);
            ItemData second = GameDriver.GiveEquip(RING, 4);
            ItemData third = GameDriver.GiveEquip(RING, 3);
            OpenSheet();

            TapSlot(2);
            GameDriver.Tap(SHEET, "(Button)use");
            Assert.Null(ItemManager.GetInst().GetEquip(1));
            Assert.Equal(4, ItemManager.GetInst().GetShowItemList().Count);

            DoubleTapSlot(0);
            DoubleTapSlot(1);
            Assert.Equal(first.gameDataStr, ItemManager.GetInst().GetEquip(3).gameDataStr);
            Assert.Equal(second.gameDataStr, ItemManager.GetInst().GetEquip(4).gameDataStr);

            DoubleTapSlot(3);
            Assert.Equal(first.gameDataStr, ItemManager.GetInst().GetEquip(3).gameDataStr);
            Assert.Equal(third.gameDataStr, ItemManager.GetInst().GetEquip(4).gameDataStr);
            Assert.Equal("floor_quality_purple", SlotQuality(3));
            Assert.Contains(ItemManager.GetInst().GetShowItemList(), d => d.gameDataStr == second.gameDataStr);
        });
    }

    [Fact]
    public void UseButtonReadsAnExpBookAndHoldingItReadsTheRest()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager.GetInst().AddItem(EXP_BOOK, 3);
            OpenSheet();

            TapSlot(0);
            GameDriver.Tap(SHEET, "(Button)use");
            Assert.Equal(100, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Exp);
            Assert.Equal("2", SlotText(0));

            GameDriver.Hold(GameDriver.Element(SHEET, "(Button)use"), 30);

            Assert.Equal(0, ItemManager.GetInst().GetItemNum(EXP_BOOK));
            Assert.Equal("Lv 2(EXP:50/1000)", GameDriver.Label(SHEET, "(Label)level"));
        });
    }

    [Fact]
    public void ASecondVisitOfTheSheetSelectsAndUsesAnItem()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager.GetInst().AddItem(EXP_BOOK, 3);
            OpenSheet();
            TapSlot(0);
            ReopenSheet();

            UseSlot(0);
            Assert.Equal(2, ItemManager.GetInst().GetItemNum(EXP_BOOK));
        });
    }

    [Fact]
    public void UseRefusesBattleItemsAtHomeAndItemsAboveTheLevelAndOpensChestsAndBooks()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager.GetInst().AddItem(47000002, 1);
            ItemManager.GetInst().AddItem(47000003, 1);
            ItemManager.GetInst().AddItem(47000004, 1);
            ItemManager.GetInst().AddItem(47000005, 1);
            ItemManager.GetInst().AddItem(47000006, 1);
            AvatarDataManager data = SingletonObject<AvatarDataManager>.GetInst();
            double strength = data.CurrCharacterCard.GetAttr(EnumAttr.ATTR_STRENGTH);
            OpenSheet();

            UseSlot(2);
            UseSlot(1);
            Assert.Equal(1, ItemManager.GetInst().GetItemNum(47000004));
            Assert.Equal(1, ItemManager.GetInst().GetItemNum(47000003));
            Assert.Equal(1, data.MyAvatarData.Level);

            UseSlot(0);
            Assert.Equal(0, ItemManager.GetInst().GetItemNum(47000002));
            Assert.Equal(1, data.MyAvatarData.StrengthBookNum);
            Assert.Equal(strength + 2, data.CurrCharacterCard.GetAttr(EnumAttr.ATTR_STRENGTH));

            UseSlot(3);
            Assert.Equal(0, ItemManager.GetInst().GetItemNum(47000005));
            ItemData necklace = ItemManager.GetInst().FindItem(NECKLACE);
            Assert.NotNull(necklace);
            Assert.Equal(3, necklace.Quality);

            UseSlot(4);
            Assert.Equal(0, ItemManager.GetInst().GetItemNum(47000006));
            Assert.Equal(100, data.ForverData.ExtraDropRate);
        });
    }

    [Fact]
    public void SellPaysForEquipmentAtOnceAsksForItemsAndRefusesLockedAndSocketedOnes()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager.GetInst().AddItem(EXP_BOOK, 2);
            ItemData head = GameDriver.GiveEquip(HEAD, 3);
            GameDriver.GiveEquip(NECKLACE, 2);
            ItemData socketed = GameDriver.GiveEquip(RING, 1);
            socketed.HasHole = 1;
            socketed.JewelID = 46000001;
            AvatarDataManager data = SingletonObject<AvatarDataManager>.GetInst();
            long gold = data.ForverData.Gold;
            long price = ItemManager.GetInst().SellPrice(head);
            OpenSheet();

            TapSlot(1);
            GameDriver.Tap(SHEET, "(Button)sell");
            Assert.Equal(gold + price, data.ForverData.Gold);
            Assert.Null(ItemManager.GetInst().FindItem(HEAD));

            TapSlot(2);
            GameDriver.Tap(SHEET, "(Button)lock");
            Assert.Equal(1, ItemManager.GetInst().FindItem(NECKLACE).IsLocked);
            GameDriver.Tap(SHEET, "(Button)sell");
            Assert.NotNull(ItemManager.GetInst().FindItem(NECKLACE));
            TapSlot(3);
            GameDriver.Tap(SHEET, "(Button)sell");
            Assert.NotNull(ItemManager.GetInst().FindItem(RING));
            Assert.Equal(gold + price, data.ForverData.Gold);

            TapSlot(0);
            GameDriver.Tap(SHEET, "(Button)sell");
            Assert.Equal(2, ItemManager.GetInst().GetItemNum(EXP_BOOK));
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(0, ItemManager.GetInst().GetItemNum(EXP_BOOK));
            Assert.Equal(gold + price + 2 * 200 / 5, data.ForverData.Gold);
        });
    }

    [Fact]
    public void BulkSellSellsTheTickedQualitiesButNotLockedPiecesAndBulkDismantleOpensAtLevel20()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemData ring = GameDriver.GiveEquip(RING, 4);
            ItemData head = GameDriver.GiveEquip(30010050, 2);
            GameDriver.GiveEquip(30050001, 2);
            ItemData necklace = GameDriver.GiveEquip(NECKLACE, 1);
            AvatarDataManager data = SingletonObject<AvatarDataManager>.GetInst();
            long gold = data.ForverData.Gold + ItemManager.GetInst().SellPrice(head) + ItemManager.GetInst().SellPrice(necklace);
            OpenSheet();
            Assert.False(GameDriver.Element(SHEET, "(Button)multisplit").activeSelf);
            TapSlot(2);
            GameDriver.Tap(SHEET, "(Button)lock");
            ReopenSheet();

            GameDriver.Tap(SHEET, "(Button)sell");
            GameDriver.Tap("panel_ui_multisell", "(Toggle)normal");
            GameDriver.Tap("panel_ui_multisell", "(Toggle)green");
            GameDriver.Tap("panel_ui_multisell", "(Button)sell");

            Assert.Equal(gold, data.ForverData.Gold);
            Assert.Equal(new[] { 30030001, 30050001 }, ItemManager.GetInst().GetShowItemList().ConvertAll(d => d.ItemID).ToArray());
            GameDriver.Tap("panel_ui_multisell", "(Button)cancel");

            data.LevelUp(20);
            ReopenSheet();
            GameDriver.Tap(SHEET, "(Button)multisplit");
            GameDriver.Tap("panel_ui_multisell", "(Toggle)purple");
            GameDriver.Tap("panel_ui_multisell", "(Button)sell");

            Assert.Null(ItemManager.GetInst().FindItem(RING));
            Assert.Equal(2, ItemManager.GetInst().GetItemNum(44000001));
            Assert.NotNull(ItemManager.GetInst().FindItem(30050001));
        });
    }

    [Fact]
    public void HoldingASlotShowsItsTipWithPriceAndSuitAndComparesWithTheWornPiece()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameDriver.GiveEquip(NECKLACE, 2);
            ItemData spare = GameDriver.GiveEquip(NECKLACE, 4);
            GameDriver.GiveEquip(HEAD, 3);
            OpenSheet();
            DoubleTapSlot(2);
            Assert.NotNull(ItemManager.GetInst().GetEquip(2));

            GameObject slot = SlotPart(0, "(Toggle)item").gameObject;
            slot.SendMessage("OnPress", true);
            GameDriver.Step(10);
            Assert.True(SingletonObject<ItemTipMediator>.GetInst().IsOpen);
            Assert.Equal("Bronze Necklace Lv.1", GameDriver.Label("panel_ui_itemtips", "(Label)name"));
            Assert.Equal(ItemManager.GetInst().SellPrice(spare).ToString(), GameDriver.Label("panel_ui_itemtips", "(Label)price_value"));
            Assert.True(SingletonObject<ItemTipsLeftMediator>.GetInst().IsOpen);
            Assert.Equal("floor_quality_green", GameDriver.Element("panel_ui_itemtips_left", "(Sprite)itemqualityfloor2").GetComponent<UISprite>().spriteName);
            slot.SendMessage("OnPress", false);
            GameDriver.Step(2);
            Assert.False(SingletonObject<ItemTipMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<ItemTipsLeftMediator>.GetInst().IsOpen);

            slot = SlotPart(1, "(Toggle)item").gameObject;
            slot.SendMessage("OnPress", true);
            GameDriver.Step(10);
            Transform suit = GameDriver.Element("panel_ui_itemtips", "(DynamicComponent)suitcomponent").transform.GetChild(0);
            Assert.StartsWith("Novice Set", suit.Find("(Label)suitname").GetComponent<UILabel>().text);
            Assert.EndsWith("(1/2)", suit.Find("(Label)suitname").GetComponent<UILabel>().text);
            Assert.False(SingletonObject<ItemTipsLeftMediator>.GetInst().IsOpen);
            slot.SendMessage("OnPress", false);
            GameDriver.Step(2);
        });
    }

    [Fact]
    public void DepotNpcStoresAndReturnsItemsRefusesUnstorableOnesAndSellsPagesForDiamondsItHas()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ItemManager.GetInst().AddItem(EXP_BOOK, 3);
            ItemManager.GetInst().AddItem(47000004, 1);
            AvatarDataManager data = SingletonObject<AvatarDataManager>.GetInst();
            data.AddDiamond(500);
            GameDriver.WalkToNpc(3004, () => SingletonObject<DepotMediator>.GetInst().IsOpen);

            TapDepotSlot("packitem", 0);
            GameDriver.Tap(DEPOT, "(Button)getin");
            Assert.Equal(0, ItemManager.GetInst().GetItemNum(EXP_BOOK));
            Assert.Equal(EXP_BOOK, data.ForverData.GetDepotItem(0).ItemID);
            Assert.Equal("3", DepotSlotText("depot", 0));

            TapDepotSlot("packitem", 1);
            GameDriver.Tap(DEPOT, "(Button)getin");
            Assert.Equal(1, ItemManager.GetInst().GetItemNum(47000004));
            Assert.Null(data.ForverData.GetDepotItem(1));

            TapDepotSlot("depot", 0);
            TapDepotSlot("depot", 0);
            Assert.Equal(3, ItemManager.GetInst().GetItemNum(EXP_BOOK));
            Assert.Empty(data.ForverData.DepotList);

            GameDriver.Tap(DEPOT, "(Button)page2");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(1, data.ForverData.DepotPage);
            Assert.Equal(300, data.ForverData.Diamond);
            Assert.False(GameDriver.Element(DEPOT, "(Sprite)lock2").activeSelf);
            Assert.True(GameDriver.Element(DEPOT, "(Sprite)lock3").activeSelf);

            GameDriver.Tap(DEPOT, "(Button)page3");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(1, data.ForverData.DepotPage);
            Assert.Equal(300, data.ForverData.Diamond);
        });
    }

    [Fact]
    public void DetailTabListsTheCardAndHoldingARowExplainsIt()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenSheet();
            GameDriver.Tap(SHEET, "(Toggle)detailed");

            Transform grid = GameDriver.Element(SHEET, "(DynamicComponent)detailgrid").transform;
            stCharacterCard card = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
            Assert.Equal(((int)card.GetAttr(EnumAttr.ATTR_STRENGTH)).ToString(), grid.GetChild(0).Find("(Label)attr_value").GetComponent<UILabel>().text);
            Assert.Equal(((int)card.GetAttr(EnumAttr.ATTR_MAXHP)).ToString(), grid.GetChild(3).Find("(Label)attr_value").GetComponent<UILabel>().text);

            GameObject row = grid.GetChild(0).gameObject;
            row.SendMessage("OnPress", true);
            GameDriver.Step(10);
            Assert.True(SingletonObject<AttrTipMediator>.GetInst().IsOpen);
            Assert.Equal("Strength", GameDriver.Label("panel_ui_attrtips", "(Label)name"));
            row.SendMessage("OnPress", false);
            GameDriver.Step(2);
            Assert.False(SingletonObject<AttrTipMediator>.GetInst().IsOpen);
        });
    }

    private const string DEPOT = "panel_ui_depot";

    /// <summary>A part of the index-th slot of a bag grid: rows of four slots named part1 to part4.</summary>
    private static Transform SlotPart(string panel, string grid, int index, string part)
    {
        return GameDriver.GridElement(panel, "(DynamicComponent)" + grid, index / 4, part + (index % 4 + 1)).transform;
    }

    private static void TapDepotSlot(string grid, int index)
    {
        GameDriver.TapGridElement(DEPOT, "(DynamicComponent)" + grid, index / 4, "(Toggle)item" + (index % 4 + 1), 1);
    }

    private static string DepotSlotText(string grid, int index)
    {
        return GameDriver.Text(SlotPart(DEPOT, grid, index, "(Label)itemnumber").gameObject);
    }

    private static void ReopenSheet()
    {
        GameDriver.Tap(SHEET, "(Button)back");
        OpenSheet();
    }

    private static void UseSlot(int index)
    {
        TapSlot(index);
        GameDriver.Tap(SHEET, "(Button)use");
        GameDriver.Step(40);
    }

    private static void DoubleTapSlot(int index)
    {
        GameObject slot = SlotPart(index, "(Toggle)item").gameObject;
        slot.SendMessage("OnClick");
        GameDriver.Step(1);
        slot.SendMessage("OnClick");
        GameDriver.Step(12);
    }

    private static void OpenSheet()
    {
        GameDriver.Tap("panel_ui_home", "(Button)playerinfo");
        GameDriver.Step(2);
    }

    private static Transform SlotPart(int index, string part)
    {
        return SlotPart(SHEET, "packitem", index, part);
    }

    private static void TapSlot(int index)
    {
        GameDriver.TapBagSlot(SHEET, index, 12);
    }

    private static string SlotText(int index)
    {
        return GameDriver.Text(SlotPart(index, "(Label)itemnumber").gameObject);
    }

    private static string SlotQuality(int index)
    {
        return SlotPart(index, "(Sprite)itemqualityfloor").GetComponent<UISprite>().spriteName;
    }

    private static bool SlotFilled(int index)
    {
        Transform icon = SlotPart(index, "(Texture)itemicon");
        return icon.gameObject.activeSelf && icon.parent.gameObject.activeSelf;
    }

    private static GameObject EquipSlot(int index)
    {
        return GameDriver.Element(SHEET, "(DynamicComponent)equipitem").transform.GetChild(index).gameObject;
    }

    private static string EquipSlotText(int index)
    {
        return GameDriver.Text(EquipSlot(index).transform.Find("(Label)equipnumber").gameObject);
    }
}
