/*
 * Mercenaries: hiring at the mercenary captain (reached without paying through the gift screen's
 * Back), refreshing the offers, deploying, evolving, dismissing, rerolling skills and the trial;
 * and the pet tables. Mercenaries the tests start with are hired the way a mercenary item does it
 * (CreateMercenary + EmployMercenary without the shop), and levelled through AddMercenaryExp.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MercenaryTests
{
    [Fact]
    public void HiringAtTheCaptainSpendsGoldAndAddsTheMercenary()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenShopWithoutPaying();

            // The shop holds three offers.
            Assert.Equal(3, Avatar().MercenaryShopData.Count);
            // The offer at Pos 0 is the one in grid element 0, which the taps below use.
            MercenaryData offer = Avatar().MercenaryShopData.Find(m => m.Pos == 0);
            int price = Manager().GetEmployPrice(offer);
            // The price is added on top of the current gold, so the purchase can be afforded
            // whatever the start.
            Adm().AddGold(price, false);
            int gold = Adm().ForverData.Gold;

            GameDriver.TapGridElement(SHOP, OFFERS, 0, "(Button)buy");

            Assert.Equal(gold - price, Adm().ForverData.Gold);
            Assert.Single(Avatar().MyMercenaryData);
            Assert.Equal(offer.MercenaryID, Avatar().MyMercenaryData[0].MercenaryID);
            // The bought offer leaves the shop list, which drops to 2.
            Assert.Equal(2, Avatar().MercenaryShopData.Count);
            // The emptied slot sells nothing a second time.
            GameDriver.TapGridElement(SHOP, OFFERS, 0, "(Button)buy");
            Assert.Equal(gold - price, Adm().ForverData.Gold);
            Assert.Single(Avatar().MyMercenaryData);
        });
    }

    [Fact]
    public void HiringIsRefusedWithoutGoldOrWithTenMercenaries()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            OpenShopWithoutPaying();
            MercenaryData offer = Avatar().MercenaryShopData.Find(m => m.Pos == 0);
            int price = Manager().GetEmployPrice(offer);
            // A negative amount sets gold to exactly price - 1; for example 5000 gold and a price
            // of 3000 add -2001, giving 2999.
            Adm().AddGold(price - 1 - Adm().ForverData.Gold, false);

            GameDriver.TapGridElement(SHOP, OFFERS, 0, "(Button)buy");
            // The refusal comes with the recharge prompt, which is declined.
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(price - 1, Adm().ForverData.Gold);
            Assert.Empty(Avatar().MyMercenaryData);

            // One more gold makes the offer affordable, so the later refusal can only come from
            // the roster being full at 10.
            Adm().AddGold(1, false);
            for (int i = 0; i < 10; i++)
            {
                Hire(60001);
            }
            // With ten mercenaries the tap takes no gold and adds no mercenary, and the offer
            // stays in the shop.
            GameDriver.TapGridElement(SHOP, OFFERS, 0, "(Button)buy");
            Assert.Equal(price, Adm().ForverData.Gold);
            Assert.Equal(10, Avatar().MyMercenaryData.Count);
            Assert.Contains(offer, Avatar().MercenaryShopData);
        });
    }

    [Fact]
    public void RefreshingTheOffersCostsGoldThatRisesWithEachRefresh()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            // Offers 60001..60003 are set before opening, so the refresh below asks no question.
            SetOffers(60001, 60002, 60003);
            OpenShopWithoutPaying();
            int gold = Adm().ForverData.Gold;
            List<MercenaryData> before = new List<MercenaryData>(Avatar().MercenaryShopData);

            GameDriver.Tap(SHOP, "(Button)refresh");

            // The first refresh costs 1000 and replaces all three offers with new entries.
            Assert.Equal(gold - 1000, Adm().ForverData.Gold);
            Assert.Equal(3, Avatar().MercenaryShopData.Count);
            Assert.DoesNotContain(Avatar().MercenaryShopData, m => before.Contains(m));
            // The tip shows the next price, 2000.
            Assert.Equal("Refresh cost: 2000 gold", GameDriver.Label(SHOP, "(Label)tip"));
            // The button rests for half a second after a refresh.
            GameDriver.Tap(SHOP, "(Button)refresh");
            Assert.Equal(gold - 1000, Adm().ForverData.Gold);
        });
    }

    [Fact]
    public void RefreshAsksBeforeDroppingARareOfferRefusesWithoutGoldAndTheTimerMakesItFreeAgain()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            SetOffers(60001, 60005, 60002);
            OpenShopWithoutPaying();
            int gold = Adm().ForverData.Gold;

            GameDriver.Tap(SHOP, "(Button)refresh");
            // Offer 60005 makes the refresh ask first; declining keeps the gold and the offer.
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(gold, Adm().ForverData.Gold);
            Assert.Contains(Avatar().MercenaryShopData, m => m.MercenaryID == 60005);

            GameDriver.Tap(SHOP, "(Button)refresh");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(gold - 1000, Adm().ForverData.Gold);
            // RefreshMercenaryNum counts the paid refreshes, and the price grows from it.
            Assert.Equal(1, Avatar().RefreshMercenaryNum);

            // 2000 for the next refresh, with 1999 gold: the recharge prompt instead.
            SetOffers(60001, 60002, 60003);
            // Gold is set to exactly 1999, and 20 frames let the refresh button's rest end.
            Adm().AddGold(1999 - Adm().ForverData.Gold, false);
            GameDriver.Step(20);
            GameDriver.Tap(SHOP, "(Button)refresh");
            // 1999 is below 2000, so the refresh is refused and the recharge prompt is declined;
            // neither the gold nor the count changes.
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(1999, Adm().ForverData.Gold);
            Assert.Equal(1, Avatar().RefreshMercenaryNum);

            // The three-hour restock is free and starts the price over.
            EngineHost.Step(3 * 3600f + 1f);
            GameDriver.Step(2);
            Assert.Equal(1999, Adm().ForverData.Gold);
            Assert.Equal(0, Avatar().RefreshMercenaryNum);
            Assert.Equal("Refresh cost: 1000 gold", GameDriver.Label(SHOP, "(Label)tip"));
        });
    }

    [Fact]
    public void DeployingAMercenaryMakesItTheHomeCompanion()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // The mercenary button is hidden until LevelUp(10).
            Assert.False(GameDriver.Element(HOME, "(Button)mercenary").activeSelf);
            Adm().LevelUp(10);
            Hire(60002);
            // The session steps until the save is written, so the next boot loads the hire.
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            OpenRoster();
            // The roster shows the number of mercenaries against the cap of 10.
            Assert.Equal("1 / 10", GameDriver.Label(ROSTER, "(Label)mercenarynum"));
            Assert.Null(Companion());

            // The fight button toggles deployment: the first tap deploys, and the button then
            // reads Withdraw.
            GameDriver.Tap(ROSTER, "(Button)fight");

            MercenaryData merc = Avatar().MyMercenaryData[0];
            Assert.Equal(merc.Pos, Avatar().MercenaryFightPos);
            Assert.Same(merc, Manager().GetCurrFightMercenary());
            Assert.Equal("Withdraw", GameDriver.Element(ROSTER, "(Button)fight").GetComponentInChildren<UILabel>().text);
            GameDriver.Step(5);
            Assert.NotNull(Companion());

            GameDriver.Tap(ROSTER, "(Button)fight");
            // Withdrawing sets MercenaryFightPos to 255 and removes the companion.
            Assert.Equal(255, Avatar().MercenaryFightPos);
            Assert.Null(Companion());
        });
    }

    [Fact]
    public void EvolvingAtTheBandCapSpendsSealsAndGoldForTheNextStar()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(10);
            // The large amount of exp stops at the band cap, level 30.
            Manager().AddMercenaryExp(Hire(60003), 100000000);
            // Three seals and 100000 gold are exactly what the evolve below takes.
            SingletonObject<ItemManager>.GetInst().AddItem(SEAL, 3);
            Adm().AddGold(100000, false);
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            OpenRoster();
            MercenaryData merc = Avatar().MyMercenaryData[0];
            Assert.Equal(30, merc.Level);
            int hp = merc.MaxHp;
            int gold = Adm().ForverData.Gold;
            Assert.True(GameDriver.Element(ROSTER, "(Button)evolve").activeSelf);

            GameDriver.Tap(ROSTER, "(Button)evolve");
            GameDriver.AnswerMessageBox(true);

            Assert.Equal(31, merc.Level);
            Assert.Equal(0, merc.Exp);
            // The evolve raises MaxHp by 1.2 and truncates it, for example 1001 becomes 1201; it
            // also moves to level 31 with 0 exp.
            Assert.Equal((int)(hp * 1.2f), merc.MaxHp);
            Assert.Equal(gold - 100000, Adm().ForverData.Gold);
            Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(SEAL));
            // Level 31 shows as "Lv.1", counted within the new band, and the first star is full.
            Assert.Equal("Lv.1", GameDriver.Label(ROSTER, "(Label)level"));
            Assert.Equal("star_full", GameDriver.GridElement(ROSTER, "(DynamicComponent)mercenarystar", 0, "(Sprite)star").GetComponent<UISprite>().spriteName);
            // The evolve button hides again, because 31 is below the next band's cap.
            Assert.False(GameDriver.Element(ROSTER, "(Button)evolve").activeSelf);
        });
    }

    [Fact]
    public void EvolveWaitsForTheBandCapAndRefusesWithoutGoldOrSeals()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(10);
            MercenaryData low = Hire(60003);
            // Summing GetMaxExp over levels 1..28 gives exactly enough exp to reach 29 with
            // nothing over, one level short of the cap.
            int exp = 0;
            for (int lv = 1; lv < 29; lv++)
            {
                exp += Manager().GetMaxExp(lv);
            }
            Manager().AddMercenaryExp(low, exp);
            // The second mercenary is raised to the cap, 30, as the one that can evolve.
            Manager().AddMercenaryExp(Hire(60003), 100000000);
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            OpenRoster();
            Assert.Equal(29, Avatar().MyMercenaryData[0].Level);
            Assert.False(GameDriver.Element(ROSTER, "(Button)evolve").activeSelf);

            // Selecting grid element 1 makes the second mercenary the current one, and its evolve
            // button shows.
            GameDriver.TapGridElement(ROSTER, "(DynamicComponent)mercenarycomponent", 1, "(Toggle)select");
            MercenaryData merc = Avatar().MyMercenaryData[1];
            Assert.True(GameDriver.Element(ROSTER, "(Button)evolve").activeSelf);
            int gold = Adm().ForverData.Gold;

            // 10000 gold of 100000: the recharge prompt follows the confirmation.
            GameDriver.Tap(ROSTER, "(Button)evolve");
            // The confirmation is answered first, then the recharge prompt is declined; the level
            // and the gold stay the same.
            GameDriver.AnswerMessageBox(true);
            GameDriver.AnswerMessageBox(false);
            Assert.Equal(30, merc.Level);
            Assert.Equal(gold, Adm().ForverData.Gold);

            // Gold but no seals.
            Adm().AddGold(100000, false);
            // With the gold present but no seals, the confirmed evolve is still refused, and no
            // gold is taken.
            GameDriver.Tap(ROSTER, "(Button)evolve");
            GameDriver.AnswerMessageBox(true);
            Assert.Equal(30, merc.Level);
            Assert.Equal(gold + 100000, Adm().ForverData.Gold);
        });
    }

    [Fact]
    public void DismissingAnEvolvedMercenaryReturnsItsSealsAndEndsItsDeployment()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(10);
            MercenaryData merc = Hire(60003);
            Manager().AddMercenaryExp(merc, 100000000);
            SingletonObject<ItemManager>.GetInst().AddItem(SEAL, 3);
            Adm().AddGold(100000, false);
            // EvolveMercenary returns 0 on success, as asserted here and in RaiseToLastStar.
            Assert.Equal(0, Manager().EvolveMercenary(merc));
            // The evolved mercenary is also deployed, so dismissing it must end the deployment.
            Avatar().MercenaryFightPos = merc.Pos;
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            GameDriver.Step(5);
            Assert.NotNull(Companion());
            OpenRoster();

            GameDriver.Tap(ROSTER, "(Button)fire");
            // Declining the dismissal keeps the mercenary.
            GameDriver.AnswerMessageBox(false);
            Assert.Single(Avatar().MyMercenaryData);

            GameDriver.Tap(ROSTER, "(Button)fire");
            GameDriver.AnswerMessageBox(true);

            Assert.Empty(Avatar().MyMercenaryData);
            // The dismissal gives back the three seals spent on the evolve, resets
            // MercenaryFightPos to 255 and removes the companion.
            Assert.Equal(3, SingletonObject<ItemManager>.GetInst().GetItemNum(SEAL));
            Assert.Equal(255, Avatar().MercenaryFightPos);
            Assert.Null(Companion());
            Assert.Equal("0 / 10", GameDriver.Label(ROSTER, "(Label)mercenarynum"));
        });
    }

    [Fact]
    public void RerollingSkillsUsesARefreshCardAndDrawsFromTheMercenarysPool()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(10);
            Hire(60001);
            SingletonObject<ItemManager>.GetInst().AddItem((int)eDefaultItemID.SkillRefreshCard, 5);
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            OpenRoster();
            MercenaryData merc = Avatar().MyMercenaryData[0];
            // The pool is the template's list of passive skills that new skills are drawn from.
            List<int> pool = HolderManager.m_MercenaryHolder.GetStaticInfo(60001).UnActiveSkillList;
            string first = string.Join(";", merc.UnActiveSkill());
            int taps = 0;
            // A reroll can draw the same pair again, so it is repeated until the skills change or
            // the five cards run out.
            do
            {
                GameDriver.Tap(ROSTER, "(Button)refreshskill");
                GameDriver.AnswerMessageBox(true);
                taps++;
            }
            while (string.Join(";", merc.UnActiveSkill()) == first && taps < 5);

            Assert.NotEqual(first, string.Join(";", merc.UnActiveSkill()));
            // Each tap uses one card, so the count left is 5 minus the taps.
            Assert.Equal(5 - taps, SingletonObject<ItemManager>.GetInst().GetItemNum((int)eDefaultItemID.SkillRefreshCard));
            // The mercenary keeps two skills, all from the pool, and the skill list shows two
            // entries.
            Assert.Equal(2, merc.UnActiveSkill().Count);
            Assert.All(merc.UnActiveSkill(), id => Assert.Contains(id, pool));
            Assert.Equal(2, GameDriver.Element(ROSTER, "(DynamicComponent)beidongskill").transform.childCount);
        });
    }

    [Fact]
    public void RerollWithoutACardChangesNothing()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(10);
            Hire(60001);
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            OpenRoster();
            MercenaryData merc = Avatar().MyMercenaryData[0];
            string skills = string.Join(";", merc.UnActiveSkill());

            GameDriver.Tap(ROSTER, "(Button)refreshskill");
            // Without a card the confirmed reroll leaves the skills unchanged.
            GameDriver.AnswerMessageBox(true);

            Assert.Equal(skills, string.Join(";", merc.UnActiveSkill()));
        });
    }

    [Fact]
    public void ThePromotionShowsOnlyForALegendAtTheLastStarAndTakesItOnTheTrialBattle()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            Adm().LevelUp(10);
            // 60007 is hired first and so is grid element 0.
            RaiseToLastStar(Hire(60007));
            RaiseToLastStar(Hire(60005));
            // One exp item is given; after a refused trial its count must still be 1.
            SingletonObject<ItemManager>.GetInst().AddItem((int)eDefaultItemID.MercenaryExp, 1);
            GameDriver.StepUntilSaved();
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            OpenRoster();
            // At level 390 the last star's cap is reached, and there is no evolve.
            Assert.Equal(390, Avatar().MyMercenaryData[0].Level);
            Assert.False(GameDriver.Element(ROSTER, "(Button)evolve").activeSelf);
            // a gold mercenary at the last star can't join the trial, the legend can
            GameDriver.TapGridElement(ROSTER, "(DynamicComponent)mercenarycomponent", 1, "(Toggle)select");
            Assert.False(GameDriver.Element(ROSTER, "(Button)promotion").activeSelf);
            GameDriver.TapGridElement(ROSTER, "(DynamicComponent)mercenarycomponent", 0, "(Toggle)select");
            Assert.True(GameDriver.Element(ROSTER, "(Button)promotion").activeSelf);

            // The trial wants a war card first.
            GameDriver.Tap(ROSTER, "(Button)promotion");
            GameDriver.AnswerMessageBox(true);
            GameDriver.Step(30);
            Assert.Equal(eGameState.Home, GameDriver.State);
            Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum((int)eDefaultItemID.MercenaryExp));

            // With a war card the trial loads battle scene 3001 and uses the card.
            SingletonObject<ItemManager>.GetInst().AddItem((int)eDefaultItemID.WarCard, 1);
            GameDriver.Tap(ROSTER, "(Button)promotion");
            GameDriver.AnswerMessageBox(true);

            GameDriver.StepUntil(() => GameDriver.State == eGameState.Battle);
            Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum((int)eDefaultItemID.WarCard));
            Assert.Equal(3001, SingletonObject<BattleScene>.GetInst().SceneContent.Key);
            GameDriver.StepUntil(() => SingletonObject<BattleInfoMediator>.GetInst().IsOpen);
        });
    }

    [Fact]
    public void TheDeployedMercenaryGainsExperienceFromTheBattlesKills()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToHome();
            MercenaryData merc = Hire(60001);
            Avatar().MercenaryFightPos = merc.Pos;
            // The map is entered and fought in auto mode using the challenge tests' helpers.
            ChallengeTests.EnterChallenge(0);
            ChallengeTests.FightInAuto();
            // The map's kills give 280 exp: 50 and 200 for levels 2 and 3, and 30 over.
            Assert.Equal(3, merc.Level);
            Assert.Equal(30, merc.Exp);
        });
    }

    [Fact]
    public void PetTablesLoadWithTheirModels()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToLogin();
            PetContent pet = HolderManager.m_PetHolder.GetStaticInfo(1);
            Assert.Equal(3801401, pet.PetName);
            // The pet's model loader is the same object that the model table holds for id 1.
            Assert.Same(HolderManager.m_PetModelHolder.GetStaticInfo(1), pet.ModelLoader);
            Assert.NotNull(HolderManager.m_PetSkillHolder.GetStaticInfo(1));
        });
    }

    /// <summary>
    /// NPC id of the mercenary captain, and the item id used as seals in evolves.
    /// </summary>
    private const uint CAPTAIN = 3009;
    private const int SEAL = 44000104;
    private const string HOME = "panel_ui_home";
    private const string SHOP = "panel_ui_mercenaryshop";
    private const string OFFERS = "(DynamicComponent)mercenary";
    private const string ROSTER = "panel_ui_mercenary";

    /// <summary>Walks to the mercenary captain; an unpaid player gets the gift screen, whose Back
    /// leads into the shop.</summary>
    private static void OpenShopWithoutPaying()
    {
        // Walking to the captain opens the gift screen, with the shop still closed until Back.
        GameDriver.WalkToNpc(CAPTAIN, () => SingletonObject<MercenaryGiftMediator>.GetInst().IsOpen);
        Assert.False(SingletonObject<MercenaryShopMediator>.GetInst().IsOpen);
        GameDriver.Tap("panel_ui_mercenarygift", "(Button)back");
        Assert.True(SingletonObject<MercenaryShopMediator>.GetInst().IsOpen);
    }

    private static void OpenRoster()
    {
        GameDriver.Tap(HOME, "(Button)mercenary");
        Assert.True(SingletonObject<MercenaryMediator>.GetInst().IsOpen);
    }

    /// <summary>Replaces the shop's offers, as a refresh does, with the given templates.</summary>
    private static void SetOffers(params int[] ids)
    {
        // The shop is cleared, then each template is added at Pos i so that grid order follows the
        // arguments. The list is saved, and an open shop screen is redrawn through InitData.
        Avatar().ClearMercenaryShop();
        for (int i = 0; i < ids.Length; i++)
        {
            Avatar().AddMercenaryShop(Manager().CreateMercenary(ids[i], i, false), false);
        }
        Avatar().SaveMercenaryShop();
        if (SingletonObject<MercenaryShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<MercenaryShopMediator>.GetInst().InitData();
        }
    }

    private static MercenaryData Hire(int id)
    {
        // The mercenary is created at Pos 0 and hired without the shop; the hire must succeed. The
        // data is returned so that tests can level or deploy it.
        MercenaryData data = Manager().CreateMercenary(id, 0, false);
        Assert.True(Manager().EmployMercenary(data, false));
        return data;
    }

    /// <summary>Levels and evolves through every band up to the last star's cap (level 390).</summary>
    private static void RaiseToLastStar(MercenaryData merc)
    {
        // Cost[1] is the number of seals that each evolve of this template uses.
        int cost = HolderManager.m_MercenaryHolder.GetStaticInfo(merc.MercenaryID).Cost[1];
        // For each star below the max, the loop raises the mercenary to the band cap, gives the
        // seals and the exact gold, and evolves. A final exp grant then reaches the last cap.
        for (int star = 0; star < Manager().GetMaxStar(); star++)
        {
            Manager().AddMercenaryExp(merc, 100000000);
            SingletonObject<ItemManager>.GetInst().AddItem(SEAL, cost);
            Adm().AddGold(Manager().GetEvolvePrice(merc), false);
            Assert.Equal(0, Manager().EvolveMercenary(merc));
        }
        Manager().AddMercenaryExp(merc, 100000000);
    }

    /// <summary>The home companion's model, or null when none is out.</summary>
    private static GameObject Companion()
    {
        // The companion's CObject is unwrapped to its GameObject.
        CObject obj = GameDriver.Companion();
        return obj == null ? null : obj.gameCObject;
    }

    private static AvatarDataManager Adm()
    {
        // The three helpers below are short access to the singletons that the tests read and
        // change.
        return SingletonObject<AvatarDataManager>.GetInst();
    }

    private static AvatarData Avatar()
    {
        return Adm().MyAvatarData;
    }

    private static MercenaryManager Manager()
    {
        return SingletonObject<MercenaryManager>.GetInst();
    }
}
