/*
 * Maps one tarot card's six values onto separate entries in the local save store, each keyed by
 * the record prefix gameDataStr plus a per-field suffix constant. Every setter writes to the store
 * first and then copies the value into a private field. TarotID and TarotType read the store only
 * while their field is still 0. The other four properties re-read the store on every get.
 * deleteKey removes all six entries but leaves the fields as they were.
 */
using UnityEngine;

public class TarotData : BaseData
{
    private int nTarotID;

    private int nType;

    private int nKey;

    private int nValue;

    private byte byOpen;

    private int nMultiple;

    public TarotData(string str)
        : base(str)
    {
    }

    public override void deleteKey()
    {
        // With a null or empty prefix each key would be just the bare suffix, which every record
        // with that prefix would share, so nothing is deleted in that case.
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }
        // Only the stored entries are removed; nTarotID and nType keep their cached values, so
        // TarotID and TarotType can still return the old numbers on this object.
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI);
    }

    public int TarotID
    {
        get
        {
            // Here 0 also means "not loaded". A stored 0 is fetched again on every get, and once a
            // nonzero value is cached, later changes to the store made elsewhere are not seen.
            if (nTarotID == 0)
            {
                nTarotID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID);
            }
            return nTarotID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_ID, value);
            nTarotID = value;
        }
    }

    public int TarotType
    {
        get
        {
            // This uses the same zero-means-unloaded cache as TarotID.
            if (nType == 0)
            {
                nType = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE);
            }
            return nType;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_TYPE, value);
            nType = value;
        }
    }

    public int TarotKey
    {
        get
        {
            // There is no cache here: the store is read on every get, so the field only holds the
            // last value read or written.
            nKey = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY);
            return nKey;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_KEY, value);
            nKey = value;
        }
    }

    public int TarotValue
    {
        get
        {
            // Both the read and the write pass the extra true argument, while the other fields use
            // the two-argument forms, so the two calls here must stay matched.
            nValue = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE, true);
            return nValue;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_VALUE, value, true);
            nValue = value;
        }
    }

    public byte IsOpen
    {
        get
        {
            byOpen = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN);
            return byOpen;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_OPEN, value);
            byOpen = value;
        }
    }

    public int Multiple
    {
        get
        {
            nMultiple = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI);
            return nMultiple;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TAROT_MULTI, value);
            nMultiple = value;
        }
    }
}
