/*
 * Keeps an in-memory cache of saved values keyed by storage name, and writes changes to
 * MyPlayerPref either at once or through a queue. Update drains that queue one entry per call and
 * drains the deletion queue two keys per call. Every Save method first runs an AddGameData
 * overload, which updates or creates the cached GameDataSave and returns null when nothing
 * changed, and then hands the result to AddSaveList, which writes now or queues. The Get methods
 * answer from the cache, loading and caching from MyPlayerPref on a miss. For numbers read as
 * protected, they compare the value with a checksum built from the two LoginInit keys and clear
 * IsWhiteAccount on a mismatch. Queued writes and deletions reach storage only while Update keeps
 * being called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds storage key names as public static strings, which are not readonly and so can be
/// reassigned at runtime. Entries that begin with an underscore are fragments, not complete keys,
/// and several fragments share the same text.
/// </summary>
public class GameDataString
{
    public static string DEVICE_UNIQUEIDENTIFIER = "device_Unique_Identifier";

    public static string GAMEDATA_ITEMDATA_ITEMID = "gd_item_itemid";
    public static string GAMEDATA_ITEMDATA_ITEMNUM = "gd_item_itemnum";
    public static string GAMEDATA_ITEMDATA_QUALITY = "gd_item_quality";
    public static string GAMEDATA_ITEMDATA_ATTRLIST = "gd_item_attrlist";
    public static string GAMEDATA_ITEMDATA_EXTRASKILL = "gd_item_extraskill";
    public static string GAMEDATA_ITEMDATA_POS = "gd_item_pos";   
    public static string GAMEDATA_ITEMDATA_ISNEW = "gd_item_isnew";
    public static string GAMEDATA_ITEMDATA_BUYPRICE = "gd_item_buyprice";

    public static string GAMEDATA_COLLECT_ID = "gd_ct_id";
    public static string GAMEDATA_COLLECT_QUALITY = "gd_ct_quality";

    /// <summary>
    /// Many of the full keys below also begin with this same text.
    /// </summary>
    public static string GAMEDATA_FORVERDATA_GAMEDATA_STR = "gd_fd";

    public static string GAMEDATA_FORVERDATA_GAMEDATA_INDEX = "gd_fd_gd_index";

    public static string GAMEDATA_FORVERDATA_KEY1 = "gd_fd_key1";
    public static string GAMEDATA_FORVERDATA_KEY2 = "gd_fd_key2";

    public static string GAMEDATA_FORVERDATA_DIAMOND = "gd_fd_diamond";
    public static string GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT = "gd_fd_de";

    public static string GAMEDATA_FORVERDATA_GOLD = "gd_fd_gold";
    public static string GAMEDATA_FORVERDATA_TAROT_DAY = "gd_fd_tarot_day";

    public static string GAMEDATA_FORVERDATA_PROTECT_HP = "gd_fd_protect_hp";
    public static string GAMEDATA_FORVERDATA_PROTECT_DEFENCE = "gd_fd_protect_defence";
    public static string GAMEDATA_FORVERDATA_PROTECT_HPRATE = "gd_fd_protect_hprate";

    public static string GAMEDATA_FORVERDATA_TOWER_FLOOR = "gd_fd_tower_floor";

    public static string GAMEDATA_FORVERDATA_UNLOCKHERO = "gd_fd_unlockhero";
    public static string GAMEDATA_FORVERDATA_ACHIEVE = "gd_fd_achieve";
    public static string GAMEDATA_FORVERDATA_MISSION = "gd_fd_mission";
    public static string GAMEDATA_FORVERDATA_TAROT = "gd_fd_tarot";
    public static string GAMEDATA_FORVERDATA_BATTLEDATA = "gd_fd_battledata";
    public static string GAMEDATA_FORVERDATA_LASTCHOOSEHERO = "gd_fd_lastchoosehero";

    public static string GAMEDATA_FORVERDATA_DEPOT = "gd_fd_depot";
    public static string GAMEDATA_FORVERDATA_DEPOT_PAGE = "gd_fd_depot_page";


    public static string GAMEDATA_FORVERDATA_SPONSORSHOP = "gd_fd_sponsor"; 
    public static string GAMEDATA_FORVERDATA_SPONSORSHOP_TIME = "gd_fd_sponsor_time";


    public static string GAMEDATA_FORVERDATA_LOTTERY_MONEY = "gd_fd_lottery_money";
    public static string GAMEDATA_FORVERDATA_LOTTERY_LIST = "gd_fd_lottery_list";

    public static string GAMEDATA_FORVERDATA_TOWER_NUM = "gd_fd_tower_num";
    public static string GAMEDATA_FORVERDATA_TOWER_BUY_NUM = "gd_fd_tower_buy_num";

    public static string GAMEDATA_FORVERDATA_FORVER_FLOOR = "gd_fd_f_floor";
    public static string GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL = "gd_fd_f_autoskill";
    public static string GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE = "gd_fd_f_firstrecharge";

    public static string GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY = "gd_fd_f_signin_day";
    public static string GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN = "gd_fd_f_has_signin";
    public static string GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY = "gd_fd_f_last_signday";

    public static string GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY = "gd_fd_f_totalplay";
    public static string GAMEDATA_FORVERDATA_FORVER_FATEFRUIT_NUM = "gd_fd_f_fruitnum";
    public static string GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE = "gd_fd_f_totalplay_state";

    public static string GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE = "gd_fd_f_ex_droprate";
    //herodata
    public static string GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL = "_herolevel";
    public static string GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID = "_playerid";
    public static string GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER = "_isnewplayer";
    public static string GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING = "_gamedata";
    //achievesave
    public static string GAMEDATA_FORVERDATA_ACHIEVE_ID = "_achieveid";
    public static string GAMEDATA_FORVERDATA_ACHIEVE_PROCESS = "_process";
    public static string GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD = "_getaward";
    //mission
    public static string GAMEDATA_FORVERDATA_MISSION_ID = "_missionid";
    /// <summary>
    /// Holds the same text as GAMEDATA_FORVERDATA_ACHIEVE_PROCESS, and the two GETAWARD entries
    /// also match, so these constants can't be told apart by value.
    /// </summary>
    public static string GAMEDATA_FORVERDATA_MISSION_PROCESS = "_process";
    public static string GAMEDATA_FORVERDATA_MISSION_GETAWARD = "_getaward";
    public static string GAMEDATA_FORVERDATA_MISSION_QUALITY = "_quality";
    //tarot
    public static string GAMEDATA_FORVERDATA_TAROT_ID = "_tarotid";
    public static string GAMEDATA_FORVERDATA_TAROT_TYPE = "_type";
    public static string GAMEDATA_FORVERDATA_TAROT_KEY = "_key";
    public static string GAMEDATA_FORVERDATA_TAROT_VALUE = "_value";
    public static string GAMEDATA_FORVERDATA_TAROT_OPEN = "_open";
    public static string GAMEDATA_FORVERDATA_TAROT_MULTI = "_multi";
    //battledata
    public static string GAMEDATA_FORVERDATA_BATTLEDATA_ID = "_challengeid";
    public static string GAMEDATA_FORVERDATA_BATTLEDATA_WAVE = "_wave";
    public static string GAMEDATA_FORVERDATA_BATTLEDATA_LOCK = "_lock";
    public static string GAMEDATA_FORVERDATA_BATTLEDATA_FIRST = "_first";
    //egg
    public static string GAMEDATA_FORVERDATA_EGG_HOMENPCID = "_homenpcid";
    /// <summary>
    /// Unlike the fragment above it, this entry is a complete key with the gd_fd prefix.
    /// </summary>
    public static string GAMEDATA_FORVERDATA_EGG_EGG_LIST = "gd_fd_egg";
    //0906修改
    //重置闯关
    public static string GAMEDATA_FORVERDATA_RESET_FORVER = "_reset_f";

    public static string GAMEDATA_FORVERDATA_FORVER_DIFFICULTY = "_f_difficulty";

    public static string GAMEDATA_FORVERDATA_MISSION_NUM = "_f_missionnum";

    public static string GAMEDATA_FORVERDATA_FIRST_LOGIN = "_f_firstlogin";

    public static string GAMEDATA_FORVERDATA_LEFT_TAROT_TIME = "_f_tarot_time";
    public static string GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME = "_f_lottery_time";
    public static string GAMEDATA_FORVERDATA_LEFT_TOWER_TIME = "_f_tower_time";
    public static string GAMEDATA_FORVERDATA_LEFT_FORVER_TIME = "_f_forver_time";


    public static string GAMEDATA_FORVERDATA_SPONSORSHOP_ID = "_f_sponsor_id";
    public static string GAMEDATA_FORVERDATA_SPONSORSHOP_ITEMDATA = "_f_sponsor_itemdata";
    //首冲
    public static string GAMEDATA_FORVERDATA_GIFT_LIST = "_f_giftlist";
    public static string GAMEDATA_FORVERDATA_BUY_GIFT = "_f_buygift";

    public static string GAMEDATA_FORVERDATA_GUIDE = "_f_guide";
    

    public static string GAMEDATA_FORVERDATA_WHITE_ACCOUNT = "_f_white_account";

    public static string GAMEDATA_FORVERDATA_NET_TIME = "_f_net_time";

    //新手引导新加广告
    public static string GAMEDATA_FORVERDATA_ADVERTISING_NUM = "_f_advertising_num";
    public static string GAMEDATA_FORVERDATA_ADVERTISING_TIME = "_f_advertising_time";
    public static string GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR = "_f_advertising_sponsor";

    /// <summary>
    /// Holds the same text as GAMEDATA_MYDATA_ITEMDATA_POS, SKILLDATA_POS and MERCENARY_POS.
    /// </summary>
    public static string GAMEDATA_MYDATA_USEITEM_POS = "_pos";
    public static string GAMEDATA_MYDATA_USEITEM_ITEMID = "_itemid";

    public static string GAMEDATA_MYDATA_GAMEDATA_STR = "gd_mydata";

    public static string GAMEDATA_MYDATA_HERODATA_LEVEL = "_level";
    public static string GAMEDATA_MYDATA_HERODATA_EXP = "_exp";
    public static string GAMEDATA_MYDATA_HERODATA_PLAYERID = "_playerid";
    public static string GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM = "_strength_num";
    public static string GAMEDATA_MYDATA_HERODATA_AGILITY_NUM = "_agility_num";
    public static string GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM = "_intelligence_num";

    public static string GAMEDATA_MYDATA_HERODATA_SHOP_TIME = "_shop_time";
    public static string GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME = "_skillshop_time";
    public static string GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME = "_secret_shop_time";
    public static string GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME = "_mercenary_shop_time";
    public static string GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM = "_secret_refresh_num";
    public static string GAMEDATA_MYDATA_HERODATA_SKILL_POINT = "_skillpoint";

    public static string GAMEDATA_MYDATA_HERODATA_EQUIP = "_equip";
    public static string GAMEDATA_MYDATA_HERODATA_ITEM = "_item";
    public static string GAMEDATA_MYDATA_HERODATA_SKILL = "_skill";
    public static string GAMEDATA_MYDATA_HERODATA_SHOP = "_shop";
    public static string GAMEDATA_MYDATA_HERODATA_SKILLSHOP = "_skillshop";
    public static string GAMEDATA_MYDATA_HERODATA_SECRET_SHOP = "_secretshop";
    public static string GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP = "_fuwenshop";
    public static string GAMEDATA_MYDATA_HERODATA_PETDATA = "_pet";
    public static string GAMEDATA_MYDATA_HERODATA_MERCENARY = "_mercenary";
    public static string GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP = "_mercenary_shop";
    public static string GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS = "_fight_pos";

    public static string GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL = "_extralevel";
    public static string GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL = "_extra_skilllevel";
    public static string GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM = "_refresh_mercenary_num";

    public static string GAMEDATA_MYDATA_GODROAD_DATA = "_data";
    public static string GAMEDATA_MYDATA_TANXIAN_DATA = "_tanxian";
    public static string GAMEDATA_MYDATA_STORY_DATA = "_mainstory";

    public static string GAMEDATA_MYDATA_COLLECT_DATA = "_collect";
    public static string GAMEDATA_MYDATA_ATTRDATA_DATA = "_extraattr";
    public static string GAMEDATA_MYDATA_FUWEN_DATA = "_fuwen";
    public static string GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY = "_sw_quality";
    public static string GAMEDATA_MYDATA_SPECIALWEAPON_EXP = "_sw_exp";
    public static string GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE = "_sw_challenge";

    //relice rune
    public static string GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL = "_red_level";
    public static string GAMEDATA_MYDATA_RELICE_DATA_RED_EXP = "_red_exp";
    public static string GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL = "_green_level";
    public static string GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP = "_green_exp";
    public static string GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL = "_yellow_level";
    public static string GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP = "_yellow_exp";


    //itemattr    
    public static string GAMEDATA_MYDATA_ATTRDATA_KEY = "_key";
    public static string GAMEDATA_MYDATA_ATTRDATA_VALUE = "_value";

    //itemdata
    public static string GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY = "_key";
    public static string GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE = "_value";
    public static string GAMEDATA_MYDATA_ITEMDATA_ITEMID = "_itemid";
    public static string GAMEDATA_MYDATA_ITEMDATA_NUM = "_num";
    public static string GAMEDATA_MYDATA_ITEMDATA_QUALITY = "_quality";
    public static string GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL = "_extraskill";
    public static string GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2 = "_extraskill2";
    public static string GAMEDATA_MYDATA_ITEMDATA_POS = "_pos";
    public static string GAMEDATA_MYDATA_ITEMDATA_ISNEW = "_isnew";
    public static string GAMEDATA_MYDATA_ITEMDATA_BUYPRICE = "_price";
    //add 0829
    public static string GAMEDATA_MYDATA_ITEMDATA_CHONGZHU = "_fumo";
    public static string GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL = "_equiplevel";
    public static string GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM = "_fumo_num";
    public static string GAMEDATA_MYDATA_ITEMDATA_JEWEL = "_jewel";
    public static string GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE = "_has_hole";
    public static string GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO = "_has_fumo";
    public static string GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED = "_has_locked";
    public static string GAMEDATA_MYDATA_ITEMDATA_ITEMATTR = "_attr";


    //skilldata
    public static string GAMEDATA_MYDATA_SKILLDATA_ID = "_skillupid";
    public static string GAMEDATA_MYDATA_SKILLDATA_LEVEL = "_level";
    public static string GAMEDATA_MYDATA_SKILLDATA_POS = "_pos";
    public static string GAMEDATA_MYDATA_SKILLDATA_ISNEW = "_isnew";

    //mercenary

    public static string GAMEDATA_MYDATA_MERCENARY_ID = "_mercenaryid";
    public static string GAMEDATA_MYDATA_MERCENARY_LEVEL = "_level";
    public static string GAMEDATA_MYDATA_MERCENARY_EXP = "_exp";
    public static string GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL = "_unactive_skill";
    public static string GAMEDATA_MYDATA_MERCENARY_HP = "_hp";
    public static string GAMEDATA_MYDATA_MERCENARY_ATTACK = "_attack";
    public static string GAMEDATA_MYDATA_MERCENARY_DEFENCE = "_defence";
    public static string GAMEDATA_MYDATA_MERCENARY_HP_RATE = "_hp_rate";
    public static string GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE = "_attack_rate";
    public static string GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE = "_defence_rate";
    public static string GAMEDATA_MYDATA_MERCENARY_POS = "_pos";

    //sponsorshop
    public static string GAMEDATA_MYDATA_SRCRETSHOP_ID = "_id";
    public static string GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA = "_itemdata";

    //tanxian
    public static string GAMEDATA_MYDATA_TANXIAN_ID = "_id";
    public static string GAMEDATA_MYDATA_TANXIAN_TIMES = "_times";

    //mercenary_buy
    public static string GAMEDATA_MYDATA_MERCENARY_BUY = "_mercenary_buy";

}

/// <summary>
/// 保存修改的存档
/// </summary>
public class GameDataSave
{
    /// <summary>
    /// 存档的数据类型
    /// </summary>
    public string dataType;
    /// <summary>
    /// 存储数据的数据类型：0 byte 1 int 2 float 3 string
    /// </summary>
    public byte byValueType;
    /// <summary>
    /// 存储 byte 类型的数据
    /// </summary>
    public byte byValue;
    /// <summary>
    /// 存储 int 类型的数据
    /// </summary>
    public int nValue;
    /// <summary>
    /// 存储 float 类型的数据
    /// </summary>
    public float fValue;
    /// <summary>
    /// 存储 string 类型的数据
    /// </summary>
    public string sValue;

    /// <summary>
    /// Holds the checksum that Common.EncryptNumber computes from the numeric value and the two
    /// LoginInit keys; the Get methods check it with Common.IsNumberAccordFormula. It is recomputed
    /// only when a number is stored with encrypt true, and string entries never get one.
    /// </summary>
    public double encryptVaue;

    /// <summary>
    /// 该数据是否加密
    /// </summary>
    public bool encrypt;
}

/// <summary>
/// 游戏数据存储类，直接调用存储函数进行数据存储，集中保存
/// </summary>
public class GameDataManager
{
    private static Timer m_saveTimer;

    /// <summary>
    /// Caches one GameDataSave per key. The same instance is also what gets queued in m_saveList,
    /// so a later change to a cached entry is what Update finally writes, not the value at queue
    /// time.
    /// </summary>
    private static Dictionary<string, GameDataSave> m_gamedataDict = new Dictionary<string, GameDataSave>();
    /// <summary>
    /// Holds pending writes, oldest first. AddSaveList keeps it to at most one entry per key.
    /// </summary>
    private static List<GameDataSave> m_saveList = new List<GameDataSave>();
    /// <summary>
    /// Holds keys waiting for deletion, oldest first. The same key can appear more than once,
    /// because DeleteKey never checks for it.
    /// </summary>
    private static List<string> m_deleteList = new List<string>();
    
    /// <summary>
    /// 存储函数与游戏更新一致，帧循环，保证数据安全存储，不影响游戏流畅运行
    /// </summary>
    public static void Update()
    {
        // Writes only the oldest pending save per call, so a backlog drains slowly; for example,
        // 30 queued saves at 60 calls per second take half a second.
        if(m_saveList.Count > 0)
        {
            GameDataSave save = m_saveList[0];

            // byValueType chooses which field gets written. A byte goes through SetInt, and any
            // type code other than 0 to 3 writes nothing but is still dequeued below.
            switch (save.byValueType)
            {
                case 0:
                    {
                        MyPlayerPref.SetInt(save.dataType, save.byValue);
                        break;
                    }
                case 1:
                    {
                        MyPlayerPref.SetInt(save.dataType, save.nValue);
                        break;
                    }
                case 2:
                    {
                        MyPlayerPref.SetFloat(save.dataType, save.fValue);
                        break;
                    }
                case 3:
                    {
                        MyPlayerPref.SetString(save.dataType, save.sValue);
                        break;
                    }
            }
            
            // The entry is dequeued only after its write, so the front of the list is always the
            // next key to store.
            m_saveList.RemoveAt(0);
        }

        // Handles at most two deletions per call, each taken from the front of the queue.
        for (int i = 0; i < 2; ++i)
        {
            if (m_deleteList.Count > 0)
            {
                MyPlayerPref.DeleteKey(m_deleteList[0]);
                // Dropping the cached entry makes the next Get read the key from MyPlayerPref
                // again instead of returning the old cached value.
                if (m_gamedataDict.ContainsKey(m_deleteList[0]))
                {
                    m_gamedataDict.Remove(m_deleteList[0]);
                }
                m_deleteList.RemoveAt(0);
            }
        }
    }

    private static void AddSaveList(GameDataSave save, bool delay)
    {
        // A null here means AddGameData found the value unchanged, so nothing is written or
        // queued.
        if (save == null)
        {
            return;
        }

        //重复则替换原来的
        for (int i = 0, count = m_saveList.Count; i < count; i++)
        {
            if (m_saveList[i].dataType.Equals(save.dataType))
            {
                m_saveList[i] = save;
                return;
            }
        }
        
        // With delay true the write waits for Update. Otherwise it is written at once and the
        // queue is left as it is.
        if (delay)
        {
            m_saveList.Add(save);
        }
        else
        {
            switch (save.byValueType)
            {
                case 0:
                    {
                        MyPlayerPref.SetInt(save.dataType, save.byValue);
                        break;
                    }
                case 1:
                    {
                        MyPlayerPref.SetInt(save.dataType, save.nValue);
                        break;
                    }
                case 2:
                    {
                        MyPlayerPref.SetFloat(save.dataType, save.fValue);
                        break;
                    }
                case 3:
                    {
                        MyPlayerPref.SetString(save.dataType, save.sValue);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// 外部存储入口，存储字节类型的数据
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <param name="value">存储值</param>
    /// <param name="delay">是否固定频率保证安全存储，false频繁请求后期，频率不能高于10帧单位</param>
    public static void SaveByteData(string dataType, byte value, bool encrypt = false, bool delay = false)
    {
        // AddGameData updates the cache, and the checksum when encrypt is true, before AddSaveList
        // decides when to write. A save cancels a deletion of the same key that Update has not
        // handled yet.
        m_deleteList.RemoveAll(dataType.Equals);
        GameDataSave save = AddGameData(dataType, value, encrypt);
        AddSaveList(save, delay);
    }

    /// <summary>
    /// 外部存储入口，存储整数类型的数据
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <param name="value">存储值</param>
    /// <param name="delay">是否固定频率保证安全存储，false频繁请求后期，频率不可以高于10帧单位</param>
    public static void SaveIntData(string dataType, int value, bool encrypt = false, bool delay = false)
    {
        m_deleteList.RemoveAll(dataType.Equals);
        GameDataSave save = AddGameData(dataType, value, encrypt);
        AddSaveList(save, delay);
    }

    /// <summary>
    /// 外部存储入口，存储浮点型数据
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <param name="value">存储值</param>
    /// <param name="delay">是否固定频率保证安全存储，false频繁请求后期，频率不能高于10帧单位</param>
    public static void SaveDoubleData(string dataType, double value, bool encrypt = false, bool delay = false)
    {
        m_deleteList.RemoveAll(dataType.Equals);
        // The double is narrowed to float before caching, so GetDoubleData later returns the
        // widened float, not the original. For example, 0.1 comes back as about 0.100000001.
        GameDataSave save = AddGameData(dataType, (float)value, encrypt);
        AddSaveList(save, delay);
    }

    /// <summary>
    /// 外部存储入口，存储字符型数据
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <param name="value">存储值</param>
    /// <param name="delay">是否固定频率保证安全存储，false频繁请求后期，频率不能高于10帧单位</param>
    public static void SaveData(string dataType, string value, bool delay = false)
    {
        m_deleteList.RemoveAll(dataType.Equals);
        // String entries never carry a checksum, whatever the caller intends.
        GameDataSave save = AddGameData(dataType, value);
        AddSaveList(save, delay);
    }

    private static GameDataSave AddGameData(string dataType, byte value, bool encrypt)
    {
        // When the cached byte already equals the value, null is returned before the type, the
        // encrypt flag or the checksum is touched, so the old checksum stays in force.
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (data.byValue == value)
            {
                return null;
            }
            // Resets the type code to byte even when this key was last stored as another type, so
            // Update and AddSaveList will write byValue from now on.
            data.byValueType = 0;
            data.byValue = value;
            data.encrypt = encrypt;
            if (encrypt)
            {
                // The checksum is taken from the byte widened to int and read back with the same
                // two keys in GetByteData.
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            }
            return data;
        }
        else
        {
            // A key met for the first time is always cached and returned, so it is always written
            // or queued, even when its value is 0.
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 0;
            data.byValue = value;
            data.encrypt = encrypt;
            if (encrypt)
            {
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            }
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    private static GameDataSave AddGameData(string dataType, int value, bool encrypt)
    {
        // Follows the same rules as the byte overload, but compares and stores nValue under type
        // code 1.
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (data.nValue == value)
            {
                return null;
            }
            data.byValueType = 1;
            data.nValue = value;
            data.encrypt = encrypt;
            if (encrypt)
            {
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            }
            return data;
        }
        else
        {
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 1;
            data.nValue = value;
            data.encrypt = encrypt;
            if (encrypt)
            {
                data.encryptVaue = Common.EncryptNumber(value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            }
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    private static GameDataSave AddGameData(string dataType, float value, bool encrypt)
    {
        if(m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            // float.Epsilon is the smallest positive float, so this is close to an exact equality
            // test; 1.0f and 1.0000001f count as different and get saved.
            if(Mathf.Abs(data.fValue - value) <= float.Epsilon)
            {
                return null;
            }
            data.byValueType = 2;
            data.fValue = value;
            data.encrypt = encrypt;
            if (encrypt)
            {
                // The checksum is built from the float widened to double, which matches what
                // GetDoubleData passes when it checks the value.
                data.encryptVaue = Common.EncryptNumber((double)value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            }
            return data;
        }
        else
        {
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 2;
            data.fValue = value;
            data.encrypt = encrypt;
            if (encrypt)
            {
                data.encryptVaue = Common.EncryptNumber((double)value, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            }
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    private static GameDataSave AddGameData(string dataType, string value)
    {
        if(m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            // string.Equals on strings compares ordinally, so text that differs only in case
            // counts as a change and gets saved.
            if(data.sValue.Equals(value))
            {
                return null;
            }
            // Only the type code and the text change; the encrypt flag and the checksum are left
            // untouched.
            data.byValueType = 3;
            data.sValue = value;
            return data;
        }
        else
        {
            GameDataSave data = new GameDataSave();
            data.dataType = dataType;
            data.byValueType = 3;
            data.sValue = value;
            m_gamedataDict.Add(dataType, data);
            return data;
        }
    }

    /// <summary>
    /// 获取存储的值
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <returns>存储值</returns>
    public static byte GetByteData(string dataType, bool encrypt = false)
    {
        // A cache hit never reads storage, so a value written to MyPlayerPref from outside this
        // class isn't seen until the entry is dropped.
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (encrypt)
            {
                // Checks the cached byte against the checksum stored with it, using the same two
                // keys as when it was saved.
                if (Common.IsNumberAccordFormula(data.byValue, data.encryptVaue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                {
                    return data.byValue;
                }
                else
                {
                    // A mismatch clears IsWhiteAccount and returns 0 instead of the cached value.
                    // The entry stays as it is, so later checked reads keep failing until a save
                    // with a different value recomputes the checksum.
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount = 0;
                    return 0;
                }
            }
            else
            {
                return data.byValue;
            }
        }
        else
        {
            // The int from storage is cast to byte, which keeps only the low 8 bits; for example,
            // 300 becomes 44.
            byte value = (byte)MyPlayerPref.GetInt(dataType);
            // The return value is ignored, so a read only fills the cache and never queues a
            // write. With encrypt true, the checksum is built from the value just loaded, so this
            // first read isn't checked against anything.
            AddGameData(dataType, value, encrypt);
            return value;
        }
    }

    /// <summary>
    /// 获取存储的整数类型的值
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <returns>存储值</returns>
    public static int GetIntData(string dataType, bool encrypt = false)
    {
        // Works like GetByteData on nValue: a checked mismatch clears IsWhiteAccount and returns
        // 0.
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (encrypt)
            {
                if (Common.IsNumberAccordFormula(data.nValue, data.encryptVaue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                {
                    return data.nValue;
                }
                else
                {
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount = 0;
                    return 0;
                }
            }
            else
            {
                return data.nValue;
            }
        }
        else
        {
            // A miss loads the key from MyPlayerPref and caches it, building a checksum when
            // encrypt is true, and returns it without a check.
            int value = MyPlayerPref.GetInt(dataType);
            AddGameData(dataType, value, encrypt);
            return value;
        }
    }

    /// <summary>
    /// 获取存储的浮点类型的值
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <returns>存储值</returns>
    public static double GetDoubleData(string dataType, bool encrypt = false)
    {
        // Works like GetIntData on fValue, widened to double on return.
        if (m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            if (encrypt)
            {
                if (Common.IsNumberAccordFormula(data.fValue, data.encryptVaue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                {
                    return data.fValue;
                }
                else
                {
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount = 0;
                    return 0;
                }
            }
            else
            {
                return data.fValue;
            }
        }
        else
        {
            // Reads storage as a float, so the value never carries more than float precision.
            float value = MyPlayerPref.GetFloat(dataType);
            AddGameData(dataType, value, encrypt);
            return value;
        }
    }

    /// <summary>
    /// 获取存储的字符类型的值
    /// </summary>
    /// <param name="dataType">存储地址</param>
    /// <returns>存储值</returns>
    public static string GetStringData(string dataType)
    {
        // Reads strings without any checksum; a miss loads from MyPlayerPref and caches the
        // result.
        if(m_gamedataDict.ContainsKey(dataType))
        {
            GameDataSave data = m_gamedataDict[dataType];
            return data.sValue;
        }
        else
        {
            string value = MyPlayerPref.GetString(dataType);
            AddGameData(dataType, value);
            return value;
        }
    }

    /// <summary>
    /// 删除数据
    /// </summary>
    /// <param name="dataType"></param>
    public static void DeleteKey(string dataType)
    {
        // Drops the queued save for this key so Update can't write it back after the deletion. A
        // single match is enough, because AddSaveList keeps keys unique in the queue.
        for (int i = 0, count = m_saveList.Count; i < count; i++)
        {
            if (m_saveList[i].dataType.Equals(dataType))
            {
                m_saveList.RemoveAt(i);
                break;
            }
        }

        // The cached entry stays until Update handles this deletion, so reads in between still
        // return the old value.
        m_deleteList.Add(dataType);
    }

    /// <summary>
    /// 清空游戏存储的数据
    /// </summary>
    public static void ClearAll()
    {
        // Discards pending writes and the whole cache, but leaves the deletion queue and stored
        // preferences alone; later Get calls reload values from MyPlayerPref.
        m_saveList.Clear();
        m_gamedataDict.Clear();
    }
}
