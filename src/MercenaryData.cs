/*
 * Stores one hired companion's level, experience, stats, stat rates, position and inactive skill
 * ids, each under gameDataStr plus a GameDataString suffix. Numeric getters reread storage on
 * every call, except MercenaryID, which caches any nonzero value. None of these accessors checks
 * for an empty prefix. The skill ids are held in memory and saved as a '$'-joined string, but only
 * UnActiveSkill loads them. Calling AddUnActiveSkill before that load therefore overwrites the
 * stored ids with just the new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryData : BaseData {
	private int m_mercenaryID;
    private int m_level;
    private int m_exp;
    private int m_maxhp;
    private int m_attack;
    private int m_defence;
    private double m_hpRate;
    private double m_attackRate;
    private double m_defenceRate;
    private byte m_byPos;
    /// <summary>
    /// This is a shared buffer: UnActiveSkill returns this same list, so a caller holding the
    /// result sees later clears and adds.
    /// </summary>
    private List<int> m_unActiveSkill = new List<int>();

	public MercenaryData(string str) : base(str) {}

    /// <summary>
    /// Every stored field is removed, including the skill string. The cached fields, the in-memory
    /// list and gameDataStr are all kept, so a later set writes the entries again.
    /// </summary>
    public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID);

		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS);
	}

	public int MercenaryID{
		get{
			// Only a cached 0 triggers a read, so a nonzero id, once set or loaded, is returned
			// without touching storage.
			if (m_mercenaryID == 0) {
				m_mercenaryID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID, false);
			}
			return m_mercenaryID;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ID, value, false, false);
			m_mercenaryID = value;
		}
	}

    public int Level
    {
        get
        {
            m_level = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL);
            return m_level;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_LEVEL, value);
            m_level = value;
        }
    }

    public int Exp
    {
        get
        {
            m_exp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP);
            return m_exp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_EXP, value, true, true);
            m_exp = value;
        }
    }

    /// <summary>
    /// This clears memory only; storage keeps the old ids until SaveUnActiveSkill runs.
    /// </summary>
    public void ClearUnActiveSkill()
    {
		m_unActiveSkill.Clear();
    }

	/// <summary>
	/// With bSave true, each call rewrites the whole stored string from the in-memory list.
	/// </summary>
	public void AddUnActiveSkill(int skillupID, bool bSave = true)
	{
		m_unActiveSkill.Add(skillupID);
		if (bSave) {
			SaveUnActiveSkill();
		}
	}

	/// <summary>
	/// Replaces the in-memory list with the stored ids and drops any unsaved additions. Empty
	/// pieces are skipped, so "12$30$" yields [12, 30] and an empty string yields an empty list.
	/// Each piece is converted with MyConvert_Convert.ToInt32.
	/// </summary>
	public List<int> UnActiveSkill()
	{
		m_unActiveSkill.Clear();
		string str = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL);
		string[] strArr = str.Split('$');
		foreach (string tmpstr in strArr) {
			if (string.IsNullOrEmpty(tmpstr)) {
				continue;
			}
			m_unActiveSkill.Add(MyConvert_Convert.ToInt32(tmpstr));
		}
		return m_unActiveSkill;
	}

	public void SaveUnActiveSkill()
	{
		// Each id is followed by '$', so [12, 30] gives "12$30$" and an empty list stores an empty
		// string; this is the same format UnActiveSkill parses.
		string result = string.Empty;
		foreach (int a in m_unActiveSkill) {
			result += a;
			result += "$";
		}
		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL, result, false);
	}

    public int MaxHp
    {
        get
        {
            m_maxhp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP);
            return m_maxhp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP, value);
            m_maxhp = value;
        }
    }

    public int Attack
    {
        get
        {
            m_attack = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK);
            return m_attack;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK, value);
            m_attack = value;
        }
    }

    public int Defence
    {
        get
        {
            m_defence = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE);
            return m_defence;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE, value);
            m_defence = value;
        }
    }

    public double HpRate
    {
        get
        {
            m_hpRate = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE, false);
            return m_hpRate;
        }
        set
        {
            GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_HP_RATE, value, false);
            m_hpRate = value;
        }
    }

    public double AttackRate
    {
        get
        {
            m_attackRate = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE, false);
            return m_attackRate;
        }
        set
        {
            GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE, value, false);
            m_attackRate = value;
        }
    }

    public double DefenceRate
    {
        get
        {
            m_defenceRate = GameDataManager.GetDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE);
            return m_defenceRate;
        }
        set
        {
            GameDataManager.SaveDoubleData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE, value);
            m_defenceRate = value;
        }
    }

    public byte Pos
    {
        get
        {
            m_byPos = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS);
            return m_byPos;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_POS, value);
            m_byPos = value;
        }
    }


}
