/*
 * Stores one item attribute as a key and a value, each under gameDataStr plus a GameDataString
 * suffix. Every get rereads storage and every set writes it before updating the cached field.
 */
using UnityEngine;

public class ItemAttr : BaseData {
	private int nKey;
	private double nValue;

	public ItemAttr(string str) : base(str) {}

    /// <summary>
    /// Removes both entries, but the cached fields keep their last values and gameDataStr is not
    /// cleared.
    /// </summary>
    public override void deleteKey() {
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE);
	}

	public int Key{
		get{
			nKey = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY);
			return nKey;
		}
		set{
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY, value, true, true);
			nKey = value;
		}
	}
	
	public double Value{
		get{
			nValue = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE);
			return nValue;
		}
		set{
			GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE, value, true, true);
			nValue = value;
		}
	}

}
