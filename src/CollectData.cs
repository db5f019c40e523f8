/// <summary>
/// Stores a collected item's ID and quality under keys built from gameDataStr plus a per-field
/// suffix, saving each new value through GameDataManager before keeping it in a field.
/// </summary>
public class CollectData:BaseData
{
    private int nCollectID = 0;
    private int nQuality=0;
    public CollectData(string str)
        : base(str)
    { 

    }
    public int CollectID
    {
        get
        {
            // The ID is read once and cached; a stored ID of zero keeps triggering the read.
            if (nCollectID == 0)
            {
                nCollectID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_ID, false);
            }
            return nCollectID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_ID, value, false, false);
            nCollectID = value;
        }
    }

    public int Quality
    {
        get
        {
            // Quality is reread on every get, so values saved elsewhere under this key show up at
            // once.
            nQuality = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_QUALITY, true);
            return nQuality;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_COLLECT_QUALITY, value, true, false);
            nQuality = value;
        }
    }

    public override void deleteKey()
    {

    }
}
