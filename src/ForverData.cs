/*
 * Keeps one player's long-lived game state and saves each change as soon as it is made. Scalar
 * properties are thin wrappers: each getter re-reads its stored value through GameDataManager (or
 * MyPlayerPref for the key and device-id values), and each setter writes it back, so the private
 * fields only mirror the last value read or written. Most scalar keys are the inherited
 * gameDataStr plus a fixed suffix, while the list indexes and a few values use fixed keys. Each
 * collection lives in memory and is saved as one index string that joins its elements' gameDataStr
 * values, each followed by "$". Battle entries are get-or-create, and clearing a challenge unlocks
 * the challenges whose static data names it.
 */
using System;
using System.Collections.Generic;
public class ForverData : BaseData
{
    /// <summary>
    /// The string goes straight to BaseData; this constructor loads nothing, so every list starts
    /// empty until entries are added.
    /// </summary>
    public ForverData(string str) : base(str)
    {
    }

    /// <summary>
    /// Like most backing fields below, this is overwritten by every get and set, so it only mirrors
    /// the last value seen and is not a cache.
    /// </summary>
    int nGameDataIndex = 0;
    /// <summary>
    /// nKey1 and nKey2 are real caches where 0 means not yet loaded: a stored 0 or a missing key
    /// makes every get go back to MyPlayerPref.
    /// </summary>
    int nKey1 = 0;
    int nKey2 = 0;
    /// <summary>
    /// Returned as-is when the device id key is absent, so it stays null until a set or a
    /// successful read.
    /// </summary>
    string device_Unique_Identifier;
    /// <summary>
    /// Holds the last diamond amount read or written; a failed check in the Diamond getter leaves 0
    /// here.
    /// </summary>
    int nDiamond = 0;//钻石
    int nGold = 0;//元宝
    byte byTarotMonth = 0;
    byte byTarotDay = 0;
    int nTowerFloor = 0;
    int nProtectHpLevel = 0;
    int nProtectDefenceLevel = 0;
    int nProtectHpRateLevel = 0;
    int nLastChooseHero = 0;
    byte byDepotPage = 0; //背包页面
    int nLotteryMoney = 0; //转盘低级币
    int nTowerNum = 0; //爬塔次数
    int nTowerBuyNum = 0; //爬塔购买次数
    int nForverFloor = 0; //无边界层数
    byte byAutoSkill = 0; //无边界是否自动放技能
    byte byFirstRecharge = 0;
    int nExtraDropRate = 0;
    int nTotalPay = 0;
    int nFateFruitNum = 0;
    byte byTotalPlayState = 0;
    byte bySignInDay = 0; //签到多少天
    byte byHasSignIn = 0; //今天是否签到
    byte byLastSignDay = 0; //上次签到时间
    byte byResetForver = 0; //是否重置过无边界
    int nForverDifficulty = 0; //无边界难度
    byte byMissionNum = 0; //任务次数
    int m_leftTarotTime;
    int m_leftLotteryTime;
    int m_leftTowerTime;
    int m_leftForverTime;
    int nLeftSponsorShopTime = 0; //赞助免费刷新时间

    int m_firstLogined = 0; //第一次登陆游戏时间(时间戳) 
    byte m_bBuyGift; //是否购买过礼包
    byte m_bGuideFinished; //跳过或者完成引导 
    byte m_byWhiteAccount; //是否白号

    string m_lastNetTime;
    int m_advertisingNum = 0;
    int m_leftAdvertisingTime = 0;
    int m_totalAdvertisingSponsor = 0;

    /// <summary>
    /// In-memory collections, each saved under a fixed key as one string built from its elements.
    /// The public list getters hand out these same objects, so edits made through them skip both
    /// dedupe checks and saving.
    /// </summary>
    List<UnLockheroData> UnLockHeros = new List<UnLockheroData>();
    List<AchieveData>    achieveList   = new List<AchieveData>();
    List<MissionData>    missionList   = new List<MissionData>();
    List<TarotData>      tarotList     = new List<TarotData>();
    List<ItemData>       depotList     = new List<ItemData>();
    List<SponsorShopData> sponsorList  = new List<SponsorShopData>();
    List<BattleData>     battleDataList  = new List<BattleData>();
    List<ItemData>       lotteryList   = new List<ItemData>();
    List<EggData>        eggData       = new List<EggData>();
    /// <summary>
    /// Unlike the other lists this holds plain ids, saved as their decimal text rather than element
    /// keys.
    /// </summary>
    List<int>            m_giftList     = new List<int>();//购买过的礼包

    /// <summary>
    /// The body is empty, so calling this on the object itself removes nothing; list elements get
    /// their own deleteKey calls in RemoveMission, ClearMission, ClearTarotData, ClearLottery and
    /// ClearSponsorShopItem.
    /// </summary>
    public override void deleteKey()
    {

    }

    /// <summary>
    /// Uses a fixed key without the gameDataStr prefix, so every instance reads and writes the same
    /// stored value; the get reloads it on each call.
    /// </summary>
    public int GameDataIndex
    {
        get 
        {
            nGameDataIndex = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_INDEX);
            return nGameDataIndex;
        }
        set 
        {
            nGameDataIndex = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_INDEX, nGameDataIndex);
        }
    }

    /// <summary>
    /// Lazy read: MyPlayerPref is consulted only while the cached value is 0, and only if the key
    /// exists. Example: with 42 stored, the first get loads 42 and later gets return the field with
    /// no lookup; with 0 stored, every get checks again.
    /// </summary>
    public int Key1
    {
        get 
        {
            if (0 == nKey1)
            {
                if (MyPlayerPref.HasKey(GameDataString.GAMEDATA_FORVERDATA_KEY1))
                {
                    nKey1 = MyPlayerPref.GetInt(GameDataString.GAMEDATA_FORVERDATA_KEY1);
                }
            }
            return nKey1;
        }
        set 
        {
            // The cache is updated before the write-through, so a later get returns value without
            // a lookup unless value is 0.
            nKey1 = value;
            MyPlayerPref.SetInt(GameDataString.GAMEDATA_FORVERDATA_KEY1, value);
        }
    }

    /// <summary>
    /// Same lazy pattern as Key1, on its own key and its own cache field.
    /// </summary>
    public int Key2
    {
        get 
        {
            if (0 == nKey2)
            {
                if (MyPlayerPref.HasKey(GameDataString.GAMEDATA_FORVERDATA_KEY2))
                {
                    nKey2 = MyPlayerPref.GetInt(GameDataString.GAMEDATA_FORVERDATA_KEY2);
                }
            }
            return nKey2;
        }
        set 
        {
            nKey2 = value;
            MyPlayerPref.SetInt(GameDataString.GAMEDATA_FORVERDATA_KEY2, value);
        }
    }

    /// <summary>
    /// Unlike Key1, this get reads MyPlayerPref on every call while the key exists, and falls back
    /// to the field only when it does not.
    /// </summary>
    public string DeviceUniqueIdentifier
    {
        get
        {
            if (MyPlayerPref.HasKey(GameDataString.DEVICE_UNIQUEIDENTIFIER))
            {
                device_Unique_Identifier = MyPlayerPref.GetString(GameDataString.DEVICE_UNIQUEIDENTIFIER);
            }
            return device_Unique_Identifier;
        }
        set
        {
            device_Unique_Identifier = value;
            MyPlayerPref.SetString(GameDataString.DEVICE_UNIQUEIDENTIFIER, value);
        }
    }

    /// <summary>
    /// Each stored amount is paired with a check value made by Common.EncryptNumber from
    /// LoginInit.GameGuardkey1 and GameGuardkey2. The get reloads both numbers and returns 0
    /// whenever Common.IsNumberAccordFormula rejects the pair.
    /// </summary>
    public int Diamond
    {
        get 
        {
            nDiamond = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND, true);
            int nEncrypt = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT);
            if (!Common.IsNumberAccordFormula(nDiamond, nEncrypt, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
            {
                // Only the field and the returned value are zeroed; the stored pair is left as it
                // was, so the next get repeats the same check.
                nDiamond = 0;
            }
            return nDiamond;
        }
        set 
        {
            // Both writes are needed: storing the amount without refreshing its check value makes
            // later gets return 0. The pair only verifies while GameGuardkey1 and GameGuardkey2
            // hold the same values at read time as at write time.
            nDiamond = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND, nDiamond, true);
            int nEncrypt = Common.EncryptNumber(nDiamond, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT, nEncrypt);
        }
    }

    /// <summary>
    /// Gold has no check value; its setter passes an extra true flag to SaveIntData, as the
    /// Left...Time setters do.
    /// </summary>
    public int Gold
    {
        get
        {
            nGold = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_GOLD, true);
            return nGold;
        }
        set 
        {
            nGold = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_GOLD, nGold, true, true);
        }
    }

    /// <summary>
    /// A hero whose PlayerID is already listed is ignored, so the list holds at most one entry per
    /// PlayerID and a later duplicate's data is dropped, not merged.
    /// </summary>
    public void AddUnlockHero(UnLockheroData data, bool save = true)
    {
        foreach (var one in this.UnLockHeros)
        {
            if (one.PlayerID == data.PlayerID)
            {
                return;
            }
        }
        this.UnLockHeros.Add(data);
        // With save, the whole index is rebuilt; heroes keyed a and b give "a$b$". With save false
        // the stored index lags behind memory until a later saving AddUnlockHero, since this list
        // has no separate save method.
        if (save)
        {
            string strContent = string.Empty;
            foreach (UnLockheroData heroData in this.UnLockHeros)
            {
                strContent += heroData.gameDataStr;
                strContent += "$";
            }
            GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO, strContent);
        }
    }

    /// <summary>
    /// Returns true for any PlayerID not in the unlocked list, including ids that exist nowhere
    /// else.
    /// </summary>
    public bool IsHeroLocked(int nPlayerID)
    {
        foreach (var one in this.UnLockHeros)
        {
            if (one.PlayerID == nPlayerID)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first match by PlayerID, or null when the hero is not unlocked, so callers must
    /// check for null.
    /// </summary>
    public UnLockheroData GetUnlockHeroData(int nPlayerID)
    {
        foreach (var one in this.UnLockHeros)
        {
            if (one.PlayerID == nPlayerID)
            {
                return one;
            }
        }
        return null;
    }

    public List<UnLockheroData> UnlockHeroList
    {
        get
        {
            return UnLockHeros;
        }
    }

    public List<MissionData> MissionList
    {
        get
        {
            return missionList;
        }
    }

    /// <summary>
    /// Dedupes with List.Contains, which uses MissionData equality (reference equality unless
    /// overridden), whereas RemoveMission matches by gameDataStr.
    /// </summary>
    public void AddMission(MissionData info, bool save = true)
    {
        if (!this.missionList.Contains(info))
        {
            this.missionList.Add(info);
            if (save)
            {
                SaveMission();
            }
        }
    }

    public void RemoveMission(MissionData info, bool save = true)
    {
        // Looks for the stored mission whose gameDataStr equals info's, copies IsGetAward and
        // Process from info onto it and then points info at that stored object, so List.Remove
        // below finds the exact instance held in the list.
        bool bContain = false;
        foreach (var one in this.missionList)
        {
            if (one.gameDataStr == info.gameDataStr)
            {
                bContain = true;
                one.IsGetAward = info.IsGetAward;
                one.Process = info.Process;
                info = one;
                break;
            }
        }

        // When no stored mission matches, nothing is removed, deleted or saved.
        if (bContain)
        {
            this.missionList.Remove(info);
            // deleteKey runs on the stored instance after it leaves the list; the index is then
            // rewritten without it if save is set.
            info.deleteKey();
            if (save)
            {
                SaveMission();
            }
        }
    }

    /// <summary>
    /// deleteKey is called on every element before Clear, while the references are still held; with
    /// save, an empty index string is written.
    /// </summary>
    public void ClearMission(bool save = true)
    {
        int nTotalCount = missionList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            missionList[i].deleteKey();
        }
        this.missionList.Clear();
        if (save)
        {
            SaveMission();
        }
    }

    /// <summary>
    /// Public, so a caller that adds several missions with save false can write the index once
    /// afterwards.
    /// </summary>
    public void SaveMission()
    {
        string strContent = string.Empty;
        foreach (MissionData missionData in this.missionList)
        {
            strContent += missionData.gameDataStr;
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_MISSION, strContent);
    }

    public List<AchieveData> AchieveList
    {
        get
        {
            return achieveList;
        }
    }

    /// <summary>
    /// An achievement already listed by AchieveID just has IsGetAward and Process overwritten from
    /// info, and the index is not rewritten because membership is unchanged. Only a new AchieveID
    /// is appended and, with save, the full index saved.
    /// </summary>
    public void AddUnlockAchieve(AchieveData info, bool save = true)
    {
        bool bContain = false;
        foreach (var one in this.achieveList)
        {
            if (one.AchieveID == info.AchieveID)
            {
                bContain = true;
                one.IsGetAward = info.IsGetAward;
                one.Process = info.Process;
                break;
            }
        }

        if (!bContain)
        {
            this.achieveList.Add(info);
            if (save)
            {
                string strContent = string.Empty;
                foreach (AchieveData achieveData in this.achieveList)
                {
                    strContent += achieveData.gameDataStr;
                    strContent += "$";
                }
                GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_ACHIEVE, strContent);
            }
        }
    }

    /// <summary>
    /// No duplicate check, so adding the same tarot twice lists its key twice. SaveTarot is
    /// private, so after adds with save false the index is written only by a later saving add or by
    /// ClearTarotData.
    /// </summary>
    public void AddTarotData(TarotData data, bool save = true)
    {
        this.tarotList.Add(data);
        if (save)
        {
            SaveTarot();
        }
    }

    void SaveTarot()
    {
        string strContent = string.Empty;
        foreach (TarotData tarotData in this.tarotList)
        {
            strContent += tarotData.gameDataStr;
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_TAROT, strContent);
    }

    /// <summary>
    /// Always saves, writing an empty index after each element's deleteKey has run.
    /// </summary>
    public void ClearTarotData()
    {
        int nTotalCount = tarotList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            tarotList[i].deleteKey();
        }
        this.tarotList.Clear();
        SaveTarot();
    }

    /// <summary>
    /// Backed by the last-sign-day key and byLastSignDay, which are separate from SignInDay and
    /// HasSignIn.
    /// </summary>
    public byte SignDay
    {
        get 
        {
            byLastSignDay = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY, true);
            return byLastSignDay;
        }
        set 
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY, value, true);
            byLastSignDay = value;
        }
    }

    public List<TarotData> TarotData //从集合中获取后，还得判断有效性
    {
        get 
        {
            return tarotList;
        }
    }

    /// <summary>
    /// Slots are unique by Pos: an item whose Pos is already taken is ignored, not swapped in.
    /// Example: with items at Pos 0 and 2, adding one at Pos 2 returns early, while adding one at
    /// Pos 1 appends it and saves.
    /// </summary>
    public void AddDepot(ItemData data, bool bSave = true)
    {
        int nTotalCount = depotList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            if (data.Pos == depotList[i].Pos)
            {
                return;
            }
        }
        depotList.Add(data);
        if (bSave)
        {
            SaveDepot();
        }
    }

    /// <summary>
    /// Removes only the first item at pos and saves only when one was found; this method does not
    /// call deleteKey on the removed item.
    /// </summary>
    public void RemoveDepot(int pos)
    {
        int nTotalCount = depotList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            if (depotList[i].Pos == pos)
            {
                // Breaking right after Remove keeps the loop, bounded by the count taken before
                // removal, from indexing past the shortened list.
                depotList.Remove(depotList[i]);
                SaveDepot();
                break;
            }
        }
    }

    public void SaveDepot()
    {
        string strContent = string.Empty;
        foreach (ItemData itemData in this.depotList)
        {
            strContent += itemData.gameDataStr;
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_DEPOT, strContent);
    }

    /// <summary>
    /// Returns null for an empty slot, so callers must check before use.
    /// </summary>
    public ItemData GetDepotItem(int pos)
    {
        int nTotalCount = depotList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            if (depotList[i].Pos == pos)
            {
                return depotList[i];
            }
        }
        return null;
    }

    public List<ItemData> DepotList //从集合中获取后，还得判断有效性
    {
        get
        {
            return depotList;
        }
    }

    /// <summary>
    /// Appends without checking ChallengeID, so callers go through GetBattleData or
    /// IsContainChallengeID to avoid duplicates. The index string is built every time but written
    /// only when save is true.
    /// </summary>
    public void AddBattleData(BattleData data, bool save = true)
    {
        battleDataList.Add(data);
        string strContent = string.Empty;
        foreach (BattleData battleData in this.battleDataList)
        {
            strContent += battleData.gameDataStr;
            strContent += "$";
        }
        if (save)
        {
            GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA, strContent);
        }
    }

    public List<BattleData> BattleDataList //从集合中获取后，还得判断有效性
    {
        get 
        {
            return battleDataList;
        }
    }

    /// <summary>
    /// Get-or-create: returns the existing entry for nChallengeID, otherwise builds, saves and
    /// returns a new one, so the result is never null.
    /// </summary>
    public BattleData GetBattleData(int nChallengeID)
    {
        foreach (var battleData in battleDataList)
        {
            if (battleData.ChallengeID == nChallengeID)
            {
                return battleData;
            }
        }
        // The new element's key is derived from the AvatarDataManager singleton's
        // ForverData.gameDataStr, not from this instance's gameDataStr.
        BattleData data = new BattleData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.BattleData));
        data.ChallengeID = nChallengeID;
        data.Wave = 0;
        data.First = 1;
        // The starting lock comes from the challenge's static data: UnlockType 0 starts unlocked
        // and any other type starts locked, e.g. UnlockType 1 gives Lock 1 until
        // SetChallengeSuccess clears its prerequisite. Without static info, Lock keeps whatever a
        // new BattleData starts with.
        ChallengeContent info = HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID);
        if (null != info)
        {
            if (info.UnlockType == 0)
            {
                data.Lock = 0;
            }
            else
            {
                data.Lock = 1;
            }
        }
        // Saved at once with save true, so merely looking up an unseen challenge also rewrites the
        // battle index.
        AddBattleData(data);
        return data;
    }

    public bool IsContainChallengeID(int nChallengeID)
    {
        foreach (var battleData in battleDataList)
        {
            if (battleData.ChallengeID == nChallengeID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A challenge with no entry yet reports unlocked here, even when GetBattleData would create it
    /// locked from its UnlockType.
    /// </summary>
    public bool IsLocked(int nChallengeID)
    {
        foreach (var battleData in battleDataList)
        {
            if (battleData.ChallengeID == nChallengeID)
            {
                return (battleData.Lock != 0);
            }
        }
        return false;
    }

    /// <summary>
    /// Marks nChallenge cleared (First 0, Wave 0), creating its entry if missing, then unlocks
    /// dependents. Changing an existing entry does not rewrite the battle index; only a newly
    /// created entry triggers a save.
    /// </summary>
    public void SetChallengeSuccess(int nChallenge)
    {
        bool bContain = false;
        foreach (var battleData in battleDataList)
        {
            if (battleData.ChallengeID == nChallenge)
            {
                battleData.First = 0;
                battleData.Wave = 0;
                bContain = true;
                break;
            }
        }
        if (!bContain)
        {
            BattleData data = new BattleData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.BattleData));
            data.ChallengeID = nChallenge;
            data.First = 0;
            data.Wave = 0;
            AddBattleData(data);
        }
        // Scans every static challenge: those with UnlockType 1 whose UnlockArgs equals nChallenge
        // get Lock 0, and GetBattleData creates their entries first if needed. Example: challenge
        // 7 with UnlockType 1 and UnlockArgs 3 is created locked and is unlocked here when
        // challenge 3 succeeds.
        Dictionary<int, ChallengeContent> dict = HolderManager.m_ChallengeHolder.GetDict();
        foreach (var one in dict)
        {
            if (one.Value.UnlockType == 1 && one.Value.UnlockArgs == nChallenge)
            {
                BattleData data = GetBattleData(one.Key);
                if (null != data)
                {
                    data.Lock = 0;
                }
            }
        }
    }

    /// <summary>
    /// Records the wave reached; a missing entry is created with First 1, unlike in
    /// SetChallengeSuccess, and takes no Lock value from static data, unlike in GetBattleData.
    /// </summary>
    public void UpdateWave(int nChallengeID, int wave)
    {
        bool bContain = false;
        foreach (var battleData in battleDataList)
        {
            if (battleData.ChallengeID == nChallengeID)
            {
                battleData.Wave = wave;
                bContain = true;
                break;
            }
        }
        if (!bContain)
        {
            BattleData data = new BattleData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.BattleData));
            data.ChallengeID = nChallengeID;
            data.First = 1;
            data.Wave = wave;
            AddBattleData(data);
        }
    }

    /// <summary>
    /// Most scalar properties from here on share one pattern: the key is gameDataStr plus a fixed
    /// suffix, the get reloads from GameDataManager on every call, and the set writes to storage
    /// before updating the field.
    /// </summary>
    public int TowerFloor
    {
        get 
        {
            nTowerFloor = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_FLOOR, true);
            return nTowerFloor;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_FLOOR, value, true);
            nTowerFloor = value; 
        }
    }

    public int ProtectHpLevel
    {
        get 
        {
            nProtectHpLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HP, true);
            return nProtectHpLevel;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HP, value, true);
            nProtectHpLevel = value;
        }
    }

    public int ProtectDefenceLevel
    {
        get
        {
            nProtectDefenceLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_DEFENCE, true);
            return nProtectDefenceLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_DEFENCE, value, true);
            nProtectDefenceLevel = value;
        }
    }

    public int ProtectHpRateLevel
    {
        get
        {
            nProtectHpRateLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HPRATE, true);
            return nProtectHpRateLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HPRATE, value, true);
            nProtectHpRateLevel = value;
        }
    }

    public int LastChooseHero
    {
        get 
        {
            nLastChooseHero = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LASTCHOOSEHERO, true);
            return nLastChooseHero;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LASTCHOOSEHERO, value, true);
            nLastChooseHero = value;
        }
    }

    public byte DepotPage
    {
        get 
        {
            byDepotPage = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_DEPOT_PAGE, true);
            return byDepotPage;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_DEPOT_PAGE, value, true);
            byDepotPage = value;
        }
    }

    public int LotteryMoney
    {
        get
        {
            nLotteryMoney = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LOTTERY_MONEY, true);
            return nLotteryMoney;
        }
        set
        {
           GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LOTTERY_MONEY, value, true);
            nLotteryMoney = value;
        }
    }

    /// <summary>
    /// bSave has no default here, unlike most Add methods, and there is no duplicate check, so each
    /// call appends.
    /// </summary>
    public void AddLotteryData(ItemData data, bool bSave)
    {
        lotteryList.Add(data);
        if (bSave)
        {
            SaveLottery();
        }
    }

    public void SaveLottery()
    {
        string strContent = string.Empty;
        foreach (ItemData itemData in this.lotteryList)
        {
            strContent += itemData.gameDataStr;
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_LOTTERY_LIST, strContent);
    }

    public List<ItemData> LotteryList //从集合中获取后，还得判断有效性
    {
        get
        {
            return lotteryList;
        }
    }

    /// <summary>
    /// With bSave false, elements and their keys are dropped but the stored index still lists the
    /// removed elements until SaveLottery runs.
    /// </summary>
    public void ClearLottery(bool bSave)
    {
        int nTotalCount = lotteryList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            lotteryList[i].deleteKey();
        }
        this.lotteryList.Clear();
        if (bSave)
        {
            SaveLottery();
        }
    }

    public int TowerNum
    {
        get 
        {
            nTowerNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_NUM, true);
            return nTowerNum;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_NUM, value, true);
            nTowerNum = value;
        }
    }

    public int TowerBuyNum
    {
        get
        {
            nTowerBuyNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_BUY_NUM, true);
            return nTowerBuyNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_BUY_NUM, value, true);
            nTowerBuyNum = value;
        }
    }

    public int ForverFloor
    {
        get
        {
            nForverFloor = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FLOOR, true);
            return nForverFloor;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FLOOR, value, true);
            nForverFloor = value;
        }
    }

    public byte AutoSkill
    {
        get
        {
            byAutoSkill = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL, true);
            return byAutoSkill;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL, value, true);
            byAutoSkill = value;
        }
    }

    public byte FirstRecharge
    {
        get
        {
            byFirstRecharge = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE, true);
            return byFirstRecharge;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE, value, true);
            byFirstRecharge = value;
        }
    }


    public int ExtraDropRate
    {
        get
        {
            nExtraDropRate = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE, true);
            return nExtraDropRate;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE, value, true);
            nExtraDropRate = value;
        }
    }

    public int TotalPay
    {
        get
        {
            nTotalPay = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY, true);
            return nTotalPay;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY, value, true);
            nTotalPay = value;
        }
    }

    public int FateFruitNum
    {
        get
        {
            nFateFruitNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FATEFRUIT_NUM, true);
            return nFateFruitNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FATEFRUIT_NUM, value, true);
            nFateFruitNum = value;
        }
    }

    public byte TotalPayState
    {
        get
        {
            byTotalPlayState = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE, true);
            return byTotalPlayState;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE, value, true);
            byTotalPlayState = value;
        }
    }

    public byte SignInDay
    {
        get
        {
            bySignInDay = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY, true);
            return bySignInDay;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY, value, true);
            bySignInDay = value;
        }
    }

    public byte HasSignIn
    {
        get
        {
            byHasSignIn = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN, true);
            return byHasSignIn;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN, value, true);
            byHasSignIn = value;
        }
    }

    /// <summary>
    /// At most one egg per HomeNpcID; a second egg for the same NPC is ignored even when its other
    /// data differ.
    /// </summary>
    public void AddEgg(EggData data, bool save = true)
    {
        if (HasGetEgg(data.HomeNpcID))
        {
            return;
        }
        eggData.Add(data);
        if (save)
        {
            SaveEgg();
        }
    }

    /// <summary>
    /// Private, so eggs added with save false reach storage only through a later AddEgg with save
    /// true.
    /// </summary>
    void SaveEgg()
    {
        string strContent = string.Empty;
        foreach (EggData itemData in this.eggData)
        {
            strContent += itemData.gameDataStr;
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_EGG_EGG_LIST, strContent);
    }

    public bool HasGetEgg(int homeNpcID)
    {
        for (int i = 0; i < eggData.Count; i++)
        {
            if (eggData[i].HomeNpcID == homeNpcID)
            {
                return true;
            }
        }
        return false;
    }

    public byte ResetForver
    {
        get
        {
            byResetForver = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESET_FORVER, true);
            return byResetForver;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESET_FORVER, value, true);
            byResetForver = value;
        }
    }

    public int ForverDifficulty
    {
        get
        {
            nForverDifficulty = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY, true);
            return nForverDifficulty;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY, value, true);
            nForverDifficulty = value;
        }
    }

    public byte MissionNum
    {
        get
        {
            byMissionNum = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_NUM, true);
            return byMissionNum;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_NUM, value, true);
            byMissionNum = value;
        }
    }

    public int FirstLogined
    {
        get
        {
            m_firstLogined = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIRST_LOGIN, true);
            return m_firstLogined;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIRST_LOGIN, value, true);
            m_firstLogined = value;
        }
    }

    /// <summary>
    /// The four Left...Time setters pass an extra true flag to SaveIntData, like Gold, while their
    /// gets use the usual two-argument read.
    /// </summary>
    public int LeftTarotTime
    {
        get
        {
            m_leftTarotTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TAROT_TIME, true);
            return m_leftTarotTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TAROT_TIME, value, true, true);
            m_leftTarotTime = value;
        }
    }

    public int LeftLotteryTime
    {
        get
        {
            m_leftLotteryTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME, true);
            return m_leftLotteryTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME, value, true, true);
            m_leftLotteryTime = value;
        }
    }

    public int LeftTowerTime
    {
        get
        {
            m_leftTowerTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TOWER_TIME, true);
            return m_leftTowerTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TOWER_TIME, value, true, true);
            m_leftTowerTime = value;
        }
    }

    public int LeftForverTime
    {
        get
        {
            m_leftForverTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_FORVER_TIME, true);
            return m_leftForverTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_FORVER_TIME, value, true, true);
            m_leftForverTime = value;
        }
    }

    public void SaveSponsorShopItem()
    {
        string strContent = string.Empty;
        foreach (SponsorShopData itemData in this.sponsorList)
        {
            strContent += itemData.gameDataStr;
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP, strContent);
    }

    /// <summary>
    /// No duplicate check, so the same item can be listed more than once.
    /// </summary>
    public void AddSponsorShopItem(SponsorShopData data, bool save = true)
    {
        sponsorList.Add(data);
        if (save)
        {
            SaveSponsorShopItem();
        }
    }

    /// <summary>
    /// Matches by gameDataStr, removes only the first hit and saves; this method does not call
    /// deleteKey on the element, and an item that is not listed changes nothing.
    /// </summary>
    public void RemoveSponsorShopItem(SponsorShopData data)
    {
        int nTotalCount = sponsorList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            if (sponsorList[i].gameDataStr == data.gameDataStr)
            {
                // RemoveAt followed by break keeps the loop, bounded by the count taken
                // beforehand, from reading past the shortened list.
                sponsorList.RemoveAt(i);
                SaveSponsorShopItem();
                break;
            }
        }
    }

    /// <summary>
    /// Always saves, writing an empty index after each element's deleteKey has run.
    /// </summary>
    public void ClearSponsorShopItem()
    {
        int nTotalCount = sponsorList.Count;
        for (int i = 0; i < nTotalCount; i++)
        {
            sponsorList[i].deleteKey();
        }
        this.sponsorList.Clear();
        SaveSponsorShopItem();
    }

    public int LeftSponsorShopTime
    {
        get
        {
            nLeftSponsorShopTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_TIME, true);
            return nLeftSponsorShopTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_TIME, value, true);
            nLeftSponsorShopTime = value;
        }
    }

    public List<SponsorShopData> SponsorShopData //从集合中获取后，还得判断有效性
    {
        get
        {
            return sponsorList;
        }
    }

    //购买礼包
    public void AddGift(int id, bool save = true)
    {
        // Ids are unique, so repeating one is ignored. Example: adding 3, 7 and then 3 again
        // stores "3$7$".
        if (!m_giftList.Contains(id))
        {
            m_giftList.Add(id);
            if (save)
            {
                SaveGiftList();
            }
        }
    }

    /// <summary>
    /// Private, so ids added with save false reach storage only through a later saving AddGift.
    /// </summary>
    void SaveGiftList()
    {
        string strContent = string.Empty;
        foreach (int nid in m_giftList)
        {
            strContent += nid.ToString();
            strContent += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_GIFT_LIST, strContent);
    }

    public List<int> GiftList
    {
        get
        {
            return m_giftList;
        }
    }

    //是否购买过礼包
    public byte BuyGift
    {
        get
        {
            // This flag is stored under its own key and is independent of m_giftList; AddGift
            // never sets it.
            m_bBuyGift = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BUY_GIFT, true);
            return m_bBuyGift;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BUY_GIFT, value, true);
            m_bBuyGift = value;
        }
    }

    //是否跳过或者完成引导
    public byte IsGuideFished
    {
        get 
        {
            m_bGuideFinished = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_GUIDE, true);
            return m_bGuideFinished;
        }
        set 
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_GUIDE, value, true);
            m_bGuideFinished = value;
        }
    }

    public byte IsWhiteAccount
    {
        get
        {
            m_byWhiteAccount = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_WHITE_ACCOUNT, true);
            return m_byWhiteAccount;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_WHITE_ACCOUNT, value, true);
            m_byWhiteAccount = value;
        }
    }

    /// <summary>
    /// Uses a fixed key without the gameDataStr prefix and is read with GetStringData and written
    /// with SaveData like the list indexes, so all instances share one value.
    /// </summary>
    public string LastNetTime
    {
        get
        {
            m_lastNetTime = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_NET_TIME);
            return m_lastNetTime;
        }
        set
        {
            m_lastNetTime = value;
            GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_NET_TIME, value);
        }
    }

    public int LeftAdvertisingNum
    {
        get
        {
            // The property is named LeftAdvertisingNum while its field is m_advertisingNum; both
            // refer to the same ADVERTISING_NUM key.
            m_advertisingNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_NUM, true);
            return m_advertisingNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_NUM, value, true);
            m_advertisingNum = value;
        }
    }

    public int LeftAdvertisingTime
    {
        get
        {
            m_leftAdvertisingTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_TIME, true);
            return m_leftAdvertisingTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_TIME, value, true);
            m_leftAdvertisingTime = value;
        }
    }

    public int TotalAdvertisingSponsor
    {
        get
        {
            // Follows the same prefixed read-on-get, write-on-set pattern as the other scalar
            // properties.
            m_totalAdvertisingSponsor = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR, true);
            return m_totalAdvertisingSponsor;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR, value, true);
            m_totalAdvertisingSponsor = value;
        }
    }
}
