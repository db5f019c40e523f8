/*
 * Holds one inventory item's saved fields, each stored under gameDataStr plus a GameDataString
 * suffix. Its attributes are child ItemAttr records; their prefixes are kept as a '$'-joined
 * string under the ITEMATTR key. The constructor loads that string, and adding, clearing or saving
 * rewrites it. Most accessors touch storage only when gameDataStr is non-empty, so an item with an
 * empty prefix works purely in memory. deleteKey removes every entry and the children's entries,
 * then blanks the prefix, which turns the object into such an in-memory item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemData : BaseData {

    /// <summary>
    /// CD and IsNew live only in memory and are never written here, although deleteKey still
    /// removes an ISNEW entry.
    /// </summary>
    public float CD
    {
        get;
        set;
    }
    public bool IsNew
    {
        get;
        set;
    }

    private int nItemID;				// 道具ID
    private int nNum;					// 数量
    private byte byQuality;				// 品质
	/// <summary>
	/// Keeps attribute records in load or add order. SaveItemAttr writes this order, so a sort
	/// changes the stored order only once SaveItemAttr runs again.
	/// </summary>
	private List<ItemAttr> ItemAttrList = new List<ItemAttr>(); // ItemAttr
    private int nExtraSkill;            // 最终技能
    private int nExtraSkill2;           // 最终技能2
    private int pos;
    private string sChongzhuStr;
    private int equipLevel;
    private int nChongzhuNum;           // 重铸次数
    private byte byHasHole;             // 是否有孔 0为无 1为有 
    private int nJewelID;               // 宝石ID
    private byte byFumo;                // 附魔次数
    private byte isLocked;              // 是否锁定 1为锁定 0不锁定

    /// <summary>
    /// Loads the attribute list at once, so a stored item has its attributes before any accessor
    /// runs.
    /// </summary>
    public ItemData(string str = "") : base(str) {
		AddItemAttr(gameDataStr);
	}
	
   	public int ItemID{
   		get{
            // With an empty prefix the getter returns the last value set in memory instead of
            // reading storage; the same pattern repeats in most fields below.
            if (!string.IsNullOrEmpty(gameDataStr))
            {
                nItemID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID);
            }
           
        	return nItemID;
   		}
   		set{
			if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID, value, true, false);
			}
        	nItemID = value;
   		}
    }

    public int Num
    {
        get
        {
			if(!string.IsNullOrEmpty(gameDataStr)){
                nNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM);
			}
            return nNum;
        }
        set
        {
			if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM, value, true, false);
			}
            nNum = value;
        }
    }

    public byte Quality {
        get {
            // Storage is read only while the cached quality is 0. A stored 0 is therefore reread
            // on every call, while a nonzero value stays cached and later changes to the stored
            // entry are not seen.
            if (byQuality == 0 && !string.IsNullOrEmpty(gameDataStr)){
                byQuality = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY, false);
            }
            return byQuality;
        }
        set{
			if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY, value, false, false);
			}
            byQuality = value;
        }
    }

	/// <summary>
	/// Splits the stored string on '$' and skips empty pieces, so the trailing separator yields no
	/// record; "a$b$" gives two ItemAttr with prefixes "a" and "b". Records are appended to the
	/// current list without saving, so loading never writes back.
	/// </summary>
	private void AddItemAttr(string itemDataStr)
	{
        string attrstr = GameDataManager.GetStringData(itemDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR);
		string[] attrstrArr = attrstr.Split('$');
		foreach(string str in attrstrArr) {
			if (string.IsNullOrEmpty(str)) {
				continue;
			}
			ItemAttr oItemAttr = new ItemAttr(str);
			AddItemAttr(oItemAttr, false);
		}
	}
	

    public int ItemAttrCount
    {
        get
        {
			// An empty list is reloaded from storage on every call, so an item with no attributes
			// rereads the string each time; a non-empty list is never refreshed here.
			if (ItemAttrList.Count == 0){
				AddItemAttr(gameDataStr);
			}
            return ItemAttrList.Count;
        }
    }

    public ItemAttr GetItemAttr(int index)
    {
        if (ItemAttrList.Count == 0){
            AddItemAttr(gameDataStr);
        }
        // Negative or too-large indices return null instead of throwing.
        if (index < 0 || index >= ItemAttrList.Count){
            return null;
        }
        return ItemAttrList[index];
    }

    /// <summary>
    /// Compares prefixes exactly and searches only the list already in memory; unlike the index
    /// lookup, it never reloads.
    /// </summary>
    public ItemAttr GetItemAttr(string saveStr)
    {
		foreach(ItemAttr o in ItemAttrList){
			if(o.gameDataStr.Equals(saveStr)){
				return o;
			}
		}
		return null;
    }

    /// <summary>
    /// By default the whole stored list is rewritten after the append; the loader passes false.
    /// </summary>
    public void AddItemAttr(ItemAttr attr, bool save = true)
    {
		ItemAttrList.Add(attr);
        if (save) {
            SaveItemAttr();
        }
    }

    /// <summary>
    /// Builds each child prefix followed by '$', so prefixes "a" and "b" give "a$b$" and an empty
    /// list gives an empty string. Nothing is written when the item has no prefix.
    /// </summary>
    public void SaveItemAttr()
    {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
        string itemAttrStr = string.Empty;
		foreach (ItemAttr oItemAttr in ItemAttrList) {
            itemAttrStr += oItemAttr.gameDataStr;
			itemAttrStr += "$";
		}
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR, itemAttrStr, false);
    }

    /// <summary>
    /// Only the stored prefix list is emptied. Each child's own key and value entries stay in
    /// storage unless deleteKey is called on that child.
    /// </summary>
    public void ClearItemAttr()
    {
        ItemAttrList.Clear();
        SaveItemAttr();
    }

    /// <summary>
    /// Loads the list first if it is empty, then sorts it in memory only.
    /// </summary>
    public void SortItemAttr(System.Comparison<ItemAttr> comparison)
    {
		if (ItemAttrList.Count == 0){
            AddItemAttr(gameDataStr);
		}
		ItemAttrList.Sort(comparison);
    }

    public int ExtraSkill {
        get {
            if (!string.IsNullOrEmpty(gameDataStr)){
                nExtraSkill = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL, false);
            }
            return nExtraSkill;
        }
        set{
			if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL, value, false, false);
			}
            nExtraSkill = value;
        }
    }

    public int ExtraSkill2 {
        get {
            if (!string.IsNullOrEmpty(gameDataStr)){
                nExtraSkill2 = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2, false);
            }
            return nExtraSkill2;
        }
        set{
			if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2, value, false, false);
			}
            nExtraSkill2 = value;
        }
    }

    /// <summary>
    /// Like the other fields, Pos touches storage only when the prefix is non-empty.
    /// </summary>
    public int Pos {
        get {
            if(!string.IsNullOrEmpty(gameDataStr)){
                pos = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS, false);
            }
            return pos;
        }
        set {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS, value, false, false);
            }
            pos = value;
        }
    }

    /// <summary>
    /// Stored as a plain string through SaveData. With no prefix the getter returns the cached
    /// string, which starts as null.
    /// </summary>
    public string ChongzhuStr {
        get {
            if(!string.IsNullOrEmpty(gameDataStr)){
                sChongzhuStr = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU);
            }
            return sChongzhuStr;
        }
        set {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU, value, false);
            }
            sChongzhuStr = value;
        }
    }

	public int EquipLevel {
		get {
            if(!string.IsNullOrEmpty(gameDataStr)){
                equipLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL);
            }
			return equipLevel;
		}
		set {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL, value, true, false);
            }
			equipLevel = value;
		}
	}

    public int ChongzhuNum
    {
        get
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                nChongzhuNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM);
            }
            return nChongzhuNum;
        }
        set
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM, value, true, false);
            }
            nChongzhuNum = value;
        }
    }

    public byte HasHole
    {
        get
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                byHasHole = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE);
            }
            return byHasHole;
        }
        set
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE, value, true, false);
            }
            byHasHole = value;
        }
    }

    public int JewelID {
        get {
            if(!string.IsNullOrEmpty(gameDataStr)){
                nJewelID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL);
            }
            return nJewelID;
        }
        set {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL, value, true, false);
            }
            nJewelID = value;
        }
    }

    public byte FumoNum
    {
        get
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                byFumo = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO);
            }
            return byFumo;
        }
        set
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO, value, true, false);
            }
            byFumo = value;
        }
    }

    public byte IsLocked
    {
        get
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                isLocked = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED);
            }
            return isLocked;
        }
        set
        {
            if(!string.IsNullOrEmpty(gameDataStr)){
                GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED, value, true, false);
            }
            isLocked = value;
        }
    }

	/// <summary>
	/// An item with no prefix is left untouched. The child records' entries are removed, but the
	/// list itself stays in memory.
	/// </summary>
	public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMID);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_NUM);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_QUALITY);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_POS);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ISNEW);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_BUYPRICE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_JEWEL);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE);
        GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_ITEMATTR);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED);
		for(int i= 0, length = ItemAttrList.Count; i < length; ++i) {
			ItemAttrList[i].deleteKey();
		}
		// Clearing the prefix last makes later setters skip storage, so a second deleteKey returns
		// at once and the object can still serve as an in-memory copy.
		gameDataStr = string.Empty;
	}
}
