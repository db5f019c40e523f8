/*
 * Stores one skill slot's upgrade id, level and position under gameDataStr plus GameDataString
 * suffixes. The new-skill flag lives only in memory.
 */
using UnityEngine;

public class SkillData : BaseData {

    int nSkillUpID;
	int nLevel;
	int pos;
	byte isNewSkill;

	public SkillData(string str) : base(str) {}

    /// <summary>
    /// Removes id, level and position, and clears the cached position so Pos rereads storage.
    /// </summary>
    public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS);
		pos = 0;
	}

	public int SkillUpID {
		get{
			nSkillUpID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID, false);
			return nSkillUpID;
		}
		set{
			GameDataManager.SaveIntData (gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_ID, value, false, false);
			nSkillUpID = value;
		}
	}

	public int Level {
		get{
			nLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL);
			return nLevel;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_LEVEL, value);
			nLevel = value;
		}
	}

	public int Pos {
		get{
			// Storage is read only while the cached position is 0, so slot 0 is reread on every
			// get while other slots are served from memory.
			if (pos == 0) {
				pos = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS, false);
			}
			return pos;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SKILLDATA_POS, value, false, false);
			pos = value;
		}
	}

	/// <summary>
	/// The flag starts false for each new object and is never saved or deleted, so it is lost
	/// whenever the record is rebuilt.
	/// </summary>
	public bool IsNewSkill {
		get {
			return isNewSkill == 0 ? false : true;
		}
		set {
			isNewSkill = (byte)(value ? 1 : 0);
		}
	}

}
