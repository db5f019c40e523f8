/*
 * Stores one unlocked hero's level, player id, new-player byte and a linked save-key string as
 * separate entries in the local save store, each keyed by gameDataStr plus a per-field suffix.
 * Nothing is cached: every getter reads the store again and every setter writes through. The
 * private fields only mirror the last value read or written.
 */
using UnityEngine;

public class UnLockheroData : BaseData
{
    private int nHeroLevel;

    private int nPlayerID;

    private string heroGameDataString;

    private byte byNewPlayer;

    public UnLockheroData(string str)
        : base(str)
    {
    }

    public override void deleteKey()
    {
    }

    public int HeroLevel
    {
        get
        {
            nHeroLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL);
            return nHeroLevel;
        }
        set
        {
            // The field is set before the save here, the reverse of HeroGameDataString's setter.
            // The order does not change what the getter returns, because the getter always
            // re-reads the store.
            nHeroLevel = value;
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL, value);
        }
    }

    public int PlayerID
    {
        get
        {
            nPlayerID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID);
            return nPlayerID;
        }
        set
        {
            nPlayerID = value;
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID, value);
        }
    }

    public byte IsNewPlayer
    {
        get
        {
            byNewPlayer = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER);
            return byNewPlayer;
        }
        set
        {
            byNewPlayer = value;
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER, value);
        }
    }

    public string HeroGameDataString
    {
        get
        {
            // The value is read through GetStringData but written through SaveData. Both calls
            // build the same key, so they must stay paired.
            heroGameDataString = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING);
            return heroGameDataString;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING, value);
            heroGameDataString = value;
        }
    }
}
