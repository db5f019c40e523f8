/// <summary>
/// Exposes one battle record's challenge ID, wave, lock and first values as properties backed by
/// GameDataManager, each key formed by appending a field suffix to gameDataStr. Setters save first
/// and then update the backing field; every getter except ChallengeID rereads storage on each
/// access.
/// </summary>
public class BattleData : BaseData
{
    /// <summary>
    /// 挑战关卡ID
    /// </summary>
    private int nChallengeID = 0;
    private int nWave = 0;
    private byte byLock=0;
    private byte byFirst=0;
    public BattleData(string str)
        : base(str)
    { 
    }
    public override void deleteKey()
    {

    }
    public int ChallengeID
    {
        get
        {
            // Zero means not yet loaded, so a stored ID of 0 is reread from storage on every get.
            if (nChallengeID == 0)
            {
                nChallengeID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_ID, false);
            }
            return nChallengeID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_ID, value, false, false);
            nChallengeID = value;
        }
    }

    public int Wave
    {
        get
        {
            nWave = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_WAVE, true);
            // Stored waves above 50 read back as 0; a saved 51 returns 0, while the stored value
            // itself is left unchanged.
            if (nWave > 50)
            {
                nWave = 0;
            }
            return nWave;
        }
        set
        {
            // The true flag here matches the one passed when reading, so save and load use the
            // same setting for this key.
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_WAVE, value, true, false);
            nWave = value;
        }
    }

    public byte Lock
    {
        get
        {
            byLock = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_LOCK, true);
            return byLock;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_LOCK, value, true, false);
            byLock = value;
        }
    }

    public byte First
    {
        get
        {
            byFirst = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_FIRST, true);
            return byFirst;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA_FIRST, value, true, false);
            byFirst = value;
        }
    }
}
