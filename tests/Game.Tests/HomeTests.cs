/*
 * Home and its NPCs: entering home, walking, NPC screens, the one-time NPC reward, story
 * dialogue, the home hub buttons, feature unlock notices, the tutorial and the secret merchant.
 */
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void EnteringHomeOpensTheHubPutsUpTheNpcsAndBringsTheFightingCompanion()
    {
        // NewSaveFolder gives the Fresh blocks after it one shared save, so the second block boots
        // into whatever the first one left behind.
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            // The NPC object is found by its id as a name, and its position must match exactly,
            // with no tolerance.
            Assert.Equal(new Vector3(12f, 0f, 0f), GameObject.Find("3001").transform.position);
            Assert.Equal("Merchant", NpcName(3001));
            // The player spawns within half a unit of the origin.
            Assert.True(Vector3.Distance(Vector3.zero, SingletonObject<CPlayer>.GetInst().GetPosition()) < 0.5f);
            // No companion yet, because the new save has no mercenary marked to fight.
            Assert.Null(GameDriver.Companion());

            // Adds mercenary 60001 with an empty list; in this new save it is the only entry, so
            // MyMercenaryData[0] is that mercenary.
            SingletonObject<MercenaryManager>.GetInst().SpecialMercenary(60001, new System.Collections.Generic.List<int>());
            AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            // Setting MercenaryFightPos to the mercenary's Pos marks it as deployed, and the
            // second boot must then bring it into the home scene.
            hero.MercenaryFightPos = hero.MyMercenaryData[0].Pos;
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // Ten frames give the companion time to be spawned before it is looked up.
            GameDriver.Step(10);
            CObject companion = GameDriver.Companion();
            Assert.NotNull(companion);
            // The companion stands about 4 units along -z from the player's spawn at the origin.
            Assert.True(Vector3.Distance(new Vector3(0f, 0f, -4f), companion.Position) < 0.5f);
            // The name label under the companion reads the template name of mercenary 60001.
            Assert.Equal("Farmhand", GameDriver.Element("panel_ui_mercenaryname", "(DynamicComponent)mercenaryname/component_mercenaryname/(Label)name").GetComponent<UILabel>().text);
        });
    }

    [Fact]
    public void TheJoystickWalksThePlayerAndLettingGoStopsIt()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            GameObject stick = GameDriver.Element("panel_ui_home", "bottomleft/NguiJoystick");
            Vector3 start = SingletonObject<CPlayer>.GetInst().GetPosition();

            // Input is simulated the way NGUI delivers it, by SendMessage: a press and then an
            // upward drag of 100.
            stick.SendMessage("OnPress", true);
            stick.SendMessage("OnDrag", new Vector2(0f, 100f));
            GameDriver.Step(30);
            Vector3 moved = SingletonObject<CPlayer>.GetInst().GetPosition();
            // Thirty frames of holding must move the player by more than one unit.
            Assert.True(Vector3.Distance(start, moved) > 1f);

            stick.SendMessage("OnPress", false);
            // Two frames let the release take effect before the resting position is sampled;
            // thirty more frames must then move it by less than 0.01.
            GameDriver.Step(2);
            Vector3 stopped = SingletonObject<CPlayer>.GetInst().GetPosition();
            GameDriver.Step(30);
            Assert.True(Vector3.Distance(stopped, SingletonObject<CPlayer>.GetInst().GetPosition()) < 0.01f);
        });
    }

    [Fact]
    public void TappingAnNpcNameWalksThePlayerThereAndOpensItsScreen()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            TapNpcName(3001);
            // One frame after the tap the shop is still closed, because the player first walks to
            // the NPC.
            Assert.False(SingletonObject<ShopMediator>.GetInst().IsOpen);

            // StepUntil gives the walk up to 600 frames to reach the shop.
            GameDriver.StepUntil(() => SingletonObject<ShopMediator>.GetInst().IsOpen, 600);
            Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            // The screen opens once the player is within 3 units of the merchant at (12,0,0), not
            // only on the exact spot.
            Assert.True(Vector3.Distance(new Vector3(12f, 0f, 0f), SingletonObject<CPlayer>.GetInst().GetPosition()) <= 3f);
        });
    }

    [Fact]
    public void TheStorytellerGivesItsRewardOnlyOnTheFirstVisitEvenAfterARestart()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // The count is read first so that the check does not depend on what the new save
            // starts with.
            int before = items.GetItemNum(48000007);

            TapNpcName(3010);
            GameDriver.StepUntil(() => SingletonObject<PopFrameMediator>.GetInst().IsOpen, 600);
            // The first visit adds exactly 5 of item 48000007 and shows the message box.
            Assert.Equal(before + 5, items.GetItemNum(48000007));
            Assert.Equal("You received 5 Health Potion.", GameDriver.Label("panel_ui_messagebox", "(Label)msg_text"));
            // HasGetEgg(3010) in ForverData is the stored flag that marks the storyteller's reward
            // as taken.
            Assert.True(SingletonObject<AvatarDataManager>.GetInst().ForverData.HasGetEgg(3010));

            // Dismissing the box lets the visit play out; 900 frames cover that before the hub is
            // back.
            GameDriver.AnswerMessageBox(true);
            GameDriver.StepUntil(() => SingletonObject<HomeMainMediator>.GetInst().IsOpen, 900);
            // A second visit in the same session gives nothing: the count stays at before + 5 and
            // no message box opens.
            TapNpcName(3010);
            GameDriver.Step(5);
            Assert.Equal(before + 5, items.GetItemNum(48000007));
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            int before = SingletonObject<ItemManager>.GetInst().GetItemNum(48000007);
            // After the restart, the visit goes straight to the dialogue screen, with no reward
            // and no box, because the flag was read back from the save.
            TapNpcName(3010);
            GameDriver.StepUntil(() => SingletonObject<TaskMediator>.GetInst().IsOpen, 600);
            GameDriver.Step(5);
            Assert.Equal(before, SingletonObject<ItemManager>.GetInst().GetItemNum(48000007));
            Assert.False(SingletonObject<PopFrameMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void TheStorytellerTellsAStoryLineByLineAndThenTheHubComesBack()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            TapNpcName(3010);
            GameDriver.StepUntil(() => SingletonObject<TaskMediator>.GetInst().IsOpen, 600);
            Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.Equal("Storyteller", GameDriver.Element("panel_ui_task", "(Label)npcname").GetComponent<UILabel>().text);
            // Sixty frames let the first line of the dialogue appear.
            GameDriver.Step(60);
            string first = GameDriver.Label("panel_ui_task", "(Label)dialoguetext");
            // Either of two stories can be picked, so the first line is checked against both
            // openings.
            Assert.Contains(first, new[] { "Long ago a hero came to this town.", "Have you heard the tale of the dragon?" });

            // Only the "Long ago" story has its closing line checked, which must appear within 300
            // frames.
            if (first.StartsWith("Long ago"))
            {
                GameDriver.StepUntil(() => GameDriver.Label("panel_ui_task", "(Label)dialoguetext") == "And now another one is here.", 300);
            }
            // The dialogue screen closes by itself once the story ends; no input is sent.
            GameDriver.StepUntil(() => !SingletonObject<TaskMediator>.GetInst().IsOpen, 300);
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            // Eleven name tags remain registered when the hub returns.
            Assert.Equal(11, SingletonObject<CHomeNpc>.GetInst().NpcNameDic.Count);
        });
    }

    [Fact]
    public void EachHubButtonOpensItsScreenAndItsBackReturnsToTheHub()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Level 30 and a hub reopen make every level-gated button active. ReopenHub also waits
            // out the unlock notices that this raises.
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(30);
            ReopenHub();

            // Each row pairs a hub button with the panel object it must create.
            string[,] screens =
            {
                { "(Button)achieve", "panel_ui_achieve" },
                { "(Button)mission", "panel_ui_mission" },
                { "(Button)tarot", "panel_ui_tarot" },
                { "(Button)mercenary", "panel_ui_mercenary" },
                { "(Button)godroad", "panel_ui_godroad" },
                { "(Button)crystals", "panel_ui_protectup" },
                { "(Button)tanxian", "panel_ui_tanxian" },
                { "(Button)extradrop", "panel_ui_firstrecharge" },
                { "(Button)sign", "panel_ui_signin" },
                { "(Button)collect", "panel_ui_collect" },
            };
            // For each row: the tap must create the panel and close the hub; the panel's Back must
            // destroy it and reopen the hub. The assertion messages name the row that failed.
            for (int i = 0; i < screens.GetLength(0); i++)
            {
                GameDriver.Tap("panel_ui_home", screens[i, 0], 30);
                Assert.True(GameObject.Find(screens[i, 1]) != null, screens[i, 0] + " opens " + screens[i, 1]);
                Assert.False(SingletonObject<HomeMainMediator>.GetInst().IsOpen, screens[i, 0] + " closes the hub");

                GameDriver.Tap(screens[i, 1], "(Button)back", 30);
                Assert.True(GameObject.Find(screens[i, 1]) == null, screens[i, 1] + " closes on Back");
                Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen, screens[i, 1] + " Back reopens the hub");
            }

            // The settings and the gift open over the hub.
            GameDriver.Tap("panel_ui_home", "(Button)pause", 10);
            Assert.True(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
            // Tapping anywhere on the pause panel closes it.
            GameDriver.Tap("panel_ui_pause", "(Button)screenClick", 10);
            Assert.False(SingletonObject<PauseGameMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_home", "(Button)gift", 10);
            Assert.True(SingletonObject<GiftMediator>.GetInst().IsOpen);
            GameDriver.Tap("panel_ui_gift", "(Button)back", 10);
            Assert.False(SingletonObject<GiftMediator>.GetInst().IsOpen);
            // Neither the pause screen nor the gift closes the hub.
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void AFeatureStaysLockedBelowItsLevelAndUnlocksAtItWithOneNotice()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // In a new save the tarot button starts hidden.
            Assert.False(GameDriver.Element("panel_ui_home", "(Button)tarot").activeSelf);

            // After LevelUp(4) and a hub reopen, which runs the unlock check, tarot is still
            // hidden.
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(4);
            ReopenHub();
            Assert.False(GameDriver.Element("panel_ui_home", "(Button)tarot").activeSelf);

            // After LevelUp(5), leaving for the missions and coming back reopens the hub; two
            // frames after Back the unlock notice is already up.
            SingletonObject<AvatarDataManager>.GetInst().LevelUp(5);
            GameDriver.Tap("panel_ui_home", "(Button)mission", 30);
            GameDriver.Tap("panel_ui_mission", "(Button)back", 2);
            Assert.True(SingletonObject<SystemOpenMediator>.GetInst().IsOpen);
            // The label wraps the feature name in NGUI colour tags, [22ff22] to open and [-] to
            // close.
            Assert.Equal("[22ff22]Tarot[-] is now open", GameDriver.Element("panel_ui_systemopen", "(Label)open1").GetComponent<UILabel>().text);

            GameDriver.StepUntil(() => !SingletonObject<SystemOpenMediator>.GetInst().IsOpen, 300);
            Assert.True(GameDriver.Element("panel_ui_home", "(Button)tarot").activeSelf);
            // Only tarot unlocks at this point; the mercenary button stays hidden.
            Assert.False(GameDriver.Element("panel_ui_home", "(Button)mercenary").activeSelf);

            // A second reopen at the same level raises no notice, so each unlock is announced
            // once.
            ReopenHub();
            GameDriver.Tap("panel_ui_home", "(Button)mission", 30);
            GameDriver.Tap("panel_ui_mission", "(Button)back", 2);
            Assert.False(SingletonObject<SystemOpenMediator>.GetInst().IsOpen);
        });
        GameDriver.Fresh(() =>
        {
            // After a restart there is still no notice and tarot is still shown, so both the
            // unlock and its announcement are kept in the save.
            GameDriver.StartToHome();
            Assert.False(SingletonObject<SystemOpenMediator>.GetInst().IsOpen);
            Assert.True(GameDriver.Element("panel_ui_home", "(Button)tarot").activeSelf);
        });
    }

    [Fact]
    public void AfterTheElderTheNextEntryTellsTheNextChapterAndRunsTheTutorialOnce()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // NPC 3011 is the Village Elder; talking to it runs its dialogue and then returns to
            // the hub.
            TapNpcName(3011);
            GameDriver.StepUntil(() => SingletonObject<TaskMediator>.GetInst().IsOpen, 600);
            Assert.Equal("Village Elder", GameDriver.Element("panel_ui_task", "(Label)npcname").GetComponent<UILabel>().text);
            GameDriver.StepUntil(() => SingletonObject<HomeMainMediator>.GetInst().IsOpen, 600);
            // The elder leaves the next chapter's id 1002 in MainStoryID, and the tutorial does
            // not start in this session.
            Assert.Equal(1002, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MainStoryID);
            Assert.False(SingletonObject<GuideManager>.GetInst().IsGuide);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // On the next boot the chapter's dialogue is already open at entry, before any frame
            // is stepped.
            Assert.True(SingletonObject<TaskMediator>.GetInst().IsOpen);
            GameDriver.StepUntil(() => SingletonObject<ForceguideMediator>.GetInst().IsOpen, 600);
            // Once the chapter has been told, MainStoryID is back to 0 and the forced tutorial
            // takes over.
            Assert.Equal(0, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MainStoryID);
            Assert.Equal("Tap here for the settings", GameDriver.Label("panel_ui_forceguide", "(Label)info"));

            // While the guide runs, tapping the pause button only advances the guide to its next
            // step; the pause screen stays closed.
            GameDriver.Tap("panel_ui_home", "(Button)pause", 5);
            Assert.Equal("Tap here for your missions", GameDriver.Label("panel_ui_forceguide", "(Label)info"));
            Assert.False(SingletonObject<PauseGameMediator>.GetInst().IsOpen);

            // Tapping the missions button completes the last step, and the guide ends.
            GameDriver.Tap("panel_ui_home", "(Button)mission", 5);
            Assert.False(SingletonObject<ForceguideMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<GuideManager>.GetInst().IsGuide);
        });
        GameDriver.Fresh(() =>
        {
            // A third boot shows neither the chapter nor the guide, so both run once per chapter.
            GameDriver.StartToHome();
            GameDriver.Step(60);
            Assert.False(SingletonObject<TaskMediator>.GetInst().IsOpen);
            Assert.False(SingletonObject<ForceguideMediator>.GetInst().IsOpen);
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void TheSecretMerchantComesWithAFateBookStaysOverARestartAndLeavesClosingHisShop()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // GetNpcTrans returns null while the secret merchant is absent.
            Assert.Null(SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(3002));

            // Twenty fate books are given, and they are used one at a time until
            // LeftSecretShopTime becomes non-zero or the books run out.
            ItemData book = SingletonObject<ItemManager>.GetInst().AddItem(47000010, 20);
            AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            while (hero.LeftSecretShopTime == 0 && book.Num > 0)
            {
                SingletonObject<ItemManager>.GetInst().UseItem(book, 1);
                GameDriver.Step(15);
                // A use that brings no merchant may leave a message box open; it is closed so that
                // the next use is not blocked. The box that announces the merchant is left open
                // for the checks below.
                if (hero.LeftSecretShopTime == 0 && SingletonObject<PopFrameMediator>.GetInst().IsOpen)
                {
                    GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
                }
            }
            Assert.Equal("A secret merchant has come to town!", GameDriver.Label("panel_ui_messagebox", "(Label)msg_text"));
            Assert.NotNull(SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(3002));
            Assert.Equal("Secret Merchant", NpcName(3002));
            GameDriver.Tap("panel_ui_messagebox", "(Button)msg_ok");
            // The 330 frames pass before the restart, so the stored timer must show it has run
            // down a little.
            GameDriver.Step(330);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            int left = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSecretShopTime;
            // The remaining time is read back from the save, somewhere in 3580..3599.
            Assert.InRange(left, 3580, 3599);
            TapNpcName(3002);
            GameDriver.StepUntil(() => SingletonObject<SecretShopMediator>.GetInst().IsOpen, 600);

            // Engine time is advanced to 5 before the timer's end: the shop must still be open.
            // Advancing it 10 more passes the end, which closes the shop, reopens the hub, removes
            // the NPC and its name tag, and zeroes the timer.
            EngineHost.Step(left - 5);
            GameDriver.Step(2);
            Assert.True(SingletonObject<SecretShopMediator>.GetInst().IsOpen);
            EngineHost.Step(10);
            GameDriver.Step(2);
            Assert.False(SingletonObject<SecretShopMediator>.GetInst().IsOpen);
            Assert.True(SingletonObject<HomeMainMediator>.GetInst().IsOpen);
            Assert.Null(SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(3002));
            Assert.False(SingletonObject<CHomeNpc>.GetInst().NpcNameDic.ContainsKey(3002));
            Assert.Equal(0, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSecretShopTime);
        });
    }

    [Fact]
    public void TheWheelNpcOpensTheWheelWhoseSpinTakesItsPriceOrRefusesWhenShort()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            // Setting the first mission to 1005 makes its Process count spins, so each spin can be
            // checked.
            MissionData mission = forver.MissionList[0];
            mission.MissionID = 1005;
            GameDriver.WalkToNpc(3012, () => SingletonObject<LotteryMediator>.GetInst().IsOpen);
            // The price is 10.
            Assert.Equal("10", GameDriver.Label("panel_ui_lottery", "(Label)price"));
            ItemData slot = forver.LotteryList[2];
            int before = items.GetItemNum(slot.ItemID);

            // With 9 money, one short of the price, the spin is refused: the money, the prize item
            // and the mission progress stay unchanged.
            forver.LotteryMoney = 9;
            GameDriver.Tap("panel_ui_lottery", "(Button)spin");
            Assert.Equal(9, forver.LotteryMoney);
            Assert.Equal(before, items.GetItemNum(slot.ItemID));
            Assert.Equal(0, mission.Process);

            // With 13 money the spin costs 10, leaving 3, both in the data and on the money label.
            forver.LotteryMoney = 13;
            // The random seed fixes the spin's outcome; the asserts expect the prize in
            // LotteryList[2], added Num at a time.
            Random.seed = GameDriver.SeedRolling(4, 2, 3);
            GameDriver.Tap("panel_ui_lottery", "(Button)spin");
            Assert.Equal(3, forver.LotteryMoney);
            Assert.Equal("3", GameDriver.Label("panel_ui_lottery", "(Label)money"));
            Assert.Equal(before + slot.Num, items.GetItemNum(slot.ItemID));
            Assert.Equal(1, mission.Process);
        });
    }

    /// <summary>The hub checks the feature unlocks each time it opens; the notices then play out.</summary>
    private static void ReopenHub()
    {
        GameDriver.Tap("panel_ui_home", "(Button)mission", 30);
        GameDriver.Tap("panel_ui_mission", "(Button)back", 30);
        // Waits up to 900 frames for every unlock notice to close, so the next taps reach the hub.
        GameDriver.StepUntil(() => !SingletonObject<SystemOpenMediator>.GetInst().IsOpen, 900);
    }

    private static void TapNpcName(uint npcID)
    {
        // The tag is looked up in NpcNameDic, which throws KeyNotFoundException for an NPC that
        // has no name tag.
        NpcNameComponent tag = SingletonObject<CHomeNpc>.GetInst().NpcNameDic[npcID];
        tag.panel.ElementObj.transform.Find("(Button)npcname").gameObject.SendMessage("OnClick");
        // One frame lets the click be handled before the caller checks anything.
        GameDriver.Step(1);
    }

    private static string NpcName(uint npcID)
    {
        // Reads the systemname label on the NPC's name tag.
        return SingletonObject<CHomeNpc>.GetInst().NpcNameDic[npcID].panel.ElementObj.transform.Find("(Label)systemname").GetComponent<UILabel>().text;
    }
}
