/*
 * Stores one attribute of a character as a byte key and an int value. Each is saved through
 * GameDataManager under gameDataStr plus its own suffix. Each getter reloads from storage and
 * refreshes its field.
 */
using System.Xml.Serialization;
using UnityEngine;

/// @brief 角色的特定属性
public class AttrData : BaseData
{
    public AttrData(string str)
        : base(str)
    {

    }

    private byte byKey;
    public byte Key
    {
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_KEY, value, true, false);
            byKey = value;
        }
        get
        {
            byKey = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_KEY, true);
            return byKey;
        }
    }

    private int nValue;
    public int Value
    {
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_VALUE, value, true, false);
            nValue = value;
        }
        get
        {
            nValue = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_VALUE, true);
            return nValue;
        }
    }

    /// <summary>
    /// Empty override, so neither of the two keys is removed here.
    /// </summary>
    public override void deleteKey()
    {
    }
}
