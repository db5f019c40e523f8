/*
 * Holds the current hero's runtime state next to the account-wide ForverData, rebuilds both from
 * '$'-separated saved records, and recomputes the hero's combat attribute card. LoadForverData
 * fills the account data and its timers first. InitNewPlayerData then either creates a fresh hero
 * with starter skills, items and shops or rebuilds a saved one through LoadAvatarData, and both
 * paths finish in UpdateAvatarCard. UpdateAvatarCard runs UpdateExtraSkill and then GetAvatarCard,
 * which stack level growth, books, equipment, talents, tarot and rune effects into the shared
 * m_currCharacterCard. Experience, gold, diamond and purchase handlers change stored values, clamp
 * them and refresh whichever panels are open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


/// <summary>
/// One shared instance, reached through SingletonObject&lt;AvatarDataManager&gt;.GetInst(). Several
/// methods here read ForverData through that accessor instead of through this object, so both must
/// be the same object for their changes to land in one place.
/// </summary>
public class AvatarDataManager : SingletonObject<AvatarDataManager>
{
    /// <summary>
    /// Current hero's data. It is null until InitNewPlayerData creates it. LoadAvatarData, AddExp,
    /// LevelUp, the book methods and the card calculation all dereference it without a check, so
    /// they need that call to have succeeded first.
    /// </summary>
    private AvatarData      m_avatarData;
    public AvatarData       MyAvatarData
    {
        get { return m_avatarData; }
        set { m_avatarData = value; }
    }

    /// <summary>
    /// Account-wide record shared by every hero: gold, diamonds, unlocked heroes, timers and
    /// purchase state. It is created once with a fixed key, and the property has no setter, so the
    /// object is never replaced.
    /// </summary>
    private ForverData m_forverData = new ForverData(GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_STR);

    public ForverData ForverData
    {
        get { return m_forverData; }
    }

    //player currCard
    private stCharacterCard m_currCharacterCard;
    /// <summary>
    /// Result of the last UpdateAvatarCard run. UpdateAvatarCard replaces it with a new card before
    /// recalculating, and GetExtraLevel and the battle avatar read their values from it, so it is
    /// only current after a recalculation.
    /// </summary>
    public stCharacterCard CurrCharacterCard
    {
        get { return m_currCharacterCard; }
    }

    //最近一次挑战的章节id
    public int CurrChallengeID { get; set; }

    public int CurrProtectMode { get; set; }

    //当前通天塔楼层
    public int CurrTowerLevel { get; set; }


    //当前体力本选择的地图
    public int CurrPhypleMapItemID { get; set; }
    //当前体力本地图DICT
    public Dictionary<int, double> CurrPhypleMapData;
    /// <summary>
    /// Written only by SetCurrMapAttr, together with CurrPhypleMapData and CurrPhypleMapItemID. The
    /// dictionary stays null until the first call that passes every check there. This flag is true
    /// when at least one map attribute key points at a map buff whose AttrType is 101.
    /// </summary>
    public bool CurrPhypleDoubleBoss;

    public AvatarDataManager()
    {


    }

    /// <summary>
    /// Makes the hero with id nPlayerID current, and the unlock record for that id decides the
    /// path. A record flagged IsNewPlayer == 1 gets brand-new data, starter skills and items, and
    /// has the flag cleared. Any other record is rebuilt from its stored key and has over-limit
    /// attributes converted into items. Both paths end in UpdateAvatarCard. LoadForverData has to
    /// run before this, since the unlock records come from ForverData.
    /// </summary>
    public void InitNewPlayerData(int nPlayerID)
    {
        // 通过nPlayerID去获取玩家数据
        UnLockheroData pData = ForverData.GetUnlockHeroData(nPlayerID);
        // No unlock record for this id: return before touching m_avatarData, so the previous hero,
        // if any, stays current and its card is not recalculated.
        if ( null == pData )
        {
            return ;
        }

        if ( 1 == pData.IsNewPlayer )
        {
            // 新玩家创建新数据
            string strGameDataString = GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().
                ForverData.gameDataStr, eGameDataType.HeroData);
            // The key created just above seeds the new AvatarData and is stored on the unlock
            // record on the next line. GetGameDataString has already advanced GameDataIndex, so
            // this key is unique, and it is the one the saved-hero branch reads back on a later
            // start.
            m_avatarData = new AvatarData(strGameDataString);
            pData.HeroGameDataString = strGameDataString;
            m_avatarData.PlayerID = nPlayerID;
            // 设置非新玩家或者从GameData中获取数据
            pData.IsNewPlayer = 0;

            // Clearing IsNewPlayer above means the next start for this hero takes the else branch.
            // The unlock record's HeroLevel and the hero's own Level are both set to 1 so they
            // agree; LevelUp keeps them in step afterwards.
            pData.HeroLevel = 1;
            m_avatarData.Level = 1;
            m_avatarData.MercenaryFightPos = 255;

            // Account-wide first-time setup. It runs only while FirstLogined is 0 and sets it to 1
            // at the end, so it happens once per account rather than once per hero; heroes created
            // later skip it.
            if ( ForverData.FirstLogined == 0 )
            {
                SingletonObject<TarotManager>.GetInst().CreateTarot(true); // 初始化塔罗牌
                SingletonObject<LotteryManager>.GetInst().ClearLottery();  // 初始化幸运转盘
                // The two timers are given 3600 * 4 = 14400 and 3600 * 6 = 21600, so the tower
                // timer starts at two thirds of the refresh timer's length.
                SingletonObject<CTimerManager>.GetInst().SetTowerTime(3600 * 4);  // 下次挑战时间
                SingletonObject<CTimerManager>.GetInst().SetForverTime(3600 * 6);  // 下次更新时间
                ForverData.TowerNum = 3;    //永恒殿堂数目
                ForverData.TowerBuyNum = 0; //永恒殿堂可购买次数
                ForverData.LeftAdvertisingNum = 10; //免费抽取次数

                SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver = 0; // 每天不重置任务
                SingletonObject<MissionManager>.GetInst().RefreshMissionEveryday();     // 初始化任务
                SingletonObject<LotteryManager>.GetInst().InitLotteryEveryday();        // 初始化幸运次数
                // Starting gold is granted with ShowHUD false, so no award popup appears. AddGold
                // still applies its 2,000,000,000 limit and refreshes any open shop panels.
                AddGold(10000, false);
                ForverData.FirstLogined = 1;
            }

            // 第一次创建角色
            PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(nPlayerID);
            // Player id 0 gets neither regular skills nor a talent skill. Every other id takes
            // both from its static PlayerContent, which is read here without a null check.
            if ( nPlayerID != 0 )   // 安妮没有技能
            {
                List<int> pList = playerContent.SkillList;
                for (int i = 0, iCount = pList.Count; i < iCount; ++i)
                {
                    // Each skill gets its own save key built from the hero's key, so every
                    // iteration advances GameDataIndex once. Skills start at level 0 in list
                    // order: the first id in SkillList gets Pos 0, the second Pos 1, and so on.
                    SkillData skill = new SkillData(AvatarDataManager.GetGameDataString(
                        MyAvatarData.gameDataStr, eGameDataType.Skill));
                    skill.SkillUpID = pList[i];
                    skill.Level     = 0;
                    skill.IsNewSkill = false;
                    skill.Pos = i;
                    m_avatarData.AddSkill(skill, true);
                }

                // The talent is added after the regular skills at level 1 with Pos -1, which keeps
                // it apart from the 0-based slot positions used by the loop above.
                SkillData skillTianfu = new SkillData(AvatarDataManager.GetGameDataString(
                    MyAvatarData.gameDataStr, eGameDataType.Skill));
                skillTianfu.SkillUpID = playerContent.Tianfu;
                skillTianfu.Level = 1;
                skillTianfu.IsNewSkill = false;
                skillTianfu.Pos = -1;
                m_avatarData.AddSkill(skillTianfu, true);
            }
            // Two fixed starter items are added for every new hero, including id 0, after the
            // skills and before the shops are rolled.
            SingletonObject<ItemManager>.GetInst().AddItem(48000007);
            SingletonObject<ItemManager>.GetInst().AddItem(48000008);

            // Item shop, skill shop and mercenaries are refreshed with true right after the hero's
            // data is created, so they are filled for this hero before its first card calculation.
            SingletonObject<ItemManager>.GetInst().RefreshShop(true);
            SingletonObject<SkillManager>.GetInst().RefreshShop(true);
            SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(true);

            m_avatarData.MainStoryID = 1001;
            m_avatarData.WeaponQuality = 1;
            //是否开启了竞技场，刷新竞技场佣兵
            if (SingletonObject<OpenManager>.GetInst().IsOpen(1003))
            {
                SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(true);
            }
            

            // InitOpenDict is called with true on this new-hero path and with false on the
            // saved-hero path below; each InitNewPlayerData call reaches exactly one of the two.
            SingletonObject<OpenManager>.GetInst().InitOpenDict(true);
        }
        else
        {
            // 从GameData中获取数据
            string strGameDataStr = pData.HeroGameDataString;
            // Saved hero: the key stored on the unlock record when the hero was created is used
            // both to build AvatarData and, inside LoadAvatarData, as the prefix of every record
            // category.
            m_avatarData = new AvatarData(strGameDataStr);
            m_avatarData.PlayerID = nPlayerID;
            // LoadAvatarData fills MyAvatarData, so it must follow the assignment above. Running
            // it earlier would add equipment, skills and shop entries to the previous hero, or
            // dereference null.
            LoadAvatarData(strGameDataStr);

            SingletonObject<OpenManager>.GetInst().InitOpenDict(false);

            {
                // The next blocks cap saved extra attributes and turn the surplus into items,
                // lowering the attribute by adding a negative amount. Luck is capped at 5000, and
                // each started 500 of surplus gives one item. Example: luck 6200 leaves a surplus
                // of 1200; 1200 / 500 = 2 with remainder 200, so 3 items.
                int luckyValue = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE);
                if (luckyValue > 5000)
                {
                    m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE, 5000 - luckyValue);
                    int restLuckPoint = luckyValue - 5000;
                    SingletonObject<ItemManager>.GetInst().AddItem(43000020, restLuckPoint / 500 + (restLuckPoint % 500 != 0 ? 1 : 0));
                }

            }

            {
                // Strength, agility and intelligence are each capped at 10000, and every point of
                // surplus becomes one unit of the same item. Example: strength 10350 drops to
                // 10000 and adds 350 items.
                int strenValue = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE);
                if (strenValue > 10000)
                {
                    m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE, 10000 - strenValue);
                    SingletonObject<ItemManager>.GetInst().AddItem(45010001, strenValue - 10000);
                }
            }

            {
                int value = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE);
                if (value > 10000)
                {
                    m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE, 10000 - value);
                    SingletonObject<ItemManager>.GetInst().AddItem(45010001, value - 10000);
                }
            }

            {
                int value = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
                if (value > 10000)
                {
                    m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, 10000 - value);
                    SingletonObject<ItemManager>.GetInst().AddItem(45010001, value - 10000);
                }
            }

            {
                int value = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE);
                // Max HP is capped at 100000, and the surplus converts at ten points per item,
                // rounded down. Example: 100025 gives 2 items, and the remaining 5 points are
                // dropped.
                if (value > 100000)
                {
                    m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE, 100000 - value);
                    SingletonObject<ItemManager>.GetInst().AddItem(45010008, (value - 100000) / 10);
                }

            }
             
             
        }
        // Both branches reach this line, so the card is rebuilt for every hero that had an unlock
        // record; the early return above is the only way to skip it.
        UpdateAvatarCard();

    }

    /// <summary>
    /// Rebuilds account-wide collections from saved strings. Each category is one string of records
    /// joined with '$'. Every non-empty record is parsed by its data class and added to ForverData
    /// with false as the second argument. After all categories load, the remaining times saved in
    /// ForverData restart the account timers. InitNewPlayerData relies on the unlock-hero records
    /// loaded first here.
    /// </summary>
    public void LoadForverData()
    {
        // 英雄数据

        string strAllHeroData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO);
        // Split keeps empty pieces: "a$b$" gives "a", "b" and "". That is why every loop skips
        // empty entries instead of parsing them.
        string[] heroDataArray = strAllHeroData.Split('$');
        
        //add to player list
        foreach (var strHeroData in heroDataArray )
        {
            if ( string.IsNullOrEmpty(strHeroData) )
            {
                continue;
            }
            
            UnLockheroData pData = new UnLockheroData(strHeroData);
            int nPlayerID = pData.PlayerID;

            // Hero, achievement, tarot, battle and egg records are added without an id check,
            // while depot, mission and lottery records below are dropped when their id is 0.
            ForverData.AddUnlockHero(pData, false);
        }

        // 成就数据

        string strAllAchieveData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_ACHIEVE);
        string[] achieveDataArray = strAllAchieveData.Split('$');

        foreach (var strAchieveData in achieveDataArray )
        {
            if (string.IsNullOrEmpty(strAchieveData))
            {
                continue;
            }

            AchieveData achData = new AchieveData(strAchieveData);
            int nAchId = achData.AchieveID;

            ForverData.AddUnlockAchieve(achData, false);
        }

        // 塔罗数据

        string strAllTarotData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_TAROT);
        string[] tarotDataArray = strAllTarotData.Split('$');
        foreach (var strTarotData in tarotDataArray)
        {
            if ( string.IsNullOrEmpty(strTarotData) )
            {
                continue;
            }

            TarotData experienceData = new TarotData(strTarotData);
            int id = experienceData.TarotID;

            ForverData.AddTarotData(experienceData, false);
        }

        //Battle data
        string strAllBattltData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA);
        string[] BattleDataArray = strAllBattltData.Split('$');
        
        foreach (var strBattleData in BattleDataArray)
        {
            if (string.IsNullOrEmpty(strBattleData))
            {
                continue;
            }

            BattleData pData = new BattleData(strBattleData);
            int nBattleID = pData.ChallengeID;

            ForverData.AddBattleData(pData, false);
        }


        // 仓库（可堆叠）数据

        string strAllDepotData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_DEPOT);
        string[] depotDataArray = strAllDepotData.Split('$');

        foreach (var strDepotData in depotDataArray )
        {
            if ( string.IsNullOrEmpty(strDepotData) )
            {
                continue;
            }

            ItemData depotData = new ItemData(strDepotData);
            int nItemID = depotData.ItemID;
            if (nItemID == 0) continue;
            ForverData.AddDepot(depotData, false);
        }

        // 任务数据

        string strAllMissionData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_MISSION);
        string[] missionDataArray = strAllMissionData.Split('$');

        foreach (var strMissinDAta in missionDataArray )
        {
            if ( string.IsNullOrEmpty(strMissinDAta) )
            {
                continue;
            }

            MissionData missionData = new MissionData(strMissinDAta);
            int nMissionID = missionData.MissionID;
            if (nMissionID == 0) continue;
            ForverData.AddMission(missionData, false);
        }

        // 幸运转盘

        string strAllLotteryData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_LOTTERY_LIST);
        string[] lotteryDataArray = strAllLotteryData.Split('$');

        foreach (var strLotteryInfo in lotteryDataArray )
        {
            if ( string.IsNullOrEmpty(strLotteryInfo) )
            {
                continue;
            }
            ItemData lotteryData = new ItemData(strLotteryInfo);

            int id = lotteryData.ItemID;

            if (id == 0) continue;

            ForverData.AddLotteryData(lotteryData, false);
        }


        // GM商店

        string strAllEggData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_EGG_EGG_LIST);
        string[] eggDataArray = strAllEggData.Split('$');

        foreach (string eggInfo in eggDataArray)
        {
            if ( string.IsNullOrEmpty(eggInfo) )
            {
                continue;
            }

            EggData eggData = new EggData(eggInfo);
            //does't need a id

            ForverData.AddEgg(eggData, false);
        }

        //sponsor shop
        string strAllSponsorShopData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP);
        string[] src = strAllSponsorShopData.Split('$');
        foreach (string s in src)
        {
            if (string.IsNullOrEmpty(s))
            {
                continue;
            }

            SponsorShopData sdata = new SponsorShopData(s);

            int id = sdata.ShopID;
            // A sponsor-shop record may carry an embedded item string. When present, it is parsed
            // into ShopItemData, and an item id of 0 drops the whole shop entry. When absent, the
            // entry is still added without ShopItemData being set here.
            string itemSaveString = sdata.GetItemSaveString();
            if (!string.IsNullOrEmpty(itemSaveString))
            {
                sdata.ShopItemData = new ItemData(itemSaveString);
                int itemid = sdata.ShopItemData.ItemID;
                if (itemid == 0) continue;
            }
            ForverData.AddSponsorShopItem(sdata,false);
        }

        //gift list
        string strAllGiftData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_GIFT_LIST);
        src = strAllGiftData.Split('$');
        foreach (string s in src)
        {
            if (string.IsNullOrEmpty(s))
            {
                continue;
            }

            // Gift records are bare integer ids converted with MyConvert_Convert.ToInt32; a result
            // of 0 is not stored.
            int gift = MyConvert_Convert.ToInt32(s);
            if (gift == 0) continue;
            ForverData.AddGift(gift, false);
        }

        // Timers resume from the remaining times held in ForverData, so they are set only after
        // every category above has loaded.
        SingletonObject<CTimerManager>.GetInst().SetTarotLeftTime(ForverData.LeftTarotTime);
        SingletonObject<CTimerManager>.GetInst().SetLotteryTime( ForverData.LeftLotteryTime);
        SingletonObject<CTimerManager>.GetInst().SetTowerTime(ForverData.LeftTowerTime);
        SingletonObject<CTimerManager>.GetInst().SetForverTime(ForverData.LeftForverTime);
        SingletonObject<CTimerManager>.GetInst().SerSponsorShopLeftTime(ForverData.LeftSponsorShopTime);
     }

    /// <summary>
    /// Reads the hero-specific record categories stored under gameDataStr plus a per-category
    /// suffix, and adds each parsed record to MyAvatarData with false as the second argument. The
    /// same '$' splitting and empty-record skipping as LoadForverData apply, and most categories
    /// drop records whose id is 0. It finishes by restarting the hero's shop and skill refresh
    /// timers and syncing CurrTowerLevel. MyAvatarData must already be the AvatarData built for
    /// this key.
    /// </summary>
    public void LoadAvatarData(string gameDataStr)
    {
        // 装备

        string strAllEquipData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EQUIP);
        string[] equipDataArray = strAllEquipData.Split('$');
        foreach (var strEquip in equipDataArray )
        {
            if ( string.IsNullOrEmpty(strEquip) )
            {
                continue;
            }

            ItemData equip = new ItemData(strEquip);
            int nItemID = equip.ItemID;
            if (nItemID == 0) continue;
            MyAvatarData.AddEquip(equip, false);
        }

        // 物品

        string strAllItemData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_ITEM);
        string[] itemDataArray = strAllItemData.Split('$');
        foreach (var strItem in itemDataArray )
        {
            if ( string.IsNullOrEmpty(strItem) )
            {
                continue;
            }

            ItemData item = new ItemData(strItem);
            int nItemID = item.ItemID;
            if (nItemID == 0) continue;
            MyAvatarData.AddItem(item, false);
        }

        // 技能

        string strAllSkillData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL);
        string[] skillDataArray = strAllSkillData.Split('$');

        foreach (var strSkill in skillDataArray )
        {
            if ( string.IsNullOrEmpty(strSkill) )
            {
                continue;
            }

            SkillData skill = new SkillData(strSkill);
            int id = skill.SkillUpID;
            if (id == 0) continue;
            MyAvatarData.AddSkill(skill, false);
        }

        // 商店数据

        string strAllShopData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP);
        string[] shopDataArray = strAllShopData.Split('$');

        foreach (var strShopInfo in shopDataArray )
        {
            if ( string.IsNullOrEmpty(strShopInfo) )
            {
                continue;
            }
            ItemData shopData = new ItemData(strShopInfo);
            int id = shopData.ItemID;
            if (id == 0) continue;
            MyAvatarData.AddShopItem(shopData, false);
        }

        // 技能商店数据

        string strAllSkillShopData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP);
        string[] skillShopDataArray = strAllSkillShopData.Split('$');

        foreach (var strSkillInfo in skillShopDataArray)
        {
            if (string.IsNullOrEmpty(strSkillInfo))
            {
                continue;
            }
            SkillData skillShopData = new SkillData(strSkillInfo);
            int id = skillShopData.SkillUpID;
            if (id == 0) continue;
            MyAvatarData.AddShopSkill(skillShopData, false);
        }

        // 佣兵数据

        string strAllMercenaryData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY);
        string[] mercenaryDataArray = strAllMercenaryData.Split('$');

        foreach (var strMercenaryInfo in mercenaryDataArray )
        {
            if ( string.IsNullOrEmpty(strMercenaryInfo) )
            {
                continue;
            }

            MercenaryData mercenaryData = new MercenaryData(strMercenaryInfo);
            int nMercenaryID = mercenaryData.MercenaryID;
            if (nMercenaryID == 0) continue;
            MyAvatarData.AddMercenary(mercenaryData, false);
        }

        // 商店佣兵

        string strAllMercenaryShopData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP);
        string[] mercenaryShopDataArray = strAllMercenaryShopData.Split('$');

        foreach (var strMercenaryInfo in mercenaryShopDataArray )
        {
            if ( string.IsNullOrEmpty(strMercenaryInfo) )
            {
                continue;
            }

            MercenaryData mercenaryData = new MercenaryData(strMercenaryInfo);
            int nMercenaryID = mercenaryData.MercenaryID;
            if (nMercenaryID == 0) continue;
            MyAvatarData.AddMercenaryShop(mercenaryData, false);
        }


        // Secret-shop records follow the sponsor-shop rule in LoadForverData: an embedded item
        // with id 0 discards the entry, while a missing item string keeps it.
        string strAllShopDataSecret = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP);

        string[] src = strAllShopDataSecret.Split('$');
        for (int i = 0, iLen = src.Length; i < iLen; ++i)
        {
            if (string.IsNullOrEmpty(src[i]))
            {
                continue;
            }

            SecretShopData sdata = new SecretShopData(src[i]);

            int id = sdata.ShopID;
            string itemSaveString = sdata.GetItemSaveString();
            if (!string.IsNullOrEmpty(itemSaveString))
            {
                sdata.ShopItemData = new ItemData(itemSaveString);
                int itemid = sdata.ShopItemData.ItemID;
                if (itemid == 0) continue;
            }
            MyAvatarData.AddSecretShopItem(sdata, false);
        }

        // Tanxian and collect records are dropped when TanxianID or CollectID is 0.
        string strAllTanxianData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_DATA);
        string[] tanxianDataArray = strAllTanxianData.Split('$');
        for (int i = 0, iLen = tanxianDataArray.Length; i < iLen; ++i)
        {
            if (string.IsNullOrEmpty(tanxianDataArray[i]))
            {
                continue;
            }

            TanxianData tanxianData = new TanxianData(tanxianDataArray[i]);
            int id = tanxianData.TanxianID;
            if (id == 0) continue;
            MyAvatarData.AddTanxianItem(tanxianData,false);
        }

        //collect data
        string strAllCollectData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_COLLECT_DATA);
        string[] CollectDataArray = strAllCollectData.Split('$');
        for (int i = 0, iLen = CollectDataArray.Length; i < iLen; ++i)
        {
            if (string.IsNullOrEmpty(CollectDataArray[i]))
            {
                continue;
            }

            CollectData collectData = new CollectData(CollectDataArray[i]);
            int id = collectData.CollectID;
            if (id == 0) continue;
            MyAvatarData.AddCollect(collectData, false);
        }


        // 额外属性

        string strAllAttrData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_DATA);
        string[] attrDataArray = strAllAttrData.Split('$');
        for (int i = 0, iLen = attrDataArray.Length; i < iLen; ++i)
        {
            if (string.IsNullOrEmpty(attrDataArray[i]))
            {
                continue;
            }

            AttrData attr = new AttrData(attrDataArray[i]);
            // Extra-attribute records carry a byte key that is cast straight to eTechAttr. There
            // is no id-0 filter here, and the whole AttrData object is passed in, unlike the
            // integer amounts given to AddExtraAttr in InitNewPlayerData.
            byte key = attr.Key;
            MyAvatarData.AddExtraAttr((eTechAttr)key,attr);
        }

        string strAllFuwenShopDataSecret = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP);

        foreach (var strFuwenShopInfo in strAllFuwenShopDataSecret.Split('$'))
        {
            if (string.IsNullOrEmpty(strFuwenShopInfo))
            {
                continue;
            }
            ItemData fuwenShopData = new ItemData(strFuwenShopInfo);
            int id = fuwenShopData.ItemID;
            if (id == 0) continue;
            MyAvatarData.AddFuwenShopItem(fuwenShopData, false);
        }

        //符文激活数据
        string strAllFuwenActivedData = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_FUWEN_DATA);

        foreach (var strFuwenInfo in strAllFuwenActivedData.Split('$'))
        {
            if (string.IsNullOrEmpty(strFuwenInfo))
            {
                continue;
            }
            // Active rune records are bare item ids; 0 is skipped.
            int itemID = MyConvert_Convert.ToInt32(strFuwenInfo);
            if (itemID == 0) continue;
            MyAvatarData.AddActiveFuwen(itemID, false);
        }

        // Hero shop, mercenary-shop, secret-shop and skill timers restart from the remaining times
        // saved on the hero, after all categories have loaded.
        SingletonObject<CTimerManager>.GetInst().SetShopLeftTime(MyAvatarData.LeftShopRefreshTime);
        SingletonObject<CTimerManager>.GetInst().SetMercenaryShopLeftTime(MyAvatarData.LeftMercenaryRefreshTime);
        SingletonObject<CTimerManager>.GetInst().SerSecretShopLeftTime(MyAvatarData.LeftSecretShopTime);
        SingletonObject<SkillManager>.GetInst().SetLeftTime(MyAvatarData.LeftSkillRefreshTime);
        // CurrTowerLevel comes from the account-wide ForverData TowerFloor, not from the hero's
        // own records.
        SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor;
    }

    /// <summary>
    /// Adds exp to the current hero and applies as many level-ups as it covers. A hero already at
    /// or above GetMaxLevel gains nothing, not even stored exp. Leftover exp stays in Exp, and the
    /// level-ups are applied through one LevelUp call. The exp displays of open player, battle and
    /// home panels are then refreshed.
    /// </summary>
    public void AddExp( int exp, bool ShowHUD = true )
    {
        int nMaxLevel = GetMaxLevel();
        if (m_avatarData.Level >= nMaxLevel)
        {
            return;
        }

		// The sum is taken in long so that Exp plus a large gain cannot overflow int before the
		// level loop.
		long exper = (long)m_avatarData.Exp + exp;



        int maxExp = GetMaxExp(m_avatarData.Level);
        int addLevel = 0;
        // Each pass pays for one level, using the requirement of the level being left. Example:
        // level 10 with 20000 exp gains 10000, for 30000. GetMaxExp(10) = 25000, so 5000 remains
        // and addLevel = 1. GetMaxExp(11) = 30250 exceeds 5000, so the loop stops, Exp becomes
        // 5000 and LevelUp(11) runs.
        while (exper >= maxExp)
        {
            exper -= maxExp;
            addLevel++;
            maxExp = GetMaxExp(m_avatarData.Level+addLevel);
        }
        m_avatarData.Exp = (int)exper;
        if (addLevel > 0)
        {
            // LevelUp clamps the target to GetMaxLevel, so a gain that crosses the cap stops the
            // hero at the cap, with the remainder kept in Exp from the line above.
            LevelUp(m_avatarData.Level + addLevel);
        }

        // The award popup shows only for a positive gain with ShowHUD true. A zero or negative
        // amount still rewrites Exp and refreshes the open panels.
        if ( exp > 0 )
        {
            if (ShowHUD)
            {
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900104, 0, exp);   // 经验提升
            }
        }

        // 更新exp状态
        if ( true == SingletonObject<PlayerInfoMediator>.GetInst().IsOpen )
        {
            SingletonObject<PlayerInfoMediator>.GetInst().UpdateExp();
        }
        if (true == SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
        {
            SingletonObject<BattleRoleMediator>.GetInst().UpdateExp();
        }
        if ( true == SingletonObject<HomeMainMediator>.GetInst().IsOpen )
        {
            SingletonObject<HomeRoleMediator>.GetInst().UpdateExp();
        }

    }

    /// <summary>
    /// Exp needed to go from nLevel to the next level, in three bands. Below 50 it is level² × 250
    /// (level 10 → 25000). From 50 to 99 it is level² × 500 (level 50 → 1,250,000). From 100 on it
    /// is level³ × 6 (level 100 → 6,000,000), capped at 2,000,000,000.
    /// </summary>
    public int GetMaxExp( int nLevel )
    {
        if (nLevel < 50)
        {
            return nLevel * nLevel * 250;
        }

        if (nLevel < 100)
        {
            return nLevel * nLevel * 500;
        }

        // The cubic band is computed in long because level³ × 6 leaves int range at high levels.
        // The cap first applies at level 694: 693³ × 6 = 1,996,875,342 is still below it, while
        // 694³ × 6 = 2,005,532,304 is above.
        long retVal = nLevel * (long)nLevel * nLevel * 6;
        if (retVal > 2000000000)
        {
            retVal = 2000000000;
        }
        return (int)retVal;
    }

    /// <summary>
    /// Level cap: 100, plus the hero's ExtraLevel, plus the MaxLevel rune effect, plus ten per
    /// account ForverDifficulty. Example: ExtraLevel 5, rune effect 0 and difficulty 2 give 100 + 5
    /// + 0 + 20 = 125. AddExp and LevelUp both read it on every call, so a change in any input
    /// moves the cap immediately.
    /// </summary>
    public int GetMaxLevel()
    {
        // 符文效果
        int nFuwenEffect = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MaxLevel);
        int forverDiff = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty * 10;
        return 100 + MyAvatarData.ExtraLevel + nFuwenEffect + forverDiff;
    }

    /// <summary>
    /// Sets the hero's level to nNextLevel, clamped to GetMaxLevel, and grants one skill point per
    /// level gained. It also mirrors the level onto the account's unlock record, plays the level-up
    /// effect and rebuilds the attribute card. During battle it refills HP and MP, then refreshes
    /// open exp panels and reports the new level to achievements.
    /// </summary>
    public void	LevelUp( int nNextLevel )
    {
        int nMaxLevel = GetMaxLevel();

        if (nNextLevel > nMaxLevel)
        {
            nNextLevel = nMaxLevel;
        }

        // Skill points are added before Level changes, because the difference uses the old level:
        // going from 10 to 12 adds 2 points.
        m_avatarData.LeftSkillPoint += ( nNextLevel - m_avatarData.Level );
        m_avatarData.Level = nNextLevel;
        // The unlock record keeps its own copy of the level, the same HeroLevel that
        // InitNewPlayerData sets to 1; without this update the two would drift apart. A missing
        // record is skipped.
        UnLockheroData pData = ForverData.GetUnlockHeroData( m_avatarData.PlayerID );
        if ( null != pData )
        {
            pData.HeroLevel = nNextLevel;
        }
        // play effect
        SingletonObject<LevelUpMediator>.GetInst().ShowLevelUp();

        // The card is rebuilt before the battle refill below. In battle, UpdateAvatarCard already
        // rescales HP and MP to the new maximums, and the AddHp and AddMp calls that follow then
        // add 99999 to each.
        UpdateAvatarCard();


        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().AddHp(99999, false, null, false);
            SingletonObject<Avatar>.GetInst().AddMp(99999);
        }

        // 更新exp状态
        if (true == SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
        {
            SingletonObject<PlayerInfoMediator>.GetInst().UpdateExp();
        }
        if ( true == SingletonObject<BattleInfoMediator>.GetInst().IsOpen )
        {
            SingletonObject<BattleRoleMediator>.GetInst().UpdateExp();
        }

        // achieve
        SingletonObject<AchieveManager>.GetInst().UpdateAchieve(eAchieveType.Level, m_avatarData.Level);
    }

    /// <summary>
    /// Book methods raise the stored book count by num and rebuild the card at once. GetAvatarCard
    /// adds two points of the matching attribute per book, or four when the BooksDouble relic
    /// argument is 1. Example: three strength books add 6 strength, or 12.
    /// </summary>
    public void AddStrength( int value, int num )
    {
        m_avatarData.StrengthBookNum += num;
        UpdateAvatarCard();
    }
    public void AddAgility( int value, int num )
    {
        m_avatarData.AgilityBookNum += num;
        UpdateAvatarCard();
    }
    public void AddIntelligence( int value, int num )
    {
        m_avatarData.IntelligenceBookNum += num;
        UpdateAvatarCard();
    }

    

    /// <summary>
    /// Checks whether gold can absorb nAdd, which callers pass as a negative cost. If the balance
    /// would drop below zero, it offers a recharge prompt, whose OK button opens RechargeMediator
    /// from jumpMediator, and returns false. It never changes gold itself. Example: gold 300 and
    /// nAdd -500 give -200, so the result is false.
    /// </summary>
    public bool CheckGold(int nAdd, BaseMediator jumpMediator=null)
    {
        if (m_forverData.Gold + nAdd < 0)
        {
            // When the recharge panel is already open, no prompt is shown; the check still returns
            // false.
            if (!SingletonObject<RechargeMediator>.GetInst().IsOpen)
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920001),
                    (PopFrameMediator.ClickType mClickType) =>
                    {
                        if (mClickType == PopFrameMediator.ClickType.clickOk)
                        {
                            SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(jumpMediator);
                        }
                    }, true);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adds nAdd to gold using long arithmetic. Zero returns false with no refresh. A result below
    /// zero returns false and leaves gold unchanged. A result above 2,000,000,000 is clamped and
    /// still returns true. Example: gold 1,999,999,000 plus 5000 stores 2,000,000,000.
    /// </summary>
    public bool AddGold( long nAdd, bool ShowHUD = true )
    {
        if ( 0 == nAdd ) return false;

        long nNumber = m_forverData.Gold;

        // 最大值设置
        int nMaxGold = 2000000000;

        nNumber += nAdd;

        if (nNumber < 0)
        {
            return false;
        }

        if (nNumber > nMaxGold)
        {
            nNumber = nMaxGold;
        }

        // After the clamp the value lies between 0 and 2,000,000,000, so the cast to int keeps it
        // exactly.
        m_forverData.Gold = (int)nNumber;

        // Spending, with a negative nAdd, never shows the award popup, but it still runs the price
        // and material checks below.
        if (nAdd > 0 && ShowHUD)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900101, 0, nAdd);   // 金币
        }

        // Each open shop or crafting panel receives the new balance, so the prices and materials
        // it shows follow every gold change; closed panels are not touched.
        if (SingletonObject<ShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<ShopMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }

        if (SingletonObject<MercenaryShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<MercenaryShopMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }

        if (SingletonObject<SkillShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<SkillShopMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }

        if( SingletonObject<ProtectUpMediator>.GetInst().IsOpen )
        {
            SingletonObject<ProtectUpMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }

        //金币影响重铸界面的材料数量够不够
        if (SingletonObject<EquipRemakeMediator>.GetInst().IsOpen)
        {
            SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
        }

        if( SingletonObject<TransformMediator>.GetInst().IsOpen)
        {
            SingletonObject<TransformMediator>.GetInst().CheckMaterial();
        }

        // The common gold display is updated after every successful change, whether or not any
        // panel is open.
        SingletonObject<UIManager>.GetInst().SetCommonGold(m_forverData.Gold);

        return true;
    }

    /// <summary>
    /// Diamond counterpart of CheckGold, with the same negative-cost convention and no change to
    /// the balance. When the recharge panel is already open, it shows a red text tip instead of the
    /// prompt. closeFromMediator is passed on to OpenFromMediator.
    /// </summary>
    public bool CheckDiamond(int nAdd, BaseMediator jumpMediator = null, bool closeFromMediator = true)
    {
        if (m_forverData.Diamond + nAdd < 0)
        {
            if (!SingletonObject<RechargeMediator>.GetInst().IsOpen)
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920002),
                    (PopFrameMediator.ClickType mClickType) =>
                    {
                        if (mClickType == PopFrameMediator.ClickType.clickOk)
                        {
                            SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(jumpMediator, closeFromMediator);
                        }
                    }, true);
            }
            else
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920003), Color.red);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adds nAdd to diamonds in int arithmetic. A result below zero returns false and leaves the
    /// balance unchanged. Unlike AddGold, a zero amount goes through and returns true, and no upper
    /// cap is applied here. The award popup appears only for positive amounts with ShowHUD true.
    /// </summary>
    public bool  AddDiamond( int nAdd, bool ShowHUD = true )
    {
        int nNumber = m_forverData.Diamond;

        nNumber += nAdd;

        if (nNumber < 0)
        {
            return false;
        }
        m_forverData.Diamond = nNumber;

        if (nAdd > 0 && ShowHUD)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900102, 0, nAdd);   // 钻石
        }

        SingletonObject<UIManager>.GetInst().SetCommonDiamond(m_forverData.Diamond);

        return true;
    }



    /// <summary>
    /// Returns true only when the hero has static data, that data has a non-zero UnLockCondition,
    /// and ForverData reports the hero locked. An unknown id, or an UnLockCondition of 0, counts as
    /// not locked.
    /// </summary>
    public bool IsHeroLocked(int nPlayerID)
    {
        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(nPlayerID);
        if (playerContent == null)
        {
            return false;
        }

        if (playerContent.UnLockCondition == 0)
        {
            return false;
        }

        return m_forverData.IsHeroLocked(nPlayerID);
    }

    /// <summary>
    /// Grants the contents of a completed purchase of shop entry shopID and adds to the account's
    /// TotalPay. The entry's ShopType picks the reward: diamonds, item gifts, new heroes, a
    /// mercenary, or a mix of items and heroes. An id with no shop data grants nothing, but the
    /// TotalPay threshold check at the end still runs.
    /// </summary>
    public void PayCallBack(int shopID)
    {
        ShopContent sc = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        ForverData fData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (sc != null)
        {
            if (sc.ShopType == (byte)eShopType.ShopTypeRecharge)
            {
                // Recharge entries pay out the first number of their first GetItem list as
                // diamonds, and that same number is added to TotalPay. The other shop types add
                // Price[0] × 10 instead, so a price of 30 counts as 300.
                SingletonObject<AvatarDataManager>.GetInst().AddDiamond(sc.GetItem[0].list[0],true);
                fData.TotalPay += sc.GetItem[0].list[0];
                // ExtraItem is read as an item id followed by a count; with fewer than two values
                // no bonus item is given. The popup also needs the item's static data, for its
                // quality.
                if (sc.ExtraItem.Count >= 2)
                {
                    SingletonObject<ItemManager>.GetInst().AddItem(sc.ExtraItem[0], sc.ExtraItem[1]);
                    ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(sc.ExtraItem[0]);
                    if (item != null)
                    {
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(sc.ExtraItem[0], item.Quality, sc.ExtraItem[1]);
                    }
                }

            }
            else if (sc.ShopType == (byte)eShopType.ShopTypeGIFT)
            {
                for (int i = 0, count = sc.GetItem.Count; i < count; ++i )
                {
                    // GetItem lists with fewer than two values are skipped, since each gift entry
                    // needs an item id and a count.
                    if (sc.GetItem[i].list.Count < 2)
                    {
                        continue;
                    }
                    int itemID = sc.GetItem[i].list[0];
                    int itemCount = sc.GetItem[i].list[1];
                    SingletonObject<ItemManager>.GetInst().AddItem(itemID, itemCount);   // 付费
                    ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                    if (item != null)
                    {
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, item.Quality, itemCount);
                    }
                }
                // Key 4001 always marks the gift as bought. Key 4003 upgrades BuyGift to
                // StateHaveBoughtHigh only from StateNoBuy, so an earlier 4001 purchase keeps its
                // state, and it always sets FirstRecharge to 2.
                if(sc.Key==4001)
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift = (int)eGiftBuyState.StateHaveBought;
                else if(sc.Key == 4003)
                {
                    if (SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift == (int)eGiftBuyState.StateNoBuy)
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift = (int)eGiftBuyState.StateHaveBoughtHigh;
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.FirstRecharge = 2;
                }
                fData.TotalPay += sc.Price[0] * 10;
            }
            else if (sc.ShopType == (byte)eShopType.ShopTypeLoader)
            {
                for (int i = 0, count = sc.GetItem.Count; i < count; ++i)
                {
                    int itemID = sc.GetItem[i].list[0];
                   
                    // Each GetItem entry here is a hero id. A new unlock record gets a fresh key,
                    // level 1 and IsNewPlayer = 1, so the first InitNewPlayerData call for that
                    // hero takes the new-hero path. AddUnlockHero gets its default second argument
                    // here, unlike the load calls in LoadForverData.
                    UnLockheroData pData = new UnLockheroData(GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                    pData.HeroLevel = 1;
                    pData.PlayerID = itemID;
                    pData.IsNewPlayer = 1;
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(pData);
                    {
                        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(itemID);
                        if (playerContent != null)
                        {
                            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000060, Common.GetText(playerContent.NpcName)),Color.green);
                        }
                    }
                }
                fData.TotalPay += sc.Price[0] * 10;
            }
            else if (sc.ShopType == (byte)eShopType.ShopTypeMercenary)
            {

                // Only the first value of the first GetItem list is used: a mercenary of that id
                // is created and employed, and IsBuyMercenary is set on the current hero.
                MercenaryData mData = SingletonObject<MercenaryManager>.GetInst().CreateMercenary(sc.GetItem[0].list[0], 0, true);
                SingletonObject<MercenaryManager>.GetInst().EmployMercenary(mData, false);
                {
                    MercenaryContent mContent = HolderManager.m_MercenaryHolder.GetStaticInfo(sc.GetItem[0].list[0]);
                    if (mContent != null)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000069, Common.GetText(mContent.Name)),Color.green);
                    }

                }
                fData.TotalPay += sc.Price[0] * 10;
                MyAvatarData.IsBuyMercenary = 1;
            }
            else if (sc.ShopType == (byte)eShopType.ShopTypeLoaderRandom)
            {
                for (int i = 0, count = sc.GetItem.Count; i < count; ++i)
                {
                    int itemID = sc.GetItem[i].list[0];
                    // The goods type is the id divided by 10,000,000, which for an eight-digit id
                    // is its leading digit. Ids of the Item type apply their script effect
                    // directly. Every other id is treated as a hero to unlock, as in the
                    // ShopTypeLoader branch.
                    if (itemID / 10000000 == (int)eGoodsType.Item)
                    {
                        var pContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                        if (pContent != null)
                        {
                            eItemUseType scriptID = (eItemUseType)pContent.ScriptID;

                            // Only ExtraDrop items have an effect here: their ScriptArg, read as
                            // an integer, is added to the account's ExtraDropRate. Items with any
                            // other script type are neither added to the inventory nor applied.
                            switch (scriptID)
                            {
                                case eItemUseType.ExtraDrop:
                                    {
                                        int dropID = MyConvert_Convert.ToInt32(pContent.ScriptArg);
                                        SingletonObject<AvatarDataManager>.GetInst().ForverData.ExtraDropRate += dropID;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        UnLockheroData pData = new UnLockheroData(GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                        pData.HeroLevel = 1;
                        pData.PlayerID = itemID;
                        pData.IsNewPlayer = 1;
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(pData);
                        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(itemID);
                        if (playerContent != null)
                        {
                            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000060, Common.GetText(playerContent.NpcName)), Color.green);
                        }
                    }
                }
                fData.TotalPay += sc.Price[0] * 10;
            }
           

        }

        // Reaching a TotalPay of 1000 moves the total-pay reward from StateLocked to
        // StateUnLocking. This happens once, because later calls no longer see StateLocked.
        // ExtraDropItem grants its bonus only in StateUnLocked, which this method does not set.
        if (fData.TotalPay >= 1000 && fData.TotalPayState == (byte)eForeverItemState.StateLocked)
        {
            fData.TotalPayState = (byte)eForeverItemState.StateUnLocking;
        }
 
    }

    /// <summary>
    /// Returns origionLevel plus the card's ATTR_TOTAL_SKILL_LEVEL, with a floor of 1: a base of 3
    /// with a total of -5 gives 1. It reads the card built by the last UpdateAvatarCard, so the
    /// value lags until the card is rebuilt.
    /// </summary>
    public int GetExtraLevel(int origionLevel)
    {
        int nTotelExtraLevel = (int)CurrCharacterCard.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL);
        nTotelExtraLevel += origionLevel;
        if (nTotelExtraLevel < 1)
        {
            nTotelExtraLevel = 1;
        }
        return nTotelExtraLevel;
    }


    /// <summary>
    /// Sums the skill-level bonuses from equipment, tarot, special equipment, GodRoad and runes,
    /// and stores the sum as ATTR_TOTAL_SKILL_LEVEL. UpdateAvatarCard calls it on a freshly created
    /// card before GetAvatarCard, which does not write that attribute.
    /// </summary>
    private void UpdateExtraSkill(Dictionary<int,double> equipAttrDict)
    {
        int extraLevel = 0;
        // AddEquipAttr and GetTarotAttr receive the running total as their base; the first call
        // sees 0.
        extraLevel += (int)SingletonObject<ItemManager>.GetInst().AddEquipAttr(extraLevel,equipAttrDict, eEquipAttr.ATTR_SKILLLEVEL);
        extraLevel += (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(extraLevel, eTarotEffectType.AddSkillLevel);
        extraLevel += SingletonObject<ItemManager>.GetInst().EquipSpecialAddLevel();
        extraLevel += SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.SkillLevel);
        // 符文效果
        extraLevel += SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SkilLevel);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL, extraLevel);
    }

    // 计算角色属性
    public void UpdateAvatarCard()
    {
        // 是否在战斗中
        bool isBattle = (SingletonObject<BattleScene>.GetInst().BattleType != eBattleType.None);
        // Rebuilds m_currCharacterCard from scratch for the current hero and pushes it to the
        // player or to the battle avatar. Nothing happens when the hero's PlayerContent is
        // missing, so the old card stays. Outside battle, only movement speeds are refreshed. In
        // battle, HP and MP keep their ratio to the new maximums, and the avatar's skills, map
        // buffs and mercenary card are reset.
        PlayerContent playerCard = HolderManager.m_PlayerHolder.GetStaticInfo(MyAvatarData.PlayerID);
        if (playerCard != null)
        {
            m_currCharacterCard = new stCharacterCard(true);
            Dictionary<int, double> equipAttrDict = SingletonObject<ItemManager>.GetInst().GetEquipAttrValue();
            // UpdateExtraSkill runs first on the new card, because GetAvatarCard writes the other
            // attributes into the same card and does not set the total skill level.
            UpdateExtraSkill(equipAttrDict);
            GetAvatarCard(equipAttrDict, playerCard, (ushort)MyAvatarData.Level); // 获取currCard

            if (!isBattle)
            {
                SingletonObject<CPlayer>.GetInst().UpdatePlayerSpeed(); // 移速用currCard
                SingletonObject<CPlayer>.GetInst().UpdataMercenarySpeed();
            }
            else
            {
                Avatar avatar = SingletonObject<Avatar>.GetInst();

                long oldHp = avatar.GetMaxHp();
                // HP and MP keep their current fraction. Example: 500 of 1000 HP is a scale of
                // 0.5, so a new maximum of 1200 sets HP to 600. An old maximum of 0 uses scale 1,
                // which sets the value to the full new maximum.
                float hpScale = (oldHp != 0) ? avatar.GetHp() / (float)oldHp : 1;
                int oldMp = avatar.GetMaxMp();
                float mpScale = (oldMp != 0) ? avatar.GetMp() / (float)oldMp : 1;
                avatar.SetHp((long)(m_currCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP) * hpScale));
                avatar.SetMp((int)(m_currCharacterCard.GetAttr(EnumAttr.ATTR_MAXMP) * mpScale));
                // The avatar receives the new card only after HP and MP were set from it, using
                // the old maximums the avatar still reported.
                avatar.UpdateOriginCard(m_currCharacterCard);
                List<int> jewelSkillUpList = SingletonObject<SkillManager>.GetInst().JewelSkillUpList;
                avatar.ResetJewelSkillList(jewelSkillUpList);
                List<int> equipSkillUpList = SingletonObject<ItemManager>.GetInst().EquipSpecialSkillList();
                avatar.ResetEquipSkillList(equipSkillUpList);
                //重新计算地图BUFF
                avatar.ResetPhypleMapBuff();

                Mercenary merceanary = SingletonObject<BattleScene>.GetInst().GetMercenary();
                if (merceanary != null)
                {
                    merceanary.UpdateMercenaryCard();
                }
            }
        }
    }

    /// <summary>
    /// Adds LeaderOdds / 10000 for every non-passive skill the hero owns and for every jewel skill;
    /// LeaderOdds 250 contributes 0.025. Ids without SkillUpContent are skipped, and a skill
    /// present on both lists counts twice.
    /// </summary>
    public float ExtraLeaderOdds()
    {
        float extraOdds = 0.0f;
        List<SkillData> skillList = MyAvatarData.SkillData;
        foreach (var skillData in skillList)
        {
            SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillData.SkillUpID);
            if (skillUpContent == null) continue;
            if (skillUpContent.SkillType == (byte)eSkillType.SKILL_PASSIVE)
            {
                continue;
            }
            extraOdds += (skillUpContent.LeaderOdds / 10000.0f);

        }

        List<int> jewelSkillList = SingletonObject<SkillManager>.GetInst().JewelSkillUpList;

        foreach (var skillUpID in jewelSkillList)
        {
            SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
            if (skillUpContent == null) continue;
            if (skillUpContent.SkillType == (byte)eSkillType.SKILL_PASSIVE)
            {
                continue;
            }
            extraOdds += (skillUpContent.LeaderOdds / 10000.0f);
        }

        return extraOdds;
    }

    /// <summary>
    /// Extra drop amount: the tarot DropNum value, plus special-equipment drops, plus 1 more when
    /// TotalPayState is StateUnLocked. The tarot call receives 0 as its base.
    /// </summary>
    public double ExtraDropItem()
    {
        double dKey = 0d;
        dKey +=SingletonObject<TarotManager>.GetInst().GetTarotAttr(dKey, eTarotEffectType.DropNum);
        dKey += SingletonObject<ItemManager>.GetInst().EquipSpecialAddDrop();
        dKey += ForverData.TotalPayState == (int)eForeverItemState.StateUnLocked ? 1 : 0;

        return dKey;

    }
    

    // 玩家属性计算。会由装备附加属性、各种人物状态附加属性和临时附加属性影响

    public stCharacterCard GetAvatarCard(Dictionary<int, double> equipAttrDict, PlayerContent pPlayerLoader, ushort wLevel)
    {
        // Computes every combat attribute into m_currCharacterCard and returns it, so the order
        // matters. Base strength, agility and intelligence come first and feed HP, MP, attack,
        // defence, speed and regeneration. CountTechByAttr adjusts the talent table from the final
        // three stats before any later talent lookup. Within most blocks, flat bonuses are added
        // one source at a time on the running value. The second-stage parts are then computed from
        // that same value and summed, not fed into each other.
        double dStrength = pPlayerLoader.Strength[0] + pPlayerLoader.Strength[1] * (wLevel - 1);
        // Base stats grow linearly from level 1: a Strength pair of 10 and 2 at level 5 gives 10 +
        // 2 × 4 = 18.
        double dAgility = pPlayerLoader.Agility[0] + pPlayerLoader.Agility[1] * (wLevel - 1);
        double dIntelligence = pPlayerLoader.Intelligence[0] + pPlayerLoader.Intelligence[1] * (wLevel - 1);

        // 符文效果
        int fuwenOdds = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.GrowAttr);
        // The GrowAttr rune effect is in units of 1/10000, so 500 multiplies the level-based stats
        // by 1.05. It scales only level growth; books and all later bonuses are added after it.
        dStrength *= 1 + fuwenOdds / 10000f;
        dAgility *= 1 + fuwenOdds / 10000f;
        dIntelligence *= 1 + fuwenOdds / 10000f;

        int nShuangAttrMerit = SingletonObject<ReliceManager>.GetInst().GetExtraArg(eReliceFullType.BooksDouble);
        int nShuangValue = 2;
        // Each book is worth 2 points, or 4 when the BooksDouble relic argument is exactly 1; any
        // other value keeps 2.
        if (nShuangAttrMerit == 1)
        {
            nShuangValue = 4;
        }
        dStrength += MyAvatarData.StrengthBookNum * nShuangValue;
        dAgility += MyAvatarData.AgilityBookNum * nShuangValue;
        dIntelligence += MyAvatarData.IntelligenceBookNum * nShuangValue;

        ItemManager iMgr = SingletonObject<ItemManager>.GetInst();
        TarotManager tMgr = SingletonObject<TarotManager>.GetInst();

        //装备影响加值属性
        dStrength += iMgr.AddEquipAttr(dStrength, equipAttrDict, eEquipAttr.ATTR_STRENGTH, false);
        // Flat equipment, talent and tarot bonuses are each computed on the value accumulated so
        // far, so sources later in this order see the earlier additions in their base.
        dAgility += iMgr.AddEquipAttr(dAgility, equipAttrDict, eEquipAttr.ATTR_AGILITY, false);
        dIntelligence += iMgr.AddEquipAttr(dIntelligence, equipAttrDict, eEquipAttr.ATTR_INTELLIGENCE, false);

        //技能天赋影响加值属性
        SkillManager skMgr = SingletonObject<SkillManager>.GetInst();
        // techAttrDict is fetched once and reused for every talent lookup below; CountTechByAttr
        // later edits it in place.
        Dictionary<int, int> techAttrDict = skMgr.GetTechAttrDict();
        dStrength += skMgr.AddtechAttr(dStrength, techAttrDict, eTechAttr.TECH_ATTR_STRENGTH_VALUE,false,false);
        dAgility += skMgr.AddtechAttr(dAgility, techAttrDict, eTechAttr.TECH_ATTR_AGILITY_VALUE, false, false);
        dIntelligence += skMgr.AddtechAttr(dIntelligence, techAttrDict, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, false, false);

        //塔罗影响加值属性
        dStrength += tMgr.GetTarotAttr(dStrength, eTarotEffectType.Strength);
        dAgility += tMgr.GetTarotAttr(dAgility, eTarotEffectType.Agility);
        dIntelligence += tMgr.GetTarotAttr(dIntelligence, eTarotEffectType.Intelligence);

        //装备影响乘法属性
        double extraDamageStren = iMgr.AddEquipAttr(dStrength, equipAttrDict, eEquipAttr.ATTR_STRENGTH_PERCENT, true);
        // Each of these nine calls receives the post-flat stat of its attribute as its base. The
        // results are summed with that stat below rather than fed into each other.
        double extraDamageAgil = iMgr.AddEquipAttr(dAgility, equipAttrDict, eEquipAttr.ATTR_AGILITY_PERCENT, true);
        double extraDamageInte = iMgr.AddEquipAttr(dIntelligence, equipAttrDict, eEquipAttr.ATTR_INTELLIGENCE_PERCENT, true);

        //技能天赋影响乘法属性
        double extraTechStren = skMgr.AddtechAttr(dStrength, techAttrDict, eTechAttr.TECH_ATTR_STRENGTH_PERCENT, true, false);
        double extraTechAgil = skMgr.AddtechAttr(dAgility, techAttrDict, eTechAttr.TECH_ATTR_AGILITY_PERCENT, true, false);
        double extraTechInte = skMgr.AddtechAttr(dIntelligence, techAttrDict, eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT, true, false);
        

        //塔罗影响乘法属性
        double extraTarotStren = tMgr.GetTarotAttr(dStrength,eTarotEffectType.Strength, false);
        double extraTarotAgil = tMgr.GetTarotAttr(dAgility, eTarotEffectType.Agility, false);
        double extraTarotInte = tMgr.GetTarotAttr(dIntelligence, eTarotEffectType.Intelligence, false);

        //升级，符文，装备，技能，塔罗，影响总属性
        double dFinalStren = (dStrength + extraTechStren + extraTarotStren + extraDamageStren);
        double dFinalAgil = (dAgility + extraTechAgil + extraTarotAgil + extraDamageAgil);
        double dFinalInte = (dIntelligence + extraTechInte+ extraTarotInte + extraDamageInte);
        // The three final stats are stored before CountTechByAttr runs. That call receives
        // techAttrDict by ref, so every talent lookup after it, starting with the caps, sees the
        // adjusted table.
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_STRENGTH, dFinalStren);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_AGILITY, dFinalAgil);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_INTELLIGENCE, dFinalInte);
        

        //总属性影响天赋属性上限
        skMgr.CountTechByAttr(ref techAttrDict, dFinalStren, dFinalAgil, dFinalInte);

        //规定属性的上限
        double maxDodgeRate = 0.3f;
        // Default caps for rate attributes, each raised by its talent, plus a talent-raised book
        // limit. They are stored as ATTR_MAX_* values; this method does not clamp the computed
        // rates against them.
        double maxBingoRate = 0.3f;
        double maxDamageReduceRate = 0.25;
        double maxSuckBloodRate = 0.05f;
        double maxCDReduceRate = 0.3f;
        double maxMoveSpeedRate = 2;
        double maxReturnDamageRate = 1;
        double maxAttackSpeedRate = 2.5;
        double maxCountyCount = 1000;

        maxDodgeRate += skMgr.AddtechAttr(maxDodgeRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT,true,true);
        maxBingoRate += skMgr.AddtechAttr(maxBingoRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT, true, true);
        maxDamageReduceRate += skMgr.AddtechAttr(maxDamageReduceRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT, true, true);
        maxSuckBloodRate += skMgr.AddtechAttr(maxSuckBloodRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT, true, true);
        maxCDReduceRate += skMgr.AddtechAttr(maxCDReduceRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT, true, true);
        maxMoveSpeedRate += skMgr.AddtechAttr(maxMoveSpeedRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT, true, true);
        maxReturnDamageRate += skMgr.AddtechAttr(maxReturnDamageRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT, true, true);
        maxAttackSpeedRate += skMgr.AddtechAttr(maxAttackSpeedRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT, true, true);
        maxCountyCount += skMgr.AddtechAttr(maxCountyCount, techAttrDict, eTechAttr.TECH_ATTR_MAX_BOOK_NUM);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_DODGE, maxDodgeRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_BINGO, maxBingoRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE, maxDamageReduceRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD, maxSuckBloodRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_CD_REDUCE, maxCDReduceRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_MOVE_SPEED, maxMoveSpeedRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_BACK, maxReturnDamageRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_ATTACK_SPEED, maxAttackSpeedRate);
        // The extra-level and extra-skill-level limits are fixed at 100 and 50, with no talent
        // adjustment.
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_EXTRA_LEVEL, 100d);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_EXTRA_SKILL_LEVEL, 50d);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_BOOK_NUM, maxCountyCount);


        // ______________________________________________________________________________

        /*
         * 效果计算流程：
         * 基础人物属性随角色升级增加，并由升级增加的“力、敏、智”决定战斗属性，和装备属性效果
         * 为实数型的先增加，然后附加角色与装备的属性修正，最后再附加其他状态影响的属性。
         * （比如攻击力，由基础攻击力+攻击力转换+力量转换+装备附加攻击力+角色附加攻击力+其他）
         * （这样也能看出玩家技能和状态的主要提升目标都是哪些参数）
         */

        // 生命值和真气值可能的提升属性
        double mhp = pPlayerLoader.Hp + dFinalStren * 4;
        // HP starts from the class base plus 4 per final strength, and MP from the class base plus
        // 5 per final intelligence. Example: base 200 HP with 50 strength gives 400.
        double mmp = pPlayerLoader.Mp + dFinalInte * 5;
        // ProtectHpLevel × 200 / 2 is integer arithmetic worth 100 per level: level 3 adds 600 / 2
        // = 300.
        mhp += ForverData.ProtectHpLevel * 200/2;
        //装备附加生命值与真气致ATTR_MAXHP
        mhp += iMgr.AddEquipAttr(mhp, equipAttrDict, eEquipAttr.ATTR_MAXHP);
        mmp += iMgr.AddEquipAttr(mmp, equipAttrDict, eEquipAttr.ATTR_MAXMP);

        //装备附加百分比生命值与百分比真气
        double extraMaxHPPercent = iMgr.AddEquipAttr(mhp, equipAttrDict, eEquipAttr.ATTR_MAXHP_PERCENT,true);
        // The percent HP and MP parts use HP and MP after flat equipment, and the talents use that
        // same base. The stored maximum is the sum of the three parts.
        double extraMaxMpPercent = iMgr.AddEquipAttr(mmp, equipAttrDict, eEquipAttr.ATTR_MAXMP_PERCENT,true);


        //技能天赋影响生命和真气上限
        double extraMaxHP = skMgr.AddtechAttr(mhp, techAttrDict, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        extraMaxHP += skMgr.AddtechAttr(mhp, techAttrDict, eTechAttr.TECH_ATTR_MAXHP_PERCENT,true);


        double finallMaxMp = skMgr.AddtechAttr(mmp, techAttrDict, eTechAttr.TECH_ATTR_MAXMP_VALUE);
        finallMaxMp += skMgr.AddtechAttr(mmp, techAttrDict, eTechAttr.TECH_ATTR_MAXMP_PERCENT,true);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAXHP, mhp + extraMaxHPPercent + extraMaxHP); // 将角色当前生命值上限、真气上限存储
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAXMP, mmp + extraMaxMpPercent + finallMaxMp);

        // ______________________________________________________________________________

        double fAttack = 0;
        double fDefence = 0;

        // 计算角色最终攻击力（基础攻击力+攻击力转换+力量或智慧转换+装备附加攻击）
        if (pPlayerLoader.MainAttr == 1)
        {
            // The attack base depends on MainAttr: 1 uses strength, 2 agility, 3 intelligence. Any
            // other value leaves attack at 0 before bonuses, without the class Attack either.
            fAttack = pPlayerLoader.Attack + dFinalStren;
        }
        else if (pPlayerLoader.MainAttr == 2)
        {
            fAttack = pPlayerLoader.Attack + dFinalAgil;
        }
        else if (pPlayerLoader.MainAttr == 3)
        {
            fAttack = pPlayerLoader.Attack + dFinalInte;
        }
        // Defence adds a fifth of final agility and three per ProtectDefenceLevel (6 / 2 in
        // integer arithmetic). Example: 100 agility and level 2 add 20 + 6.
        fDefence = pPlayerLoader.Defence + dFinalAgil * 0.2f;
        fDefence += ForverData.ProtectDefenceLevel * 6/2;
        fAttack += iMgr.AddEquipAttr(fAttack, equipAttrDict, eEquipAttr.ATTR_ATTACK);
        fDefence += iMgr.AddEquipAttr(fDefence, equipAttrDict, eEquipAttr.ATTR_DEFENSE);

        //技能天赋影响攻击力和防御力
        fAttack += skMgr.AddtechAttr(fAttack, techAttrDict, eTechAttr.TECH_ATTR_ATTACK_VALUE);
        fDefence += skMgr.AddtechAttr(fDefence, techAttrDict, eTechAttr.TECH_ATTR_DEFENCE_VALUE);

        //塔罗影响攻击防御力
        fAttack += tMgr.GetTarotAttr(fAttack, eTarotEffectType.Attack);
        fDefence += tMgr.GetTarotAttr(fDefence, eTarotEffectType.Defence);

        //装备影响乘法攻击力和防防御力
        double extraAttackPercent = iMgr.AddEquipAttr(fAttack, equipAttrDict, eEquipAttr.ATTR_ATTACK_PERCENT, true);
        double extraDefencePercent = iMgr.AddEquipAttr(fDefence, equipAttrDict, eEquipAttr.ATTR_DEFENCE_PERCENT, true);

        //技能天赋影响乘法属性
        double extraTechAttack = skMgr.AddtechAttr(fAttack, techAttrDict, eTechAttr.TECH_ATTR_ATTACK_PERCENT,true);
        double extraTechDefence = skMgr.AddtechAttr(fDefence, techAttrDict, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, true);

        //塔罗影响乘法属性
        double extraTarotAttack = tMgr.GetTarotAttr(fAttack, eTarotEffectType.Attack,false);
        double extraTarotDefence = tMgr.GetTarotAttr(fDefence, eTarotEffectType.Defence,false);

        double finalAttack = fAttack + extraTechAttack + extraTarotAttack + extraAttackPercent;
        // The final-attack talent multiplies the whole sum, and it gets that sum as its base.
        // Example: a sum of 1000 with a talent result of 0.1 gives 1100. Defence on the next lines
        // follows the same pattern.
        finalAttack = finalAttack * (1 + skMgr.AddtechAttr(finalAttack,techAttrDict, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT,true,true));

        double finalDefence = fDefence + extraTechDefence + extraTarotDefence + extraDefencePercent;
        finalDefence = finalDefence * (1 + skMgr.AddtechAttr(finalDefence, techAttrDict, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT,true,true));

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ATTACK, finalAttack);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DEFENSE, finalDefence);
        // ______________________________________________________________________________

        double fCriticalRate = 0.05;    // 暴击率
        // Critical chance starts at 0.05 and critical damage at 0.5. Dodge and hit start at 0, and
        // hit gets only a talent bonus.
        double fCriticalHurtRate = 0.5;   // 暴击伤害
        double fDodgeRate = 0;       // 闪避率
        double fHitRate = 0;    // 命中率

        // 装备附加暴击率、暴击伤害、闪避率、命中率
        fCriticalRate += iMgr.AddEquipAttr(fCriticalRate, equipAttrDict, eEquipAttr.ATTR_CRITRATE);
        fCriticalHurtRate += iMgr.AddEquipAttr(fCriticalHurtRate, equipAttrDict, eEquipAttr.ATTR_CRITHURT);
        fDodgeRate += iMgr.AddEquipAttr(fDodgeRate, equipAttrDict, eEquipAttr.ATTR_DODGERATE);

        // 技能天赋附加百分比暴击率、暴击伤害、闪避率、命中率
        fCriticalRate += skMgr.AddtechAttr(fCriticalRate, techAttrDict, eTechAttr.TECH_ATTR_BINGO_PERCENT, true, true);
        fCriticalHurtRate += skMgr.AddtechAttr(fCriticalHurtRate, techAttrDict, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, true, true);
        fDodgeRate += skMgr.AddtechAttr(fDodgeRate, techAttrDict, eTechAttr.TECH_ATTR_DODGE_PERCENT, true, true);
        fHitRate += skMgr.AddtechAttr(fHitRate, techAttrDict, eTechAttr.TECH_ATTR_HITRATE_PERCENT, true, true);
         

        //加塔罗的效果
        fCriticalRate += tMgr.GetTarotAttr(fCriticalRate, eTarotEffectType.Binggo);
        fCriticalHurtRate += tMgr.GetTarotAttr(fCriticalHurtRate, eTarotEffectType.BinggoDamage);
        fDodgeRate += tMgr.GetTarotAttr(fDodgeRate, eTarotEffectType.Dodge);

        double extraTarotCriticalRate = tMgr.GetTarotAttr(fCriticalRate, eTarotEffectType.Binggo,false);
        double extraTarotCriticalHurtRate = tMgr.GetTarotAttr(fCriticalHurtRate, eTarotEffectType.BinggoDamage, false);
        double extraTarotDodgeRate = tMgr.GetTarotAttr(fDodgeRate, eTarotEffectType.Dodge, false);

        // Critical damage gets a final talent multiplier over its sum with the second tarot part,
        // like attack and defence; critical chance and dodge only sum their parts.
        double finalCriticalHurtRate = (fCriticalHurtRate + extraTarotCriticalHurtRate) * (1 + skMgr.AddtechAttr((fCriticalHurtRate + extraTarotCriticalHurtRate), techAttrDict, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, true, true));


        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HITRATE, fHitRate); // 记录属性值
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CRITRATE, fCriticalRate + extraTarotCriticalRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CRITHURT, finalCriticalHurtRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DODGERATE, fDodgeRate + extraTarotDodgeRate);
        // ______________________________________________________________________________


        // 移动速度（1+装备附加移速%+角色附加移速%）
        // 攻击速度（1+敏捷+装备附加攻频+角色附加攻速）
        double speedPercent = 1;
        // Attack speed starts at 1 plus 0.0001 per final agility, so 2000 agility gives 1.2.
        // Movement speed starts at 1 and has no stat term.
        double attackSpeed = 1 + dFinalAgil * 0.0001f;
        speedPercent += iMgr.AddEquipAttr(speedPercent, equipAttrDict, eEquipAttr.ATTR_SPEED);
        attackSpeed += iMgr.AddEquipAttr(attackSpeed, equipAttrDict, eEquipAttr.ATTR_ATTACKSPEED);


        speedPercent += skMgr.AddtechAttr(speedPercent, techAttrDict, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT,true,true);
        attackSpeed += skMgr.AddtechAttr(attackSpeed, techAttrDict, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT, true, true);

        speedPercent += tMgr.GetTarotAttr(speedPercent, eTarotEffectType.MoveSpeed);
        attackSpeed += tMgr.GetTarotAttr(attackSpeed, eTarotEffectType.AttackSpeed);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SPEED, speedPercent);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ATTACKSPEED, attackSpeed);

        // ______________________________________________________________________________

        // 角色生命、真气偏秒回复两个主要参数的计算（基础回复、上限百分比转化为回复等、装备状态增益回复）
        double tmpHpRecover = 1 + dFinalStren * 0.1f;
        double tmpMpRecover = 1 + dFinalInte * 0.05f;
        // HP regeneration starts at 1 plus a tenth of strength and adds one per ProtectHpRateLevel
        // (2 / 2). MP regeneration starts at 1 plus 0.05 per intelligence.
        tmpHpRecover += ForverData.ProtectHpRateLevel * 2/2;
        tmpHpRecover += iMgr.AddEquipAttr(tmpHpRecover, equipAttrDict, eEquipAttr.ATTR_HPRECOVER);
        tmpMpRecover += iMgr.AddEquipAttr(tmpMpRecover, equipAttrDict, eEquipAttr.ATTR_MPRECOVER);

        tmpHpRecover += skMgr.AddtechAttr(tmpHpRecover, techAttrDict, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
        // Percent-of-maximum regeneration uses HP or MP after flat and percent equipment but
        // before the talent HP and MP bonuses, so those talent gains do not raise regeneration.
        tmpHpRecover += skMgr.AddtechAttr(mhp+ extraMaxHPPercent, techAttrDict, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT,true);
        tmpMpRecover += skMgr.AddtechAttr(tmpMpRecover, techAttrDict, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE);
        tmpMpRecover += skMgr.AddtechAttr(mmp+ extraMaxMpPercent, techAttrDict, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT,true);

        tmpHpRecover += tMgr.GetTarotAttr(tmpHpRecover, eTarotEffectType.HpRecover);
        tmpMpRecover += tMgr.GetTarotAttr(tmpMpRecover, eTarotEffectType.MpRecover);

        double extraHpRecover = iMgr.AddEquipAttr(mhp + extraMaxHPPercent, equipAttrDict, eEquipAttr.ATTR_HPRECOVER_PERCENT,true);
        double extraMpRecover = iMgr.AddEquipAttr(mmp + extraMaxMpPercent, equipAttrDict, eEquipAttr.ATTR_MPRECOVER_PERCENT,true);

        tmpHpRecover += extraHpRecover;
        tmpMpRecover += extraMpRecover;

        double extraTarotHpRecover = tMgr.GetTarotAttr(tmpHpRecover, eTarotEffectType.HpRecover, false);
        double extraTarotMpRecover = tMgr.GetTarotAttr(tmpMpRecover, eTarotEffectType.MpRecover, false);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HPRECOVER_VALUE, tmpHpRecover + extraTarotHpRecover);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MPRECOVER_VALUE, tmpMpRecover + extraTarotMpRecover);

        // ______________________________________________________________________________

        // 伤害减免、伤害增加、反弹伤害（基础数值，0）
        double damageReduce = 0;
        double damageAdd = 0;
        double returnDamage = 0;
        damageReduce += iMgr.AddEquipAttr(damageReduce, equipAttrDict, eEquipAttr.ATTR_HURTREDUCE);
        damageAdd += iMgr.AddEquipAttr(damageAdd, equipAttrDict, eEquipAttr.ATTR_HURTADD);
        returnDamage += iMgr.AddEquipAttr(returnDamage, equipAttrDict, eEquipAttr.ATTR_DAMAGERETURN);

        damageReduce += skMgr.AddtechAttr(damageReduce, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT,true,true);
        damageAdd += skMgr.AddtechAttr(damageAdd, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT,true,true);
        returnDamage += skMgr.AddtechAttr(returnDamage, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT,true,true);

        damageReduce += tMgr.GetTarotAttr(damageReduce, eTarotEffectType.HurtReduce);
        damageAdd += tMgr.GetTarotAttr(damageAdd, eTarotEffectType.HurtAdd);
        returnDamage += tMgr.GetTarotAttr(returnDamage, eTarotEffectType.DamageReturn);

        double extraTarotDamReduce = tMgr.GetTarotAttr(damageReduce, eTarotEffectType.HurtReduce,false);
        double extraTarotDamAdd = tMgr.GetTarotAttr(damageAdd, eTarotEffectType.HurtAdd,false);
        double extraTarotReDam = tMgr.GetTarotAttr(returnDamage, eTarotEffectType.DamageReturn,false);

        // Damage increase gets a final talent multiplier; damage reduction and return damage only
        // sum their parts.
        double finalDamAdd = (damageAdd + extraTarotDamAdd) * (1 + skMgr.AddtechAttr((damageAdd + extraTarotDamAdd), techAttrDict, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT,true,true));

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HURTREDUCE, damageReduce + extraTarotDamReduce);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HURTADD, finalDamAdd);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DAMAGERETURN, returnDamage + extraTarotReDam);


        // 吸血（基础） 冷却缩减、幸运（0）
        double suckBlood = 0;
        // Cooldown and luck each get a second tarot part, and luck also a talent percent part;
        // life steal is stored from its three additive steps only.
        double colddown = 0;
        double luck = 0;
        suckBlood += iMgr.AddEquipAttr(suckBlood, equipAttrDict, eEquipAttr.ATTR_SUCKBLOOD);
        colddown += iMgr.AddEquipAttr(colddown, equipAttrDict, eEquipAttr.ATTR_CD_REDUCE);
        luck += iMgr.AddEquipAttr(luck, equipAttrDict, eEquipAttr.ATTR_LUCK);

        suckBlood += skMgr.AddtechAttr(suckBlood, techAttrDict, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, true, true);
        colddown += skMgr.AddtechAttr(colddown, techAttrDict, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT, true, true);
        luck += skMgr.AddtechAttr(luck, techAttrDict, eTechAttr.TECH_ATTR_LUCK_VALUE);
        
        suckBlood += tMgr.GetTarotAttr(suckBlood, eTarotEffectType.SuckBlood);
        colddown += tMgr.GetTarotAttr(colddown, eTarotEffectType.CdReduce);
        luck += tMgr.GetTarotAttr(luck, eTarotEffectType.Lucky);

        double extraTechLuck = skMgr.AddtechAttr(luck, techAttrDict, eTechAttr.TECH_ATTR_LUCK_PERCENT, true);
        double extraTarotColldown = tMgr.GetTarotAttr(colddown, eTarotEffectType.CdReduce, false);
        double extraTarotLuck = tMgr.GetTarotAttr(luck, eTarotEffectType.Lucky, false);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SUCKBLOOD, suckBlood);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CD_REDUCE, colddown + extraTarotColldown);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_LUCK, luck + extraTarotLuck + extraTechLuck);

        // 金币收益、经验收益 ； 详细属性
        double getGold = 0;
        double getExp = 0;
        getGold += iMgr.AddEquipAttr(getGold, equipAttrDict, eEquipAttr.ATTR_GETGOLD);
        getExp += iMgr.AddEquipAttr(getExp, equipAttrDict, eEquipAttr.ATTR_GETEXP);
        
        getGold += skMgr.AddtechAttr(getGold, techAttrDict, eTechAttr.TECH_ATTR_GETGOLD, true, true);
        getExp += skMgr.AddtechAttr(getExp, techAttrDict, eTechAttr.TECH_ATTR_GETEXP, true, true);

        getExp += tMgr.GetTarotAttr(getExp, eTarotEffectType.GetExp);
        getGold += tMgr.GetTarotAttr(getGold, eTarotEffectType.GetGold);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_GETGOLD, getGold);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_GETEXP, getExp);

        // Race-specific reduction and bonus values come from equipment alone, each computed from a
        // base of 0.
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_RENZU_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_RENZU_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_JINGLING_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_JINGLING_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_AIREN_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_AIREN_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SHOUREN_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_SHOUREN_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_WANGLING_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_WANGLING_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CHONGZU_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_CHONGZU_REDUCE)); 
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EMO_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_EMO_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_LONGZU_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_LONGZU_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_BIANYI_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BIANYI_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_KUILEI_REDUCE, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_KUILEI_REDUCE));

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_RENZU_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_RENZU_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_JINGLING_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_JINGLING_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_AIREN_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_AIREN_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SHOUREN_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_SHOUREN_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_WANGLING_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_WANGLING_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CHONGZU_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_CHONGZU_ADD)); 
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EMO_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_EMO_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_LONGZU_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_LONGZU_ADD));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_BIANYI_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BIANYI_ADD)); 
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_KUILEI_ADD, iMgr.AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_KUILEI_ADD));

        // ExtraLevel and ExtraSkillLevel are copied unchanged from the hero's data.
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EXTRA_LEVEL, MyAvatarData.ExtraLevel); // 等级提升技能提升等级
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EXTRA_SKILL_LEVEL, MyAvatarData.ExtraSkillLevel);

        // Returns m_currCharacterCard; UpdateAvatarCard does not use the return value and works
        // with the field directly.
        return m_currCharacterCard;
    }



    /// <summary>
    /// Builds a unique save key from src, the lowercased enum name and the next GameDataIndex,
    /// joined by underscores. Example: src "abc", HeroData and index 41 return "abc_herodata_42".
    /// Every call advances the account's index, so calling it only to look at a key still consumes
    /// a number. The index lives in ForverData, which must be loaded before keys are made.
    /// </summary>
    public static string GetGameDataString(string src, eGameDataType type)
    {
        return src + "_" + type.ToString().ToLower() + "_"
            + (++SingletonObject<AvatarDataManager>.GetInst().ForverData.GameDataIndex);
    }

    /// <summary>
    /// Records the attributes of a map item as the current Phyple map. It returns without changes
    /// for null data, for ids of the Equip goods type, for items without static data, and for items
    /// whose ExtraArg has no SkillUpContent. In those cases the previous map data, flag and id stay
    /// as they were. Otherwise the dictionary is reused and cleared, refilled from the item's
    /// attributes, and the id is stored last.
    /// </summary>
    public void SetCurrMapAttr(ItemData data)
    {
        if (data == null)
        {
            return;
        }
        int itemID = data.ItemID;
        if (itemID / 10000000 == (int)eGoodsType.Equip)
        {
            return;
        }

        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (itemContent == null)
        {
            return;
        }

        SkillUpContent attrContent = HolderManager.m_SkillUpHolder.GetStaticInfo(itemContent.ExtraArg);
        if (attrContent == null)
        {
            return;
        }
        if (CurrPhypleMapData == null)
        {
            CurrPhypleMapData = new Dictionary<int, double>();
        }
        else
        {
            CurrPhypleMapData.Clear();
        }
        CurrPhypleDoubleBoss = false;
        for (int i = 0, iCount = data.ItemAttrCount; i < iCount; ++i)
        {
            ItemAttr attr = data.GetItemAttr(i);
            // Dictionary.Add throws ArgumentException on a repeated key, so an item with two
            // attributes of the same key stops here, leaving the dictionary partly filled and
            // CurrPhypleMapItemID unchanged.
            CurrPhypleMapData.Add(attr.Key, attr.Value);
            // Once one attribute's map buff has AttrType 101, the flag stays true and the
            // remaining buff lookups are skipped.
            if (!CurrPhypleDoubleBoss)
            {
                MapBuffContent mapBuff = HolderManager.m_MapBuffHolder.GetStaticInfo(attr.Key);
                if (mapBuff != null && mapBuff.AttrType == 101)
                {
                    CurrPhypleDoubleBoss = true;
                }
            }
        }
        CurrPhypleMapItemID = itemID;
    }
}
