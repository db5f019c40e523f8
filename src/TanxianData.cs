/*
 * Stores an exploration id and its count under gameDataStr plus two GameDataString suffixes. Both
 * getters reread storage each time, and both setters write before caching.
 */
using UnityEngine;

public class TanxianData : BaseData {

	private int m_nID;
	private int m_nTimes;

	public TanxianData(string str) : base(str) {
		
	}

	/// <summary>
	/// An empty prefix skips deletion. Otherwise the object stays usable, and a later set recreates
	/// the entries.
	/// </summary>
	public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES);
	}

	public int TanxianID {
		get{
			m_nID = GameDataManager.GetIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID);
			return m_nID;
		}
		set{
			GameDataManager.SaveIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_ID, value);
			m_nID = value;
		}
	}

	public int Times {
		get{
			m_nTimes = GameDataManager.GetIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES);
			return m_nTimes;
		}
		set{
			GameDataManager.SaveIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_TIMES, value);
			m_nTimes = value;
		}
	}
}
