/*
 * Keeps one character's saved progress behind properties and list methods that write through to
 * GameDataManager. Each storage key is this object's gameDataStr followed by a constant from
 * GameDataString. Single values are written on every set and read back from storage on every get,
 * so the private fields only hold the last value seen and storage stays the source of truth. Each
 * collection is kept in memory and saved as an index string: every entry's gameDataStr followed by
 * "$", rewritten in full after a change, while each entry keeps its own data under its own key.
 * The stage-unlock map uses its own "id~flag$" format and is parsed when read.
 */
using System.Collections.Generic;

//////////////////////////////////////////////
// 角色相关数据Clss
/////////////////////////////////////////////
public class AvatarData : BaseData
{
	// 角色等级
	private int nLevel;

	// 当前经验值
	private int nExp;

	//角色ID
	private int nPlayerID;

	//力上书数量
	private int nStrengthBookNum;

	//敏上书数量
	private int nAgilityBookNum;

	//智上书数量
	private int nIntelligenceBookNum;

	// 秘术商店刷新次数
	private int m_secretRefreshNum;

	//剩余杂货商店刷时间
	private int nLeftShopRefreshTime;

	//剩余技能刷新时间
	private int nLastSkillRefreshTime;

	//剩余秘术刷新时间
	private int nLeftSecretShopTime;

	//剩余佣兵刷新时间
	private int nLeftMercenaryRefreshTime;

	// 剩余的技能点
	private int nLeftSkillPoint;

	// 佣兵出战位置
	private byte byMercenaryFightPos;

	// 刚刷新的佣兵数量
	private int nRefreshMercenaryNum;

	// 额外关卡数据
	private int nExtraLevel;

	// 额外商店技能等级
	private int nExtraSkillLevel;

	// 遗物红柱等级
	private int nReliceRedLevel;

	// 遗物红柱经验
	private int nReliceRedExp;

	// 遗物绿柱等级
	private int nReliceGreenLevel;

	// 遗物绿柱经验
	private int nReliceGreenExp;

	// 遗物黄柱等级
	private int nReliceYellowLevel;

	// 遗物黄柱经验
	private int nReliceYellowExp;

	// 剧情数据
	private int nMainStoryID;

	// 武器品质
	private byte byWeaponQuality;

	// 武器经验
	private int nWeaponExp;

	// 武器透力|否成功过
	private byte byWeaponChallengeSuccess;

	//英雄出生就有的数据
	public AvatarData(string str) : base(str) { }

	/***********************************************/
	// 数据清除
	public override void deleteKey()
	{

	}

	// 等级
	public int Level
	{
		// Every write goes straight to storage under gameDataStr plus the level constant; the
		// field only mirrors what was written.
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_LEVEL, value, true, false);
			nLevel = value;
		}
		get
		{
			// Storage is read again on each access, so a value written by another AvatarData with
			// the same gameDataStr, or directly through GameDataManager, is returned here, and the
			// field is overwritten to match.
			nLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_LEVEL, true);
			return nLevel;
		}
	}

	// 经验值
	public int Exp
	{
		set
		{
			// Unlike Level, this passes true as the last argument to SaveIntData. The shop, skill
			// and mercenary refresh times, WeaponExp and IsBuyMercenary do the same, so keep each
			// setter's flags as they are when editing.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXP, value, true, true);
			nExp = value;
		}
		get
		{
			nExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXP, true);
			return nExp;
		}
	}

	//角色ID
	public int PlayerID
	{
		set
		{
			// Same write-then-cache pattern as Level; only the key constant differs.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_PLAYERID, value, true, false);
			nPlayerID = value;
		}
		get
		{
			nPlayerID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_PLAYERID, true);
			return nPlayerID;
		}
	}

	//力上书数量
	public int StrengthBookNum
	{
		set
		{
			// The three book counters are independent keys. Setting one never changes another.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM, value, true, false);
			nStrengthBookNum = value;
		}
		get
		{
			nStrengthBookNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM, true);
			return nStrengthBookNum;
		}
	}

	//敏上书数量
	public int AgilityBookNum
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_AGILITY_NUM, value, true, false);
			nAgilityBookNum = value;
		}
		get
		{
			nAgilityBookNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_AGILITY_NUM, true);
			return nAgilityBookNum;
		}
	}

	//智上书数量
	public int IntelligenceBookNum
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM, value, true, false);
			nIntelligenceBookNum = value;
		}
		get
		{
			nIntelligenceBookNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM, true);
			return nIntelligenceBookNum;
		}
	}

    /****************************Equip Data Start************************/
	private List<ItemData> equipData = new List<ItemData>();

    //添加装备
    public void AddEquip(ItemData data, bool save = true)
    {
        // Appends without a duplicate check, so the same item can be listed twice. With save
        // false, the stored index is only rewritten by a later AddEquip with save true or by a
        // RemoveEquip that finds a match.
        equipData.Add(data);
        if (save) SaveEquip();
    }

    //移除装备
    public void RemoveEquip(ItemData data)
    {
        // Matches by gameDataStr, not by reference, and removes only the first match. The count
        // cached in iMax is valid only because the loop breaks right after RemoveAt.
        for (int i = 0, iMax = equipData.Count; i < iMax; ++i)
        {
            if (equipData[i].gameDataStr == data.gameDataStr)
            {
                // The item's own stored data is not deleted here, unlike RemoveItem; only its
                // place in the equipment index goes. If nothing matches, nothing is saved.
                equipData.RemoveAt(i);
                SaveEquip();
                break;
            }
        }
    }

	//是否已在装备状态
    public bool IsEquip(ItemData data)
    {
        // Compares keys, so a different ItemData object with the same gameDataStr counts as
        // equipped.
        for (int i = 0, iMax = equipData.Count; i < iMax; ++i)
        {
            if (equipData[i].gameDataStr == data.gameDataStr)
            {
                return true;
            }
        }

        return false;
    }

    //保存装备
    private void SaveEquip()
    {
        // Items with keys "E1" and "E2" give "E1$E2$". An empty list writes an empty index.
        string strTemp = string.Empty;
        foreach (ItemData data in equipData)
        {
            strTemp += data.gameDataStr;
            strTemp += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EQUIP, strTemp, false);
    }

    /// <summary>
    /// Returns the live list. Changes made through it are not stored until an equipment add or
    /// remove rewrites the index.
    /// </summary>
    public List<ItemData> EquipData
    {
        get { return equipData; }
    }
    /****************************Equip Data End**************************/

    /****************************Item Data Start************************/
	private List<ItemData> itemData = new List<ItemData>();

    //保存道具
    public void SaveItem()
    {
        string strTemp = string.Empty;
        foreach (ItemData data in itemData)
        {
            // Entries whose ItemID is 0 stay in the in-memory list but are left out of the saved
            // index.
            if (data.ItemID == 0)
                continue;
            strTemp += data.gameDataStr;
            strTemp += "$";
        }

        // This method is public, so callers that added items with save false can write the index
        // once at the end.
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_ITEM, strTemp, false);
    }

    //道具追加
    public void AddItem(ItemData data, bool save = true)
    {
        // No duplicate check. The index is written only when save is true.
        itemData.Add(data);
        if (save) SaveItem();
    }

    //道具删除
    public void RemoveItem(ItemData data, bool bSave = true, bool deleteKey = true)
    {
        // Count is read on each pass rather than cached. The loop still stops after the first
        // match.
        for (int i = 0; i < itemData.Count; ++i)
        {
            if (itemData[i].gameDataStr.Equals(data.gameDataStr))
            {
                itemData.RemoveAt(i);
				// With deleteKey false, the item's own stored data is kept and only its inventory
				// entry is dropped. The call is made on the passed object, which matched by
				// gameDataStr, not on the list element.
				if (deleteKey)
				{
					data.deleteKey();
				}
                // With bSave false, the stored index still lists the removed item until SaveItem
                // runs.
                if (bSave) SaveItem();
                break;
            }
        }
    }

	public List<ItemData> ItemData
	{
	    get { return itemData; }
	}
	/****************************Item Data End***************************/

	/****************************Skill Data Start************************/
	private List<SkillData> skillData = new List<SkillData>();

    //保存技能
    private void SaveSkill()
    {
        // Same "key$" index format as the other lists, stored under the skill constant.
        string strTemp = string.Empty;
        foreach (SkillData data in skillData)
        {
            strTemp += data.gameDataStr;
            strTemp += "$";
        }

        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL, strTemp, false);
    }

    //技能追加
    public void AddSkill(SkillData data, bool save = true)
    {
        // A null skill is ignored, and nothing is saved.
        if (data == null)
        {
            return;
        }

        // Duplicates are detected by SkillUpID, not gameDataStr. A second skill sharing a
        // SkillUpID is dropped silently and the index is not rewritten.
        bool bExitSameSkill = false;
        foreach (SkillData skill in skillData)
        {
            if (skill.SkillUpID == data.SkillUpID)
            {
                bExitSameSkill = true;
                break;
            }
        }

        if (!bExitSameSkill)
        {
            skillData.Add(data);
            if (save) SaveSkill();
        }
    }

    //技能删除
    public void RemoveSkill(SkillData data)
    {
        for (int i = 0; i < skillData.Count; ++i)
        {
            if (skillData[i].gameDataStr == data.gameDataStr)
            {
                skillData.RemoveAt(i);
				// The skill's own stored data is deleted before the index is rewritten without it.
				data.deleteKey();
                SaveSkill();
                break;
            }
        }
    }

	public List<SkillData> SkillData
	{
	    get { return skillData; }
	}
	/****************************Skill Data End***************************/

	/****************************Shop Data Start***************************/
	private List<ItemData> shopData = new List<ItemData>();

	//保存商品
	private void SaveShopItem()
	{
		// Index of the general shop's goods, rebuilt in full on every save.
		string strTemp = string.Empty;
		foreach (ItemData data in shopData)
		{
			strTemp += data.gameDataStr;
			strTemp += "$";
		}

		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP, strTemp, false);
	}

	//商品追加
	public void AddShopItem(ItemData data, bool save = true)
	{
		// No duplicate check. With save false, the index is left as it was.
		shopData.Add(data);
		if (save) SaveShopItem();
	}

	//商品删除
	public void RemoveShopItem(ItemData data)
	{
		for (int i = 0; i < shopData.Count; ++i)
		{
			if (shopData[i].gameDataStr == data.gameDataStr)
			{
				// Only the index entry goes; the goods' own stored data is kept.
				shopData.RemoveAt(i);
				SaveShopItem();
				break;
			}
		}
	}

	//商品全部删除
	public void ClearShopItem()
	{
		// Each entry's stored data is deleted first, then the list is emptied and saved, which
		// writes an empty index.
		for (int i = 0; i < shopData.Count; ++i )
		{
			shopData[i].deleteKey();
		}
		shopData.Clear();
		SaveShopItem();
	}

	/// <summary>
	/// Live list. Edits through it need a later add, remove or clear to be stored.
	/// </summary>
	public List<ItemData> ShopData
	{
	    get { return shopData; }
	}
	/****************************Shop Data End***************************/

	/****************************Skill Shop Data Start***************************/
	private List<SkillData> skillShopData = new List<SkillData>();

	//保存技能商品
	private void SaveShopSkill()
	{
		// Index of the skill shop, stored under its own constant.
		string strTemp = string.Empty;
		foreach (SkillData data in skillShopData)
		{
			strTemp += data.gameDataStr;
			strTemp += "$";
		}

		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP, strTemp, false);
	}

	//技能商品追加
	public void AddShopSkill(SkillData data, bool save = true)
	{
		// No duplicate check here, unlike AddSkill.
		skillShopData.Add(data);
		if (save) SaveShopSkill();
	}

	//技能商品删除
	public void RemoveShopSkill(SkillData data)
	{
		for (int i = 0; i < skillShopData.Count; ++i)
		{
			if (skillShopData[i].gameDataStr == data.gameDataStr)
			{
				skillShopData.RemoveAt(i);
				// Unlike RemoveShopItem, this also deletes the skill's own stored data.
				data.deleteKey();
				SaveShopSkill();
				break;
			}
		}
	}

	//技能商品全部删除
	public void ClearShopSkill()
	{
		// Deletes every skill's data, empties the list and stores an empty index, in that order.
		for (int i = 0; i < skillShopData.Count; ++i)
		{
			skillShopData[i].deleteKey();
		}
		skillShopData.Clear();
		SaveShopSkill();
	}

	public List<SkillData> SkillShopData
	{
	    get { return skillShopData; }
	}
	/****************************Skill Shop Data End***************************/

	/****************************Secret Shop Data Start***************************/
	private List<SecretShopData> secretShopData = new List<SecretShopData>();

    //保存商品
    private void SaveSecretShopItem()
    {
        // Index of the secret shop, written the same way as the other shop indexes.
        string strTemp = string.Empty;
        foreach (SecretShopData data in secretShopData)
        {
            strTemp += data.gameDataStr;
            strTemp += "$";
        }

        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP, strTemp, false);
    }

    //商品追加
    public void AddSecretShopItem(SecretShopData data, bool save = true)
    {
        // No duplicate check. With save false, the index waits for a later change.
        secretShopData.Add(data);
        if (save) SaveSecretShopItem();
    }

    //商品删除
    public void RemoveSecretShopItem(SecretShopData data)
    {
        // The cached iMax is valid because the loop breaks right after RemoveAt.
        for (int i = 0, iMax = secretShopData.Count; i < iMax; ++i)
        {
            if (secretShopData[i].gameDataStr == data.gameDataStr)
            {
                // No deleteKey here, unlike RemoveShopSkill. Only the index entry is removed.
                secretShopData.RemoveAt(i);
                SaveSecretShopItem();
                break;
            }
        }
    }

	//商品全部删除
	public void ClearSecretShopItem()
	{
		// Stored data of every entry is deleted before the list is emptied and an empty index is
		// written.
		for (int i = 0; i < secretShopData.Count; ++i )
		{
			secretShopData[i].deleteKey();
		}
		secretShopData.Clear();
		SaveSecretShopItem();
	}

	public List<SecretShopData> SecretShopData
	{
	    get { return secretShopData; }
	}

	// 秘术商店刷新次数
	public int SecretRefreshNum
	{
		set
		{
			// Plain counter read and written through storage; nothing here resets it.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM, value, true, false);
			m_secretRefreshNum = value;
		}
		get
		{
			m_secretRefreshNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM, true);
			return m_secretRefreshNum;
		}
	}

	/****************************Secret Shop Data End***************************/

	/****************************Fuwen Shop Data Start***************************/

	private List<ItemData> fuwenShopData = new List<ItemData>();

    //保存商品
    private void SaveFuwenShopItem()
    {
        // Index of the rune shop's goods, stored under its own constant.
        string strTemp = string.Empty;
        foreach (ItemData data in fuwenShopData)
        {
            strTemp += data.gameDataStr;
            strTemp += "$";
        }

        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP, strTemp, false);
    }

    //商品追加
    public void AddFuwenShopItem(ItemData data, bool save = true)
    {
        // Appends and, when save is true, rewrites the whole rune-shop index.
        fuwenShopData.Add(data);
        if (save) SaveFuwenShopItem();
    }

    //商品删除
    public void RemoveFuwenShopItem(ItemData data)
    {
        for (int i = 0; i < fuwenShopData.Count; ++i)
        {
            if (fuwenShopData[i].gameDataStr == data.gameDataStr)
            {
                // The goods' own stored data is kept; only the index entry goes.
                fuwenShopData.RemoveAt(i);
                SaveFuwenShopItem();
                break;
            }
        }
    }

	//商品全部删除
	public void ClearFuwenShopItem()
	{
		// Deletes each entry's data, then empties the list and stores an empty index.
		for (int i = 0; i < fuwenShopData.Count; ++i )
		{
			fuwenShopData[i].deleteKey();
		}
		fuwenShopData.Clear();
		SaveFuwenShopItem();
	}

	public List<ItemData> FuwenShopData
	{
	    get { return fuwenShopData; }
	}
	/****************************Fuwen Shop Data End***************************/

	/*********************Tanxian Material Data Start********************/
	private List<TanxianData> tanxianData = new List<TanxianData>();

	//保存商品
	private void SaveTanxianData()
	{
		// Index of exploration records, built by index over the list.
		string strTemp = string.Empty;
		for (int i = 0, iMax = tanxianData.Count; i < iMax; ++i )
		{
			strTemp += tanxianData[i].gameDataStr;
			strTemp += "$";
		}

		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_DATA, strTemp, false);
	}

	//商品追加
	public void AddTanxianItem(TanxianData data, bool save = true)
	{
		// No check for an existing TanxianID, so two records with one id can coexist, and
		// GetTanxianData returns the first.
		tanxianData.Add(data);
		if (save) SaveTanxianData();
	}
	
	/// <summary>
	/// Linear search by TanxianID. Returns the first match, or null when none exists, so callers
	/// must check the result.
	/// </summary>
	public TanxianData GetTanxianData(int id)
	{
		for (int i = 0, iMax = tanxianData.Count; i < iMax; ++i )
		{
			if(tanxianData[i].TanxianID == id)
			{
				return tanxianData[i];
			}
		}
		
		return null;
	}

	//商品删除
	public void RemoveTanxianItem(TanxianData data)
	{
		// A null argument returns early without touching storage.
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < tanxianData.Count; ++i)
		{
			if (tanxianData[i].gameDataStr == data.gameDataStr)
			{
				tanxianData.RemoveAt(i);
				// The record's own stored data is deleted before the index is rewritten.
				data.deleteKey();
				SaveTanxianData();
				break;
			}
		}
	}

	//商品全部删除
	public void ClearTanxianItem()
	{
		// The cached bound is valid here because this loop does not change the list.
		for (int i = 0, iMax = tanxianData.Count; i < iMax; ++i) 
		{
			tanxianData[i].deleteKey();
		}
		tanxianData.Clear();
		SaveTanxianData();
	}

	/// <summary>
	/// Live list. Direct edits are not stored until an add, remove or clear saves the index.
	/// </summary>
	public List<TanxianData> TanxianData
	{
	    get { return tanxianData; }
	}
	/*********************Tanxian Material Data End********************/

	/**********************Left Skill Point Data Start******************/
	public int LeftSkillPoint
	{
		set
		{
			// Remaining skill points, stored as a plain integer with no range check.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL_POINT, value, true, false);
			nLeftSkillPoint = value;
		}
		get
		{
			nLeftSkillPoint = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL_POINT, true);
			return nLeftSkillPoint;
		}
	}
	/**********************Left Skill Point Data End******************/

	//剩余杂货商店刷时间
	public int LeftShopRefreshTime
	{
		set
		{
			// Passes true as the last argument, like LeftSkillRefreshTime and
			// LeftMercenaryRefreshTime.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP_TIME, value, true, true);
			nLeftShopRefreshTime = value;
		}
		get
		{
			nLeftShopRefreshTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP_TIME, true);
			return nLeftShopRefreshTime;
		}
	}

	//剩余技能刷新时间
	public int LeftSkillRefreshTime
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME, value, true, true);
			// The backing field is nLastSkillRefreshTime; it only mirrors the stored value.
			nLastSkillRefreshTime = value;
		}
		get
		{
			nLastSkillRefreshTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME, true);
			return nLastSkillRefreshTime;
		}
	}

    //剩余秘术刷新时间
	public int LeftSecretShopTime
	{
		set
		{
            // This refresh time passes false as the last argument, unlike the general, skill and
            // mercenary shop times.
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME, value, true, false);
			nLeftSecretShopTime = value;
		}
		get
		{
            nLeftSecretShopTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME, true);
			return nLeftSecretShopTime;
		}
	}

	//剩余佣兵刷新时间
	public int LeftMercenaryRefreshTime
	{
		set
		{
			// Same flags as the general shop refresh time.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME, value, true, true);
			nLeftMercenaryRefreshTime = value;
		}
		get
		{
			nLeftMercenaryRefreshTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME, true);
			return nLeftMercenaryRefreshTime;
		}
	}

	// 额外关卡数据
	public int ExtraLevel
	{
		set
		{
			// The setter stores any value, including values above the cap applied by the getter.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL, value, true, false);
			nExtraLevel = value;
		}
		get
		{
			nExtraLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL, true);
			// The cap applies only to the returned value. A stored 120 reads back as 100 while the
			// key still holds 120 until it is written again.
			if (nExtraLevel > 100) nExtraLevel = 100;
			return nExtraLevel;
		}
	}

	/** 额外商店技能等级*/
	public int ExtraSkillLevel
	{
		set
		{
			// Stored unclamped, like ExtraLevel.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL, value, true, false);
			nExtraSkillLevel = value;
		}
		get
		{
			nExtraSkillLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL,true);
			// Read values are capped at 50: a stored 63 returns 50, and anything at or below 50
			// passes through unchanged.
			if (nExtraSkillLevel > 50) nExtraSkillLevel = 50;
			return nExtraSkillLevel;
		}
	}

	/*********************Mercenary Data(已拥有) Start********************/
	private List<MercenaryData> mercenaryData = new List<MercenaryData>();

	//添加佣兵
	public void AddMercenary(MercenaryData data, bool bSave = true)
	{
		// No duplicate check. With bSave false, the mercenary index is left unchanged.
		mercenaryData.Add(data);
		if (bSave)
		{
			SaveMercenary();
		}
	}

	//删除佣兵
	public void RemoveMercenary(MercenaryData data, bool bSave = true)
	{
		// The cached count is valid because the loop breaks after the single RemoveAt.
		for(int i = 0, iMax = mercenaryData.Count; i < iMax; ++i)
		{
			if(mercenaryData[i].gameDataStr == data.gameDataStr)
			{
				mercenaryData.RemoveAt(i);
				// The mercenary's own stored data is deleted together with its list entry.
				data.deleteKey();
				break;
			}
		}

		// Saves whenever bSave is true, even if no entry matched; in that case the index is
		// rewritten unchanged.
		if (bSave)
		{
			SaveMercenary();
		}
	}

	//保存已拥有佣兵
	private void SaveMercenary()
	{
		// Index of owned mercenaries, one "key$" per entry.
		string strTemp = string.Empty;
		foreach (MercenaryData data in mercenaryData)
		{
			strTemp += data.gameDataStr;
			strTemp += "$";
		}
		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY, strTemp, false);
	}

	//已拥有佣兵
	public List<MercenaryData> MyMercenaryData
	{
		// Live list of owned mercenaries. Edits through it are stored only by a later add or
		// remove with saving on.
		get { return mercenaryData; }
	}

	//佣兵出战位置
	public byte MercenaryFightPos
	{
		set
		{
			// Stored as a byte, so positions range from 0 to 255.
			GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS, value, true, false);
			byMercenaryFightPos = value;
		}
		get
		{
			byMercenaryFightPos = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS, true);
			return byMercenaryFightPos;
		}
	}
	/*********************Mercenary Data(已拥有) End*********************/

	/*********************Mercenary Shop Data Start********************/
	private List<MercenaryData> mercenaryShopData = new List<MercenaryData>();

	//佣兵商店
	public List<MercenaryData> MercenaryShopData
	{
		// Live list of mercenaries on offer.
		get { return mercenaryShopData; }
	}

	//清空商店佣兵
	public void ClearMercenaryShop()
	{
		// Deletes each offered mercenary's stored data and empties the list, but does not rewrite
		// the stored index itself. That happens on the next SaveMercenaryShop or AddMercenaryShop
		// with bSave true.
		for (int i = 0, iMax = mercenaryShopData.Count; i < iMax; ++i )
		{
			mercenaryShopData[i].deleteKey();
		}
		mercenaryShopData.Clear();
	}

	//刷新商店佣兵
	public void AddMercenaryShop(MercenaryData data, bool bSave = true)
	{
		// With bSave false, several offers can be added and then stored with one SaveMercenaryShop
		// call.
		mercenaryShopData.Add(data);

		if (bSave)
		{
			SaveMercenaryShop();
		}
	}

	//删除商店佣兵
	public void RemoveMercenaryShop(MercenaryData data)
	{
		for (int i = 0, iMax = mercenaryShopData.Count; i < iMax; ++i)
		{
			if (mercenaryShopData[i].gameDataStr == data.gameDataStr)
			{
				// Only the index entry is removed. The mercenary's own stored data is kept, unlike
				// RemoveMercenary.
				mercenaryShopData.RemoveAt(i);
				SaveMercenaryShop();
				break;
			}
		}
	}

	//保存佣兵商店
	public void SaveMercenaryShop()
	{
		// Public, so it can be called directly after ClearMercenaryShop or after adding offers
		// with bSave false.
		string strTemp = string.Empty;
		foreach (MercenaryData data in mercenaryShopData)
		{
			strTemp += data.gameDataStr;
			strTemp += "$";
		}
		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP, strTemp, false);
	}


	/*********************Mercenary Shop Data End********************/

	/*********************god road data************************/
	private Dictionary<int, bool> m_godRoadData = new Dictionary<int, bool>();

	// 保存神道关卡数据
	public void SaveGodRoadData(Dictionary<int, bool> data)
	{
		// Keeps the caller's dictionary itself, not a copy. Later changes by the caller, and the
		// Clear in GetGodRoadData, act on that same object.
		m_godRoadData = data;
		string strData = "";
		foreach (var item in data)
		{
			// {1001: true, 1002: false} becomes "1001~1$1002~0$". The order follows dictionary
			// enumeration.
			string strInn = item.Key.ToString() + "~" + (item.Value == true ? 1:0);
			strData += strInn + "$";
		}

		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_GODROAD_DATA, strData, false);
	}

	// 获得神道关卡数据
	public Dictionary<int, bool> GetGodRoadData()
	{
		string strTemp = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_GODROAD_DATA);
		// A trailing "$" leaves an empty last piece. It fails both branches below and is skipped.
		string[] strLevels = strTemp.Split('$');
		// Clearing reuses the same dictionary instance. After SaveGodRoadData, that instance is
		// the caller's dictionary.
		m_godRoadData.Clear();

		for (int i = 0, iMax = strLevels.Length; i < iMax; ++i )
		{
			string[] info = strLevels[i].Split('~');
			if(info.Length >= 2)
			{
				// Only the exact text "1" counts as true. Add throws on a repeated id, which
				// cannot appear in a string written by SaveGodRoadData, since each dictionary key
				// occurs once.
				m_godRoadData.Add(MyConvert_Convert.ToInt32(info[0]), info[1].Equals("1") ? true : false);			
			}else if(!string.IsNullOrEmpty(info[0]))
			{
				// A piece without "~" is read as an id whose flag is false.
				m_godRoadData.Add(MyConvert_Convert.ToInt32(info[0]), false);	
			}
		}
		
		// Key 1001 is always present in the result and is added as true when absent. A stored
		// "1001~0" stays false.
		if(!m_godRoadData.ContainsKey(1001))
		{
			m_godRoadData.Add(1001,true);
		}

		// Every call returns the same dictionary object, refilled from storage.
		return m_godRoadData;
	}

	//刚刷新的佣兵数量
	public int RefreshMercenaryNum
	{
		set
		{
			// Plain counter stored through GameDataManager. Nothing here resets it after a
			// refresh.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM, value, true, false);
			nRefreshMercenaryNum = value;
		}
		get
		{
			nRefreshMercenaryNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM, true);
			return nRefreshMercenaryNum;
		}
	}

	//遗物红柱等级
	public int ReliceRedLevel
	{
		set
		{
			// Each relic column has separate level and exp keys. Setting one never adjusts the
			// other, so any level-up from exp must be handled by the caller.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL, value, true, false);
			nReliceRedLevel = value;
		}
		get
		{
			nReliceRedLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL, true);
			return nReliceRedLevel;
		}
	}

	//遗物红柱经验
	public int ReliceRedExp
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_EXP, value, true, false);
			nReliceRedExp = value;
		}
		get
		{
			nReliceRedExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_EXP, true);
			return nReliceRedExp;
		}
	}

	//遗物绿柱等级
	public int ReliceGreenLevel
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL, value, true, false);
			nReliceGreenLevel = value;
		}
		get
		{
			nReliceGreenLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL, true);
			return nReliceGreenLevel;
		}
	}

	//遗物绿柱经验
	public int ReliceGreenExp
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP, value, true, false);
			nReliceGreenExp = value;
		}
		get
		{
			nReliceGreenExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP, true);
			return nReliceGreenExp;
		}
	}

	//遗物黄柱等级
	public int ReliceYellowLevel
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL, value, true, false);
			nReliceYellowLevel = value;
		}
		get
		{
			nReliceYellowLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL, true);
			return nReliceYellowLevel;
		}
	}

	//遗物黄柱经验
	public int ReliceYellowExp
	{
		set
		{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP, value, true, false);
			nReliceYellowExp = value;
		}
		get
		{
			nReliceYellowExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP, true);
			return nReliceYellowExp;
		}
	}

    //剧情
	public int MainStoryID
	{
		set
		{
			// The story position is a single integer id, overwritten on each set.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_STORY_DATA, value, true, false);
			nMainStoryID = value;
		}
		get
		{
			nMainStoryID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_STORY_DATA, true);
			return nMainStoryID;
		}
	}

	/******************Collect Data Start*******************/
	private List<CollectData> collectData = new List<CollectData>();
	/// <summary>
	/// Public index writer, so collection entries added with save false can be stored in one call.
	/// </summary>
	public void SaveCollect()
	{
		string strTemp = string.Empty;
		for (int i = 0, iMax = collectData.Count; i < iMax; ++i )
		{
			strTemp += collectData[i].gameDataStr;
			strTemp += "$";
		}

		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_COLLECT_DATA, strTemp, false);
	}

	//收集追加
	public void AddCollect(CollectData data, bool save = true)
	{
		// No check for an existing CollectID, so GetCollectData returns the first of any
		// duplicates.
		collectData.Add(data);
		if (save) SaveCollect();
	}

	public List<CollectData> CollectData
	{
		get { return collectData; }
	}

	/// <summary>
	/// Linear search. Returns null when no entry has that CollectID.
	/// </summary>
	public CollectData GetCollectData(int nCollectID)
	{
		for (int i = 0; i < collectData.Count; i++)
		{
			if(collectData[i].CollectID == nCollectID)
			{
				return collectData[i];
			}
		}
		return null;
	}
	/*************Collect Data End****************/

	/*************Pet Data Start***************/
	private List<PetData> petData = new List<PetData>();
	/*************Pet Data End***************/

	/*************Attr Data Start**************/
	//************extra attr***************
	private Dictionary<eTechAttr, AttrData> extraAttrDict = new Dictionary<eTechAttr, AttrData>();
	public void AddExtraAttr(eTechAttr type, int value)
	{
		if(extraAttrDict.ContainsKey(type))
		{
			// For an existing type, the amount is added to its Value and the attribute index is
			// not rewritten, since its set of keys is unchanged. Adding 5 and then 3 for one type
			// makes GetExtraAttr return 8.
			extraAttrDict[type].Value += value;
		}else
		{
			// The new entry's key is built from the gameDataStr of the singleton
			// AvatarDataManager's MyAvatarData, not this object's, while the index below is saved
			// under this object's key.
			AttrData attrData = new AttrData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.ExtraAttr));
			// The enum value is stored as a byte in AttrData.Key.
			attrData.Key = (byte)type;
			attrData.Value = value;
			extraAttrDict.Add(type, attrData);
			// The index is rewritten only when a new type is added.
			SaveExtraAttr();
		}
	}

    /// <summary>
    /// Adds only when the type is absent. An existing entry is kept, the passed data is ignored,
    /// and the index is never saved here.
    /// </summary>
    public void AddExtraAttr(eTechAttr type, AttrData data)
	{
		if(!extraAttrDict.ContainsKey(type))
		{
			extraAttrDict.Add(type, data);
		}
	}
	
	/// <summary>
	/// Returns 0 for a type that has no entry.
	/// </summary>
	public int GetExtraAttr(eTechAttr type)
	{
		if (extraAttrDict.ContainsKey(type))
		{
			return extraAttrDict[type].Value;
		}
		return 0;
	}
	
	private void SaveExtraAttr()
	{
		string strTemp = string.Empty;
		// Entries are written in dictionary enumeration order.
		foreach (KeyValuePair<eTechAttr, AttrData> pair in extraAttrDict)
		{
			strTemp += pair.Value.gameDataStr;
			strTemp += "$";
		}
		
		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_DATA, strTemp, false);
	}
	/*************Attr Data End**************/

	/*************Fuwen Data Start***************/
	private List<int> m_fuwenList = new List<int>();
	public void AddActiveFuwen(int id, bool save = true)
	{
		// Ids stay unique. A repeated id is ignored and nothing is saved.
		if (!m_fuwenList.Contains(id))
		{
			m_fuwenList.Add(id);
			if(save)SaveFuwenList();
		}

	}

	private void SaveFuwenList()
	{
		string strTemp = string.Empty;
		// Ids 3 and 7 are stored as "3$7$". Unlike the other indexes, these are plain numbers, not
		// entry keys.
		foreach (int fuwen in m_fuwenList)
		{
			strTemp += fuwen.ToString();
			strTemp += "$";
		}

		GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_FUWEN_DATA, strTemp, false);
	}

    public bool RemoveFuwen(int fuwenID)
    {
        // Returns true and saves only when the id was present. Otherwise storage is untouched and
        // false is returned.
        if(m_fuwenList.Contains(fuwenID))
        {
            m_fuwenList.Remove(fuwenID);
            SaveFuwenList();
            return true;
        }
        return false;
    }
	public List<int> FuwenList
	{
		// Live list. Direct edits bypass the uniqueness check in AddActiveFuwen and are not saved.
		get { return m_fuwenList; }
	}
	/*************Fuwen Data End***************/

	// 武器品质
	public byte WeaponQuality
	{
		set
		{
			// Weapon quality is a byte, from 0 to 255.
			GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY, value, true, false);
			byWeaponQuality = value;
		}
		get
		{
			byWeaponQuality = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY, true);
			return byWeaponQuality;
		}
	}

	// 武器经验
	public int WeaponExp
	{
		set
		{
			// Passes true as the last argument, like Exp.
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_EXP, value, true, true);
			nWeaponExp = value;
		}
		get
		{
			nWeaponExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_EXP, true);
			return nWeaponExp;
		}
	}

	// 武器透力|否成功过
	public byte WeaponChallengeSuccess
	{
		set
		{
			// Stored as a byte flag through the same write-then-cache pattern.
			GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE, value, true, false);
			byWeaponChallengeSuccess = value;
		}
		get
		{
			byWeaponChallengeSuccess = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE, true);
			return byWeaponChallengeSuccess;
		}
	}
	
	/// <summary>
	/// Backing field for IsBuyMercenary. Like the others, it only mirrors storage.
	/// </summary>
	private byte byBuyMercenary;
	public byte IsBuyMercenary
	{
		set
		{
			// Passes true as the last argument, as Exp and WeaponExp do.
			GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_BUY, value, true, true);
			byBuyMercenary = value;
		}
		get
		{
			byBuyMercenary = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_BUY, true);
			return byBuyMercenary;
		}
	}
}
