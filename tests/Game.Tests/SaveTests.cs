/*
 * The save: queued and immediate writes through GameDataManager, values and records that come back
 * after a restart, the diamond checksum against an edited save file, the account lists rebuilt at
 * start, a hero's own save with the caps applied when it is loaded, and timers that go on counting
 * after a restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives the running game through GameDriver. Tests that call NewSaveFolder start from
/// an empty save, and each Fresh block is one run of the game, so anything a later block reads must
/// have come back from storage.
/// </summary>
public class SaveTests
{
    [Fact]
    public void QueuedWritesReachStorageOneAFrameAndDeletesFollowUnlessSavedAgain()
    {
        GameDriver.Run(() =>
        {
            GameDriver.StartToLogin();
            GameDriver.Step(60);
            // These queued writes reach GameDataManager's cache at once but not MyPlayerPref. The
            // second write to t_a replaces the pending value instead of queuing a third write.
            GameDataManager.SaveIntData("t_a", 5, false, true);
            GameDataManager.SaveIntData("t_b", 6, false, true);
            GameDataManager.SaveIntData("t_a", 7, false, true);
            // Storage has not seen t_a yet, while GetIntData already answers 7 from the cache.
            // Reads through GameDataManager therefore see the newest value before it is stored.
            Assert.False(MyPlayerPref.HasKey("t_a"));
            Assert.Equal(7, GameDataManager.GetIntData("t_a"));

            // One step flushes one key. t_a was queued first, so it lands with its last value of
            // 7, and t_b waits for the next step; two queued keys need two steps.
            GameDriver.Step(1);
            Assert.Equal(7, MyPlayerPref.GetInt("t_a"));
            Assert.False(MyPlayerPref.HasKey("t_b"));
            GameDriver.Step(1);
            Assert.Equal(6, MyPlayerPref.GetInt("t_b"));

            // SaveData writes through to storage at once, with no step needed.
            GameDataManager.SaveData("t_c", "now");
            Assert.Equal("now", MyPlayerPref.GetString("t_c"));
            // DeleteKey is queued like a write. Until the next step the cached value is still
            // returned; after that step both the storage key and the cached value are gone, and
            // GetStringData gives an empty string.
            GameDataManager.DeleteKey("t_c");
            Assert.Equal("now", GameDataManager.GetStringData("t_c"));
            GameDriver.Step(1);
            Assert.False(MyPlayerPref.HasKey("t_c"));
            Assert.Equal(string.Empty, GameDataManager.GetStringData("t_c"));

            // A save after a pending delete cancels the delete, so after one step storage holds
            // "again" and not nothing.
            GameDataManager.SaveData("t_c", "now");
            GameDataManager.DeleteKey("t_c");
            GameDataManager.SaveData("t_c", "again");
            GameDriver.Step(1);
            Assert.Equal("again", MyPlayerPref.GetString("t_c"));
            Assert.Equal("again", GameDataManager.GetStringData("t_c"));
        });
    }

    [Fact]
    public void ValuesSavedThroughTheGameComeBackAfterARestart()
    {
        // NewSaveFolder gives the two Fresh runs one shared, empty save, so the second run can
        // only see what the first one stored.
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // The 60 steps before this run ends give the queued writes time to reach storage. The
            // second run's asserts fail if any of these values, including the direct field writes
            // on ForverData, was only cached.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(4321, false);
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(250, false);
            data.LastChooseHero = 10103;
            data.IsWhiteAccount = 1;
            // The double is read back with the same true flag in the next run, and 0.25 must come
            // back exactly.
            GameDataManager.SaveDoubleData("t_rate", 0.25, true, true);
            // The value contains a $, the same character the record index uses after each key, and
            // it must still come back whole.
            GameDataManager.SaveData("t_name", "hero$one");
            GameDriver.Step(60);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            Assert.Equal(4321, data.Gold);
            Assert.Equal(250, data.Diamond);
            Assert.Equal(10103, data.LastChooseHero);
            Assert.Equal(1, data.IsWhiteAccount);
            Assert.Equal(0.25, GameDataManager.GetDoubleData("t_rate", true));
            Assert.Equal("hero$one", GameDataManager.GetStringData("t_name"));
        });
    }

    [Fact]
    public void AnEditedDiamondCountIsRefusedAtTheNextStart()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            // 120 diamonds are saved first, so the edit below changes a value that is already
            // stored with its checksum.
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(120, false);
            GameDriver.Step(60);
        });
        // Between runs the file is edited as an outside tool would, setting gd_fd_diamond to 99999
        // and touching nothing else.
        SetSavedValue("gd_fd_diamond", "99999");
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            // The mismatch makes the load set the diamond count to 0; it neither keeps 120 nor
            // takes 99999.
            Assert.Equal(0, manager.ForverData.Diamond);
            Assert.False(manager.CheckDiamond(-100));
            // After the reset the account works again: an add of 30 is counted and, over the next
            // 60 steps, saved anew.
            manager.AddDiamond(30, false);
            Assert.Equal(30, manager.ForverData.Diamond);
            GameDriver.Step(60);
        });
        // Both copies edited alike, without the device's keys: still refused.
        SetSavedValue("gd_fd_diamond", "5000");
        SetSavedValue("gd_fd_de", "5000");
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            // The 30 saved in the second run is lost too. A refused count loads as 0, not as the
            // last value that passed.
            Assert.Equal(0, SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond);
        });
    }

    [Fact]
    public void TheAccountListsAreRebuiltAtTheNextStart()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // Reaching Home on a new save fills TarotData and MissionList. These asserts make sure
            // the comparison below is not between empty lists.
            Assert.NotEmpty(data.TarotData);
            Assert.NotEmpty(data.MissionList);
            // One gift id is added so GiftList is not empty either.
            data.AddGift(4001);
            // The summary line goes into PlayerPrefs directly rather than through GameDataManager.
            // It is a plain copy kept for comparison after the restart, not one of the values
            // being rebuilt.
            PlayerPrefs.SetString("t_lists", Lists());
            GameDriver.Step(60);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            // The second run only reaches login, so the lists must already be rebuilt by then, in
            // the same order, because Lists joins them in list order.
            Assert.Equal(PlayerPrefs.GetString("t_lists"), Lists());
        });
    }

    [Fact]
    public void EachHeroHasItsOwnSaveAndOverCapStatsAreRefundedOnLoad()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            // On a new save the first hero at Home holds one 48000007.
            Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(48000007));
            // Gold sits on ForverData and is shared by every hero of the account, so the 10000
            // held at Home minus 4000 gives the 6000 the next hero sees.
            manager.AddGold(-4000, false);
            // Each stat is pushed past its cap: strength to 10500, luck to 5600 and max HP to
            // 100050. The asserts expect the refund only when this hero is loaded in a later run.
            manager.MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE, 10500);
            manager.MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE, 5600);
            manager.MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE, 100050);
            // The first hero uses up its 48000008; the other hero's count must not follow.
            SingletonObject<ItemManager>.GetInst().CostItem(48000008);
            GameDriver.Step(60);
        });
        GameDriver.Fresh(() =>
        {
            // EnterHero(1) moves one place right of the hero chosen in the last run, which gives
            // 10102 here.
            EnterHero(1);
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            Assert.Equal(10102, manager.MyAvatarData.PlayerID);
            Assert.Equal(6000, manager.ForverData.Gold);
            Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(48000008));
            // Strength added to 10101 does not show on 10102, because extra stats are kept in each
            // hero's own save.
            Assert.Equal(0, manager.MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE));
        });
        GameDriver.Fresh(() =>
        {
            // EnterHero(-1) moves one place left of 10102, back to the first hero, whose save is
            // loaded now and has the caps applied.
            EnterHero(-1);
            AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
            Assert.Equal(10101, manager.MyAvatarData.PlayerID);
            Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(48000007));
            Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(48000008));
            // Strength is cut to its cap of 10000, and the 500 over comes back as 500 of 45010001,
            // one item per point here.
            Assert.Equal(10000, manager.MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE));
            Assert.Equal(500, SingletonObject<ItemManager>.GetInst().GetItemNum(45010001));
            // luck past 5000 comes back as luck stones of 500 (rounded up), max HP past 100000 as life fruits of 10
            Assert.Equal(5000, manager.MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE));
            // Luck of 5600 is 600 over 5000; at 500 per stone, rounded up, that makes 2 of
            // 43000020.
            Assert.Equal(2, SingletonObject<ItemManager>.GetInst().GetItemNum(43000020));
            Assert.Equal(100000, manager.MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE));
            // Max HP of 100050 is 50 over 100000, which at 10 per fruit makes 5 of 45010008.
            Assert.Equal(5, SingletonObject<ItemManager>.GetInst().GetItemNum(45010008));
        });
    }

    [Fact]
    public void ARemovedRecordLosesItsKeysAndLeavesTheIndex()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            ItemData potion = SingletonObject<ItemManager>.GetInst().FindItem(48000007);
            // gameDataStr is the prefix of the record's keys. Each field is stored under that
            // prefix plus a suffix such as GAMEDATA_MYDATA_ITEMDATA_ITEMID.
            string key = potion.gameDataStr;
            // The hero keeps an index string under its own prefix plus
            // GAMEDATA_MYDATA_HERODATA_ITEM, listing each item record's key followed by $.
            string index = hero.gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_ITEM;
            Assert.StartsWith(hero.gameDataStr + "_item_", key);
            Assert.Equal(48000007, MyPlayerPref.GetInt(key + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID));
            Assert.Contains(key + "$", MyPlayerPref.GetString(index));

            // Using the only 48000007 removes its record. Within 30 steps both the field key and
            // the index entry are gone, while the 48000008 record stays.
            Assert.True(SingletonObject<ItemManager>.GetInst().CostItem(48000007));
            GameDriver.Step(30);
            Assert.False(MyPlayerPref.HasKey(key + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID));
            Assert.DoesNotContain(key + "$", MyPlayerPref.GetString(index));
            Assert.NotNull(SingletonObject<ItemManager>.GetInst().FindItem(48000008));
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            // After the restart 48000007 is absent because the index no longer names it, while
            // 48000008 loads with its count of 1.
            Assert.Null(SingletonObject<ItemManager>.GetInst().FindItem(48000007));
            Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(48000008));

            // A record made after the restart gets a key of its own, not one already in use.
            ItemData elixir = SingletonObject<ItemManager>.GetInst().FindItem(48000008);
            ItemData potion = SingletonObject<ItemManager>.GetInst().AddItem(48000007);
            // The new record must not take the elixir's prefix, and the ItemID check confirms the
            // elixir still reads 48000008 after the add.
            Assert.NotEqual(elixir.gameDataStr, potion.gameDataStr);
            Assert.Equal(48000008, elixir.ItemID);
        });
    }

    [Fact]
    public void TimersGoOnCountingAfterARestart()
    {
        GameDriver.NewSaveFolder();
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToHome();
            CTimerManager timers = SingletonObject<CTimerManager>.GetInst();
            // A new account's tower timer starts at 14400 seconds (4 × 3600); the range allows for
            // the seconds startup takes.
            Assert.InRange(timers.GetTowerLeftTime(), 14390, 14400);
            // After these 330 steps the counters on ForverData read a little lower: tower near
            // 14400 and the forever timer near 21600.
            GameDriver.Step(11 * 30);
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            Assert.InRange(data.LeftTowerTime, 14380, 14395);
            Assert.InRange(data.LeftForverTime, 21580, 21595);

            // The tower's day is nearly over when the game is left.
            data.TowerNum = 0;
            // From just after a save, so the next one (10 s on) keeps the last seconds.
            int saved = data.LeftTowerTime;
            // LeftTowerTime on ForverData changes when a save writes it, so waiting for a change
            // starts the count just after a save.
            GameDriver.StepUntil(() => data.LeftTowerTime != saved);
            // With 12 seconds left, 330 steps must leave 1 to 3 seconds, so this many steps stands
            // for about eleven seconds. The next save stores a value in that range.
            timers.SetTowerTime(12);
            GameDriver.Step(11 * 30);
            // TowerNum stays 0 because the tower timer does not reach zero in this run.
            Assert.Equal(0, data.TowerNum);
            Assert.InRange(data.LeftTowerTime, 1, 3);
        });
        GameDriver.Fresh(() =>
        {
            GameDriver.StartToLogin();
            CTimerManager timers = SingletonObject<CTimerManager>.GetInst();
            ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
            // The forever timer resumes near its saved value instead of resetting to 21600.
            Assert.InRange(timers.GetForverLeftTime(), 21560, 21595);
            // TowerNum is still 0 at login. It becomes 3 only after the hero reaches Home below.
            Assert.Equal(0, data.TowerNum);
            GameDriver.LoginToHeroSelect();
            GameDriver.Tap("panel_ui_selectrole", "(Button)ok");
            GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
            // 120 steps cover the 1 to 3 saved seconds. When the tower timer reaches zero,
            // TowerNum is refilled to 3 and the timer starts again near 14400.
            GameDriver.Step(4 * 30);
            Assert.Equal(3, data.TowerNum);
            Assert.InRange(timers.GetTowerLeftTime(), 14390, 14400);
        });
    }

    /// <summary>The account lists LoadForverData rebuilds, as one comparable line.</summary>
    private static string Lists()
    {
        // Heroes are written as id/level, tarot as id/value, missions as their id and gifts
        // comma-joined, each in list order. Any change of content or order changes the string.
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        string text = "heroes";
        foreach (UnLockheroData hero in data.UnlockHeroList)
        {
            text += " " + hero.PlayerID + "/" + hero.HeroLevel;
        }
        text += " tarot";
        foreach (TarotData tarot in data.TarotData)
        {
            text += " " + tarot.TarotID + "/" + tarot.TarotValue;
        }
        text += " missions";
        foreach (MissionData mission in data.MissionList)
        {
            text += " " + mission.MissionID;
        }
        text += " gifts " + string.Join(",", data.GiftList);
        return text;
    }

    /// <summary>From the start to Home with the hero `offset` places right of the last chosen one.</summary>
    private static void EnterHero(int offset)
    {
        GameDriver.StartToLogin();
        GameDriver.LoginToHeroSelect();
        GameDriver.Step(40);
        // A positive offset taps next that many times and a negative one taps last; an offset of 0
        // taps neither and enters the last chosen hero.
        for (int i = 0; i < Math.Abs(offset); i++)
        {
            GameDriver.Tap("panel_ui_selectrole", offset > 0 ? "(Button)next" : "(Button)last", 5);
        }
        GameDriver.Tap("panel_ui_selectrole", "(Button)ok");
        // Waits for the Home state, then steps 5 more times before the caller reads the hero's
        // data.
        GameDriver.StepUntil(() => GameDriver.State == eGameState.Home);
        GameDriver.Step(5);
    }

    /// <summary>Edits one value in the saved PlayerPrefs file, as a tool outside the game would.</summary>
    internal static void SetSavedValue(string key, string value)
    {
        // The file lies in the folder named by GAME_DATA_PATH. Each line holds a leading field,
        // the key and the value, separated by tabs.
        string file = Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_PATH"), "PlayerPrefs.txt");
        string[] lines = File.ReadAllLines(file);
        // Every line needs at least one tab, or Split('\t')[1] throws. The first line whose second
        // field equals key is the one edited.
        int found = Array.FindIndex(lines, line => line.Split('\t')[1] == key);
        // A key not in the file fails the test with the key as its message.
        Assert.True(found >= 0, key);
        // The leading field and the key are kept and only the value is replaced, so the line keeps
        // its place and form.
        lines[found] = lines[found].Split('\t')[0] + "\t" + key + "\t" + value;
        File.WriteAllLines(file, lines);
    }
}
