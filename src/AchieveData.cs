/*
 * Wraps one achievement's saved values: its ID, its progress count and whether its award was
 * taken. Each value is kept under a key made of gameDataStr, given to the base constructor, plus a
 * suffix of its own. Every setter writes through GameDataManager and also keeps a copy in a field.
 */
using System.Xml.Serialization;
using UnityEngine;

/// @brief 成就
public class AchieveData : BaseData
{
    public AchieveData(string str)
        : base(str)
    {

    }
    /// <summary>
    /// Empty override, so none of this achievement's keys are removed here.
    /// </summary>
    public override void deleteKey()
    {
    }
    private int nAchieveID;
    public int AchieveID
    {
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_ID, value, false, false);
            nAchieveID = value;
        }
        get
        {
            // A value of 0 means not read yet, so a stored ID of 0 is looked up again on every
            // get.
            if (nAchieveID == 0)
            {
                nAchieveID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_ID, false);
            }
            return nAchieveID;
        }
    }
    private int nProcess;
    public int Process
    {
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_PROCESS, value, true, true);
            nProcess = value;
        }
        get
        {
            // Unlike AchieveID, progress is read back from storage on every get, and the field
            // only holds the last value read.
            nProcess = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_PROCESS, true);
            return nProcess;
        }
    }
    private byte isGetAward;
    public bool IsGetAward
    {
        set
        {
            // Stored as 1 or 0, and any nonzero byte read back counts as true.
            isGetAward = (byte)(value ? 1 : 0);
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD, isGetAward, true, false);
        }
        get
        {
            isGetAward = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD, true);
            return isGetAward == 0 ? false : true;
        }
    }
}
