/*
 * Keeps one mission's id, progress, award flag and quality under gameDataStr plus GameDataString
 * suffixes. MissionID and Quality read storage only while their cached value is 0, so nonzero
 * values are served from memory. Process and IsGetAward reread storage on every get.
 */
using UnityEngine;

public class MissionData : BaseData {
	int nMissionID;
	int nProcess;
	byte isGetAward;
	byte byQuality;

	public MissionData(string str) : base(str) {}

    /// <summary>
    /// Removes the four entries but keeps the cached id and quality, so those getters go on
    /// returning their old nonzero values after deletion.
    /// </summary>
    public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY);
	}

	public int MissionID{
		get{
			if(nMissionID==0){
				nMissionID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID, false);
			}

			return nMissionID;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_ID, value, false, false);
			nMissionID = value;
		}
	}

	public int Process{
		get{
			nProcess = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS);
			return nProcess;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_PROCESS, value, true, true);
			nProcess = value;
		}
	}

	/// <summary>
	/// The flag is stored as a byte: any nonzero stored value reads as true, and a set writes 1 or
	/// 0.
	/// </summary>
	public bool IsGetAward {
		get{
			isGetAward = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD);
			return isGetAward == 0 ? false : true;
		}
		set{
			isGetAward = (byte)(value ? 1 : 0);
			GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_GETAWARD, isGetAward);
		}
	}

	/// <summary>
	/// A stored quality of 0 is reread on every call; any nonzero value is read once and then
	/// served from the cache.
	/// </summary>
	public byte Quality{
		get{
			if (byQuality == 0) {
				byQuality = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY);
			}
			return byQuality;
		}
		set{
			byQuality = value;
			GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_QUALITY, value);
		}
	}
}
