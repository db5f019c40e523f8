/*
 * Pairs a sponsor shop id with an ItemData, stored under the FORVERDATA sponsor keys. The item is
 * kept as its prefix string while its fields stay under that prefix.
 */
using UnityEngine;

public class SponsorShopData : BaseData {
	private int m_nShopID;
	private ItemData m_shopItemData;

	public SponsorShopData(string str) : base(str) {}

    /// <summary>
    /// The linked item is removed only if one was assigned on this object. ItemData.deleteKey also
    /// blanks that item's prefix.
    /// </summary>
    public override void deleteKey() {
		if(string.IsNullOrEmpty(gameDataStr)){
			return;
		}
		if(m_shopItemData != null){
			m_shopItemData.deleteKey();
		}
		GameDataManager.DeleteKey (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ID);
		GameDataManager.DeleteKey (gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ITEMDATA);
    }

	public int ShopID {
		get{
			m_nShopID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ID);
			return m_nShopID;
		}
		set{
			GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ID, value);
			m_nShopID = value;
		}
	}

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
	/// Saving null writes an empty string, which GetItemSaveString then returns.
	/// </summary>
	public void SaveItem(ItemData data){
		if (data != null) {
			GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ITEMDATA, data.gameDataStr, false);
		} else {
			GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ITEMDATA, string.Empty, false);
		}
	}

	public string GetItemSaveString(){
		return GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SPONSORSHOP_ITEMDATA);
	}
}
