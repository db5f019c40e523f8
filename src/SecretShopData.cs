/*
 * Links one shop slot's id to an ItemData by saving that item's prefix as a string entry; the
 * item's own fields stay under its own prefix.
 */
using UnityEngine;

public class SecretShopData : BaseData {
	private int m_nShopID;
	private ItemData m_shopItemData;

	public SecretShopData(string str) : base(str) {}

    /// <summary>
    /// The linked item's entries are deleted only when an item was assigned on this object.
    /// </summary>
    public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
		if(m_shopItemData != null){
			m_shopItemData.deleteKey();
		}
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID);
		GameDataManager.DeleteKey(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA);
	}

	public int ShopID{
		get{
			m_nShopID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID);
			return m_nShopID;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ID, value);
			m_nShopID = value;
		}
	}

	/// <summary>
	/// The getter returns only what was assigned on this object and never reads storage;
	/// GetItemSaveString returns the stored prefix instead.
	/// </summary>
	public ItemData ShopItemData {
		get {
			return m_shopItemData;
		}
		set {
			m_shopItemData = value;
			SaveItem(value);
		}
	}

	/// <summary>
	/// A null item stores an empty string.
	/// </summary>
	public void SaveItem(ItemData data){
		if (data != null) {
			GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA, data.gameDataStr, false);
		} else {
			GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA, string.Empty, false);
		}
	}

	public string GetItemSaveString(){
		return GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA);
	}
}
