/*
 * Keeps the player's bag, worn equipment, shops and depot in step: it adds, stacks, consumes and
 * uses items, equips and unequips gear, generates random equipment and map items, and prices shop,
 * reforge and enchant actions. It holds almost no state of its own. Every list it reads or changes
 * lives in AvatarDataManager's MyAvatarData (bag, worn equipment, shop, secret shop) or ForverData
 * (depot, sponsor shop, gold and other persistent counters), and after each change it pushes
 * refreshes to the UI mediators. An ID's category comes from integer division by 10000000,
 * compared with eGoodsType. Equipment generation runs CreateEquipExtra or CreateEquip(type, ...)
 * into CreateEquip(quality, id, ...), which calls GetRandomAttr or GetSpecifiedAttr, then
 * GetAttrRange, then GetQualityArgs. UseItem applies an item's effect first and only then reduces
 * the stack through the private CostItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reached through SingletonObject&lt;ItemManager&gt;.GetInst() or ItemManager.GetInst(), and both
/// forms appear below. Apart from ExtraBagNum it keeps no fields, so every query reads the live
/// AvatarDataManager lists at the moment of the call.
/// </summary>
public class ItemManager : SingletonObject<ItemManager>
{
	// 额外的背包格子
	public int ExtraBagNum = 0;

	// 获得背包最大数目
	public int GetMaxBagNum()
	{
		// 获取符文效果
		return 100 + SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MaxBagNum) + ExtraBagNum;
	}

	//通过字符串来添加物品
	public ItemData AddItem(ItemData data)
	{
		// retData starts as the incoming object and is replaced only on the merge path, so callers
		// must use the returned object rather than the one they passed in.
		ItemData retData = data;
		int itemID = data.ItemID;
		int num = data.Num;

		// Integer division drops the seven low digits, so for example 48000007 / 10000000 = 4.
		// Equipment never stacks, so it is appended as it is by AddEquip and the same object is
		// returned.
		if (itemID / 10000000 == (int)eGoodsType.Equip)           ///装备
		{
			AddEquip(data);
		}
		else
		{
			// The result is not null-checked on this path, so the ID must exist in the item table
			// before it reaches here.
			ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
			// Sort 10 items keep their own object and key. RandomMap rolls attributes onto them
			// and they are appended as a separate entry with no stacking. GetDepotEmptyPos also
			// refuses to stack this sort.
			if (content.Sort == 10)
			{
				RandomMap(retData);
				SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddItem(retData);//账号背包
			}
			else
			{
				// The key string is captured before deleteKey runs on the incoming object. The
				// overload uses it to refuse an entry whose ID and key are already in the bag, and
				// it otherwise grows a stack or creates a new entry under a fresh key.
				string str = data.gameDataStr;
				data.deleteKey();
				retData = AddItem(itemID, num, str);
			}
		}
		// Returns the same object for equipment and Sort 10 items. Otherwise it returns whatever
		// the overload gave back, which can be an existing stack, a new entry or null.
		return retData;
	}

	//添加物品（不需要对原物品进行销毁）
	public ItemData AddItem(int itemID, int num = 1, string gameDataStr = "")
	{
		// Unknown IDs return null before anything changes. Currency IDs must also exist in the
		// item table to be credited, because this check comes before the currency branches.
		ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
		if (content == null)
		{
			return null;
		}
		ItemData retData = null;
		// This is the live bag list, so stacks found in it are changed in place and no copy is
		// saved back.
		List<ItemData> Datalist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;

		//金币
		if (itemID == 41900101)
		{
			// Currencies never enter the bag and return null. Callers such as the DropItem branch
			// of UseItem fall back to quality 1 when they get null, and the UI receives null.
			SingletonObject<AvatarDataManager>.GetInst().AddGold(num);
			return null;
		}

		//钻石
		if (itemID == 41900102)
		{
			SingletonObject<AvatarDataManager>.GetInst().AddDiamond(num);
			return null;
		}

		//炼金币
		if (itemID == 41900105)
		{
			SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney += num;
			return null;
		}

		bool exist = false;

		//判断物品是否存在
		foreach (ItemData ele in Datalist)
		{
			// Only entries in the ordinary-item category can absorb more items. Equipment with a
			// matching number is skipped.
			int eleItemID = ele.ItemID;
			if (eleItemID / 10000000 == (int)eGoodsType.Item)
			{
				if (eleItemID == itemID)
				{
					// With a non-empty key, an entry that already has this ID and the same key
					// means the object is already in the bag. Nothing is added and null is
					// returned, so one object cannot be inserted twice.
					if (!String.IsNullOrEmpty(gameDataStr) && ele.gameDataStr == gameDataStr)
					{
						return null;
					}
					// A stack takes the addition only if the whole amount fits. For example, with
					// MaxPileNum 99, a stack of 95 plus 5 gives 100, which is over 99, so the
					// stack is skipped. If no stack fits, all 5 go into one new entry and the
					// amount is never split across stacks. The first stack that fits wins.
					if (content.MaxPileNum >= ele.Num + num)
					{
						ele.Num += num;
						retData = ele;
						exist = true;
						break;
					}
				}
			}
		}

		//不存在 需要插入GameData
		if (!exist)
		{
			// A new entry gets a fresh key derived from the avatar's key string with type Item.
			// IsNew lets the bag UI mark it.
			retData = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
			retData.ItemID = itemID;
			retData.Num = num;
			retData.IsNew = true;

			// RandomMap returns at once unless the item's sort is eItemSort.Map, so only map items
			// gain rolled attributes here.
			RandomMap(retData);
			SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddItem(retData);
		}
		else
		{
			//是否是武器盒子
			if (itemID == 48000007 || itemID == 48000008)
			{
				// The battle HUD's use-item display is refreshed only when an existing stack of
				// either of these two IDs grew. A brand-new entry does not trigger it.
				if (SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
				{
					SingletonObject<BattleInfoMediator>.GetInst().UpdateUseItem();
				}
			}
		}
		return retData;
	}

	//添加装备
	public bool AddEquip(ItemData itemData)
	{
		// Equipment is always appended as a new bag entry with Pos reset to 0, whatever slot it
		// came from. There is no capacity check, so callers such as the chest branches of UseItem
		// call IsBagFull first. It always returns true.
		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;

		itemData.Pos = 0;
		SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddItem(itemData);
		return true;
	}

	//使用物品/消耗物品
	public bool CostItem(int itemID, int num = 1,bool bSave = true)
	{
		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
		// The total is checked across every entry with the ID before anything changes, so a
		// shortfall consumes nothing.
		if (GetItemNum(itemID) < num)
		{
			return false;
		}

		// The loop walks a copy because RemoveItem takes emptied stacks out of the live list
		// during the loop, and changing a list while a foreach walks it throws.
		foreach (ItemData ele in new List<ItemData>(DataList))
		{
			int eleItemID = ele.ItemID;
			int eleNum = ele.Num;
			if (eleItemID / 10000000 == (int)eGoodsType.Item)
			{
				if (eleItemID == itemID)
				{
					// 一堆不够时从下一堆继续扣
					int take = Math.Min(eleNum, num);
					// Worked example: stacks of 3 and 10 with num 5. The first stack gives 3, is
					// emptied and removed, and 2 are still owed. The second stack gives 2 and
					// keeps 8, and the method returns true. Stacks drain in list order.
					eleNum -= take;
					num -= take;
					ele.Num = eleNum;

					if (eleNum <= 0)
					{
						ele.Num = 0;  // 用来界面随机销毁
						// bSave is passed through so batch callers such as ChongzhuItem can
						// consume several materials with saving off and then call SaveItem once.
						RemoveItem(ele, bSave, true);
					}
					if (num <= 0)
					{
						return true;
					}
				}
			}
		}
		// With num 0 the method returns true at the first matching stack and leaves it unchanged.
		// It returns false when there is no matching stack, or when the stacks run out before num
		// reaches zero.
		return false;
	}

	//移除物品
	public void RemoveItem(ItemData itemData,bool bSave = true,bool deleteKey = true)
	{
		// A thin wrapper over the avatar data. Passing deleteKey false keeps the item's key so the
		// same object can go on living elsewhere, as DoEquip and GetInItem rely on.
		SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveItem(itemData, bSave, deleteKey);
	}

	//查找某条物品（和背包数量无关，只要查询物品对象即可）
	public ItemData FindItem(int nItemID)
	{
		// Returns the first entry with the ID in list order, equipment included, or null. Stack
		// sizes are ignored.
		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;

		foreach (ItemData ele in DataList)
		{
			if (ele.ItemID == nItemID)
			{
				return ele;
			}
		}
		return null;
	}

	//查找某条物品 排除某个列表里的物品
	public ItemData FindItem(int nItemID,List<ItemData> exceptList)
	{
		// Lets callers collect several distinct entries of one ID by passing the ones already
		// taken. exceptList must not be null.
		List<ItemData> dataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
		
		foreach (ItemData ele in dataList)
		{
			if (ele.ItemID == nItemID)
			{
				if (!exceptList.Contains(ele))
				{
					return ele;
				}
			}
		}
		return null;
	}

	//查询总物品数量
	public int GetItemNum(int nItemID)
	{
		// Sums Num over every bag entry with the ID and returns 0 when none exist. Both CostItem
		// and FumoEquip gate on this total.
		int num = 0;

		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;

		foreach (ItemData ele in DataList)
		{
			if (ele.ItemID == nItemID)
			{
				num += ele.Num;
			}
		}
		return num;
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	/// <returns></returns>
	public bool UseItem(ItemData itemData,int num)
	{
		// Every early return in this method leaves the item untouched. Only a path that breaks out
		// of the switch reaches the shared CostItem at the end, with PhypleMap as the exception
		// handled inside its own popup callback.
		if (itemData == null)
		{
			return false;
		}
		ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemData.ItemID);
		if (content == null)
		{
			return false;
		}

		if (content.ScriptID == 0)
		{
			return false;
		}
		// The level is read once and reused by the level gate, the max-level checks and the
		// equipment chests, so effects inside a case do not change it mid-call.
		int cLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;

		if (cLevel < content.Level)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000072), Color.red);
			return false;
		}

		//检查数量
		if (itemData.Num < num)
		{
			// The quantity check is against this stack only, not the total across stacks. The
			// private CostItem at the end likewise subtracts from this one object.
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000077), Color.red);
			return false;
		}

		// Dispatches on the table's ScriptID. A ScriptID that matches no case falls to default and
		// still has num consumed at the end.
		switch ((eItemUseType)content.ScriptID)
		{
			case eItemUseType.AddHP:
				{
					// 主城中不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000037), Color.red);
						return false;
					}

					// 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead())
					{
						return false;
					}

					// 恢复大乱斗 
					if (SingletonObject<BattleScene>.GetInst().BattleType == eBattleType.Tower)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400016), Color.red);
						return false;
					}

					// 检查CD
					if (itemData.CD > 0f)
					{
						return false;
					}
					int myPara = MyConvert_Convert.ToInt32(content.ScriptArg);
					// ScriptArg is a ratio in ten-thousandths of max HP, truncated per item before
					// multiplying by num. For example, MaxHp 5000 and ScriptArg 2000 give
					// (int)(5000 / 10000 × 2000) = 1000, and num 3 adds 3000.
					long curMax = SingletonObject<Avatar>.GetInst().GetMaxHp();
					//按比例回复
					long theAdds = (int)(curMax / 10000f * myPara) * num;
					//设置回复加成显示
					SingletonObject<Avatar>.GetInst().AddHp(theAdds, false);
					//刷新HUD
					SingletonObject<PlayerInfoMediator>.GetInst().SetHPValue(SingletonObject<Avatar>.GetInst().GetHp(), curMax);

					// The 30-second CD is written onto this stack object after the heal. The CD >
					// 0 check above then refuses further uses of the same stack until something
					// counts it down.
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(2000074) + "+" + theAdds);

					// 设置CD
					itemData.CD = 30f;
				}
				break;
			case eItemUseType.AddPower:
				{
					// 主城中不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000037), Color.red);
						return false;
					}
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead())
					{
						return false;
					}

					// 恢复大乱斗 
					if (SingletonObject<BattleScene>.GetInst().BattleType == eBattleType.Tower)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400016), Color.red);
						return false;
					}

					// 检查CD
					if (itemData.CD > 0f)
					{
						return false;
					}
					int myPara = MyConvert_Convert.ToInt32(content.ScriptArg);
					// Same ratio as the HP case, but the integer product is formed before the
					// float division. For example, max MP 200 with ScriptArg 2500 gives 200 × 2500
					// / 10000 = 50 per item.
					int curMax = SingletonObject<Avatar>.GetInst().GetMaxMp();
					//按比例回复
					int theAdds = (int)(curMax * myPara / 10000f) * num;
					//设置回复
					SingletonObject<Avatar>.GetInst().AddMp(theAdds);
					//刷新HUD
					SingletonObject<PlayerInfoMediator>.GetInst().SetEnergyValue(SingletonObject<Avatar>.GetInst().GetMp(), curMax);
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(2000075) + "+" + theAdds);
					// 设置CD
					itemData.CD = 30f;
				}
				break;
			case eItemUseType.AddExp:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						// For this and most later cases, being dead blocks use only while in
						// battle. Unlike the HP and MP cases, Home is allowed.
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					// Only the starting level is compared with the cap. The experience granted,
					// ScriptArg × num, is passed whole to AddExp, which decides how far it
					// carries.
					int maxLevel = SingletonObject<AvatarDataManager>.GetInst().GetMaxLevel();
					if (cLevel >= maxLevel)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000004), Color.red);
						return false;
					}

					int oneTimes = MyConvert_Convert.ToInt32(content.ScriptArg);
					int exp = oneTimes * num;
					SingletonObject<AvatarDataManager>.GetInst().AddExp(exp);

					if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
					{
						SingletonObject<PlayerInfoMediator>.GetInst().UpdateExp();
						SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();
					}
				}
				break;
			case eItemUseType.LevelUp:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					int maxLevel = SingletonObject<AvatarDataManager>.GetInst().GetMaxLevel();
					if (cLevel >= maxLevel)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000004), Color.red);
						return false;
					}

					int oneTimes = MyConvert_Convert.ToInt32(content.ScriptArg);
					int addLevel = oneTimes * num;
					
					// The target is the current level plus ScriptArg × num. For example, level 20
					// with ScriptArg 2 and num 3 calls LevelUp(26). Only cLevel < maxLevel is
					// checked here.
					SingletonObject<AvatarDataManager>.GetInst().LevelUp(cLevel + addLevel);

					if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
					{
						SingletonObject<PlayerInfoMediator>.GetInst().UpdateExp();
						SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();
					}
				}
				break;
			case eItemUseType.DropItem:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					int dropID = MyConvert_Convert.ToInt32(content.ScriptArg);
					DropItemContent dropContent = HolderManager.m_DropItemHolder.GetStaticInfo(dropID);
					if (dropContent != null)
					{
						// Each ProtectDrop entry is rolled on its own, so one use can grant
						// several drops or none. The item is consumed either way.
						for (int i = 0, iMax = dropContent.ProtectDrop.Count; i < iMax; i++)
						{
							// The roll is 0 to 999999, since Range's upper bound is exclusive for
							// ints. An entry succeeds when its odds are at least the roll, so odds
							// of 250000 hit on 250001 of the 1000000 outcomes.
							int odds = UnityEngine.Random.Range(0, 1000000);
							int dropItemID = dropContent.ProtectDrop[i].list[0];
							int dropOdds = dropContent.ProtectDrop[i].list[1];
							int nPile = 0;
							// Entry layout is id, odds, and an optional third value. A two-value
							// entry means 1. Any other length leaves nPile at 0.
							if (dropContent.ProtectDrop[i].list.Count == 2)
							{
								nPile = 1;
							}
							else if (dropContent.ProtectDrop[i].list.Count == 3)
							{
								nPile = dropContent.ProtectDrop[i].list[2];
							}
							if (dropOdds >= odds)
							{
								if (dropItemID / 10000000 == (int)eGoodsType.Equip)
								{
									// For equipment drops the third value is passed as the quality
									// byte, not as a count, and exactly one piece is created.
									ItemData dropEquip = ItemManager.GetInst().MapDropEquip(dropItemID, (byte)nPile);
									ItemManager.GetInst().AddEquip(dropEquip);
									SingletonObject<HUDAwardMediator>.GetInst().ShowAward(dropItemID, dropEquip.Quality, 1);
									SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(dropEquip);
								}
								else
								{
									// AddItem returns null for currencies. The award then shows
									// quality 1, and SetItem receives null.
									ItemData dropData = ItemManager.GetInst().AddItem(dropItemID, nPile);
									byte dropQuality = 1;
									if (dropData != null)
									{
										dropQuality = dropData.Quality;
									}
									SingletonObject<HUDAwardMediator>.GetInst().ShowAward(dropItemID, dropQuality, nPile);
									SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(dropData);
								}
							}
						}
					}
				}
				break;
			case eItemUseType.AddStrength:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					double strengthBook = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.StrengthBookNum;
					stCharacterCard card = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
					// The current book count is compared with the character card's cap before
					// adding, so the check blocks only once the cap is already reached.
					if (strengthBook >= card.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000020), Color.red);
						return false;
					}

					int argStrength = MyConvert_Convert.ToInt32(content.ScriptArg);
					int reStrength = argStrength * num;
					// AddStrength receives both the total gain, ScriptArg × num, and the number of
					// books used.
					SingletonObject<AvatarDataManager>.GetInst().AddStrength(reStrength,num);

					SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();

					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(2000048) + "+" + reStrength);
				}
				break;
			case eItemUseType.AddAgility:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					double agilityBook = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AgilityBookNum;
					stCharacterCard card = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
					if (agilityBook >= card.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000020), Color.red);
						return false;
					}

					int argAgility = MyConvert_Convert.ToInt32(content.ScriptArg);
					int reAgility = argAgility * num;
					SingletonObject<AvatarDataManager>.GetInst().AddAgility(reAgility, num);

					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(2000049) + "+" + reAgility);
				}
				break;
			case eItemUseType.AddIntelligence:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					double intelligenceBook = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IntelligenceBookNum;
					stCharacterCard card = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
					if (intelligenceBook >= card.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000020), Color.red);
						return false;
					}

					int argInelligence = MyConvert_Convert.ToInt32(content.ScriptArg);
					int reInelligence = argInelligence * num;
					SingletonObject<AvatarDataManager>.GetInst().AddIntelligence(reInelligence, num);
					SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();

					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(2000050) + "+" + reInelligence);
				}
				break;
			case eItemUseType.ForgetSkill:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					int forgetPos = MyConvert_Convert.ToInt32(content.ScriptArg);
					// ScriptArg holds a one-based skill slot, and SkillManager works with
					// zero-based positions. For example, ScriptArg 1 forgets slot 0.
					int pos = forgetPos - 1;
					if (!SingletonObject<SkillManager>.GetInst().ForgetSkill(pos))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400015), Color.red);
						return false;
					}
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400209), Color.green);
					SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
				}
				break;
			case eItemUseType.MaxLevel:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					int argExtraLevelUp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraLevel;
					// The extra level is capped at 100. Use is refused once it is already at the
					// cap.
					if (argExtraLevelUp >= 100)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000018), Color.red);
						return false;
					}

					int argLevelUp = MyConvert_Convert.ToInt32(content.ScriptArg);
					int reLevelUp = argLevelUp * num;
					argExtraLevelUp = argExtraLevelUp + reLevelUp;
					// Worked example: an extra level of 95 plus ScriptArg 4 × num 3 = 107, which
					// is clamped to 100. The tip still reports +12 because it shows reLevelUp.
					if (argExtraLevelUp > 100)
					{
						argExtraLevelUp = 100;
					}
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraLevel = argExtraLevelUp;
					SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(1500027) + "+" + reLevelUp);
				}
				break;
			case eItemUseType.MaxSkillLevel:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					int argSkillLevelUp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel;
					// Same scheme as the extra level but capped at 50. The >= on the later clamp
					// also rewrites an exact 50 to 50.
					if (argSkillLevelUp >= 50)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000019), Color.red);
						return false;
					}

					int argSkillLevelUp1 = MyConvert_Convert.ToInt32(content.ScriptArg);
					int reSkillLevelUp = argSkillLevelUp1 * num;
					argSkillLevelUp = argSkillLevelUp + reSkillLevelUp;
					if (argSkillLevelUp >= 50)
					{
						argSkillLevelUp = 50;
					}
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel = argSkillLevelUp;
					SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000073u, new object[] { Common.GetText(content.Name) }) + Common.GetText(1500028) + "+" + reSkillLevelUp);
				}
				break;
			case eItemUseType.SliverChest:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					// IsBagFull(0) checks the visible bag count against GetMaxBagNum before one
					// piece of equipment is created.
					if (ItemManager.GetInst().IsBagFull(0))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
						return false;
					}

					// Unity's int Random.Range excludes the upper bound, so eEquipType.Hallows
					// itself is never picked here. CreateEquipExtra and CreateDestinyEquip add 1
					// to include it.
					int equip = UnityEngine.Random.Range((int)eEquipType.Necklace, (int)eEquipType.Hallows);
					eItemQuality quality = eItemQuality.Gold;
					// This overload chooses the highest-UseLevel template of the rolled type at or
					// below cLevel among shop-droppable templates, then rolls its attributes.
					ItemData dropEquip = ItemManager.GetInst().CreateEquip(equip, quality, cLevel, eDropBattleType.Shop);
					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(dropEquip.ItemID, dropEquip.Quality, 1);
					AddEquip(dropEquip);
					SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(dropEquip);
				}
				break;
			case eItemUseType.GoldChest:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					if (ItemManager.GetInst().IsBagFull(0))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
						return false;
					}
					int equip = UnityEngine.Random.Range((int)eEquipType.Necklace, (int)eEquipType.Hallows);
					eItemQuality quality = eItemQuality.DarkGold;
					ItemData dropEquip = ItemManager.GetInst().CreateEquip(equip, quality, cLevel, eDropBattleType.Shop);
					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(dropEquip.ItemID, dropEquip.Quality, 1);
					AddEquip(dropEquip);
					SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(dropEquip);
				}
				break;
			case eItemUseType.MysteryChest:
				{

					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					// 检查背包是否已满
					if (ItemManager.GetInst().IsBagFull(0))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
						return false;
					}

					eItemQuality itemQuality = eItemQuality.Gold;
					// Range(0, 100) yields 0 to 99, so values 0 through 5 (six of the hundred)
					// upgrade the chest to DarkGold. Otherwise it stays Gold.
					if (UnityEngine.Random.Range(0, 100) <= 5)
					{
						itemQuality = eItemQuality.DarkGold;
					}
					ItemData dropItem = ItemManager.GetInst().CreateEquip(6, itemQuality, cLevel, eDropBattleType.Shop);
					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(dropItem.ItemID, dropItem.Quality, 1);
					AddEquip(dropItem);
					SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(dropItem);
				}
				break;
			case eItemUseType.FateBook:
				{
					// 战斗中 不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000002), Color.red);
						return false;
					}

					// 检查背包是否已满
					if (ItemManager.GetInst().IsBagFull(0))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
						return false;
					}

					// This is a roulette over the random-event table in dictionary enumeration
					// order. Each event owns the half-open band [randomPass, randomPass + odds).
					// For example, with odds 3000 then 5000, a roll of 4200 falls in the second
					// band. If the odds sum to less than the range, some rolls fire no event, and
					// the book is still consumed.
					int random = UnityEngine.Random.Range(0, (int)eProgressNum.TenKPercentNum);
					int randomPass = 0;

					Dictionary<int, RandomEventContent> dict = HolderManager.m_RandomEventHolder.GetDict();
					using (Dictionary<int, RandomEventContent>.Enumerator enumerator2 = dict.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							KeyValuePair<int, RandomEventContent> kvp = enumerator2.Current;
							if (random >= randomPass && random < randomPass + kvp.Value.odds)
							{
								RandomEvent(kvp.Value);
								break;
							}
							randomPass += kvp.Value.odds;
						}
					}
				}
				break;
			case eItemUseType.CallScriptBattleRandom:
				{
					// 主城中不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000037), Color.red);
						return false;
					}
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead())
					{
						return false;
					}

					string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });
					// One script ID is chosen uniformly from the '$'-separated list, and the whole
					// list is used with equal weight.
					int randomIndex = UnityEngine.Random.Range(0, itemScriptStr.Length);
					int scriptID = MyConvert_Convert.ToInt32(itemScriptStr[randomIndex]);

					ScriptManager.RequestScript((uint)scriptID, SingletonObject<Avatar>.GetInst(), null, 0, 0u, 0f, SingletonObject<Avatar>.GetInst());

					Color color = Common.GetQualityColor(content.Quality);
					// Builds a colour tag [RRGGBB] from the quality colour, with each channel
					// scaled to 0–255 and written as two hex digits. The [-] after the name closes
					// it.
					string strColor = "[" + ((int)(color.r * 255)).ToString("X2") + ((int)(color.g * 255)).ToString("X2") + ((int)(color.b * 255)).ToString("X2") + "]";
					string strName = strColor + Common.GetText(content.Name) + "[-]";
					SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(9000032u, new object[] { strName }));
				}
				break;
			case eItemUseType.CallScriptBattleAll:
				{
					// 主城中不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000037), Color.red);
						return false;
					}
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead())
					{
						return false;
					}

					string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });

					// Unlike the random variant, every script ID in the list is requested, in list
					// order.
					for (int i = 0, max = itemScriptStr.Length; i < max; i++)
					{
						int scriptID = MyConvert_Convert.ToInt32(itemScriptStr[i]);
						ScriptManager.RequestScript((uint)scriptID, SingletonObject<Avatar>.GetInst(), null, 0, 0u, 0f, SingletonObject<Avatar>.GetInst());
					}
				}
				break;
			case eItemUseType.LearnSkill:
				{
					// 战斗中 不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000002), Color.red);
						return false;
					}

					int argSkillID = MyConvert_Convert.ToInt32(content.ScriptArg);
					// When SkillManager refuses the skill, the item is kept and no tip is shown
					// from here.
					if (!SingletonObject<SkillManager>.GetInst().LearnSkill(argSkillID))
					{
						return false;
					}
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400210), Color.green);
				}
				break;
			case eItemUseType.ResetPubNum:
				{
					// 战斗中 不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000002), Color.red);
						return false;
					}

					// This use is blocked until the feature with this ID is open. Success resets
					// the mercenary refresh counter to 0.
					if (!OpenManager.GetInst().IsOpen(1003))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400212), Color.red);
						return false;
					}
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RefreshMercenaryNum = 0;

					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000016), Color.green);
				}
				break;
			case eItemUseType.PhypleMap:
				{
					// 战斗中 不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000002), Color.red);
						return false;
					}

					int nChallengeID = MyConvert_Convert.ToInt32(content.ScriptArg);
					ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID);
					// When the challenge row is missing, nothing is shown and nothing is consumed.
					if (challengeContent != null)
					{
						Color mapColor = Common.GetQualityColor(content.Quality);
						string mapColorStr = "[" + Common.GetColorString(mapColor) + "]" + Common.GetText(content.Name) + "[-]";

						// The map is consumed only inside the OK callback. Cancel leaves it
						// untouched.
						SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(9000022u, new object[] { mapColorStr }), delegate(PopFrameMediator.ClickType clickType)
						{
							if (clickType == PopFrameMediator.ClickType.clickOk)
							{
								SingletonObject<HomeScene>.GetInst().RecordPlayerPosition();
								SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, delegate
								{
									SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)challengeContent.MapID, true);
								});
								SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = challengeContent.Key;
								SingletonObject<AvatarDataManager>.GetInst().SetCurrMapAttr(itemData);
								// Inside the callback the challenge ID and map attributes are
								// recorded before the item is consumed. The scene loads through
								// the deferred JumpTo delegate.
								CostItem(itemData, num);
							}
						});
					}
					// This return is reached straight after the popup opens, before any click, so
					// the shared CostItem at the end of the method is skipped for this case.
					return false;
				}
			case eItemUseType.GetAllItem:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}
					// The capacity test counts one slot per listed entry per use. For example, 95
					// visible items, 3 entries and num 2 give 95 + 6 = 101, which exceeds a
					// maximum of 100, so it is refused even if some entries would stack.
					if (ItemManager.GetInst().GetShowItemList().Count + content.ScriptArg.Split(new char[] { '$' }).Length * num > ItemManager.GetInst().GetMaxBagNum())
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
						return false;
					}

					for (int j = 0; j < num; j++)
					{
						string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });

						for (int i = 0, max = itemScriptStr.Length; i < max; i++)
						{
							// Each entry has the form id~quality~pile. The quality field is used
							// only for equipment, and ordinary items take their quality from the
							// item table for the award display.
							string[] itemArg = itemScriptStr[i].Split(new char[] { '~' });
							int argItemID = MyConvert_Convert.ToInt32(itemArg[0]);
							byte quality = MyConvert_Convert.ToByte(itemArg[1]);
							int pile = MyConvert_Convert.ToInt32(itemArg[2]);
							if (argItemID / 10000000 == (int)eGoodsType.Equip)
							{
								for (int k = 0; k < pile; k++)
								{
									EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(argItemID);
									if (equipContent != null)
									{
										// Each of the pile copies is a separate piece created at
										// the template's UseLevel. When the equipment template is
										// missing, that entry grants nothing.
										ItemData dropEquip = ItemManager.GetInst().CreateEquip(quality, argItemID, equipContent.UseLevel);
										SingletonObject<HUDAwardMediator>.GetInst().ShowAward(argItemID, quality, 1);
										AddEquip(dropEquip);
										SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(dropEquip);
									}
								}
							}
							else if (argItemID / 10000000 == (int)eGoodsType.Item)
							{
								ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(argItemID);
								if (itemContent != null)
								{
									ItemData data = AddItem(argItemID, pile);
									SingletonObject<HUDAwardMediator>.GetInst().ShowAward(argItemID, itemContent.Quality, pile);
									SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(data);
								}
							}
						}
					}
				}
				break;
			case eItemUseType.RandomAttr:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}
					string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });
					int randomIndex = UnityEngine.Random.Range(0, itemScriptStr.Length);
					// One id~value pair is picked at random. A pair with fewer than two fields
					// grants nothing, but the item is still consumed.
					itemScriptStr = itemScriptStr[randomIndex].Split(new char[] { '~' });
					if (itemScriptStr.Length >= 2)
					{
						eTechAttr attrType = (eTechAttr)MyConvert_Convert.ToByte(itemScriptStr[0]);
						// The caps are checked before adding, so one use can carry a value past
						// its cap. For MAX_BOOK_NUM, any existing positive value blocks, so that
						// bonus is granted at most once through this item.
						switch (attrType)
						{
							case eTechAttr.TECH_ATTR_STRENGTH_VALUE:
								{
									int strength = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE);
									if (strength >= 10000)
									{
										SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000063), Color.red);
										return false;
									}
								}
								break;
							case eTechAttr.TECH_ATTR_AGILITY_VALUE:
								{
									int agility = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE);
									if (agility >= 10000)
									{
										SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000064), Color.red);
										return false;
									}
								}
								break;
							case eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE:
								{
									int intelligence = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
									if (intelligence >= 10000)
									{
										SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000065), Color.red);
										return false;
									}
								}
								break;
							case eTechAttr.TECH_ATTR_MAXHP_VALUE:
								{
									int maxHP = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE);
									if (maxHP >= 100000)
									{
										SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000066), Color.red);
										return false;
									}
								}
								break;
							case eTechAttr.TECH_ATTR_LUCK_VALUE:
								{
									int luck = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE);
									if (luck >= 5000)
									{
										SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000067), Color.red);
										return false;
									}
								}
								break;
							case eTechAttr.TECH_ATTR_MAX_BOOK_NUM:
								{
									int strengthBookMax = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
									if (strengthBookMax > 0)
									{
										SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000068), Color.red);
										return false;
									}
								}
								break;
						}
						int nArgValue = MyConvert_Convert.ToInt32(itemScriptStr[1]);
						// The value is added once per use, regardless of num, and the card is
						// rebuilt so derived stats pick it up.
						SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(attrType, nArgValue);
						SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
						// Attribute types not handled below leave the tip empty.
						string adds = string.Empty;
						switch (attrType)
						{
							case eTechAttr.TECH_ATTR_STRENGTH_VALUE:
								adds = Common.GetText(2000048) + Common.GetText(2500007) + nArgValue.ToString();
								break;
							case eTechAttr.TECH_ATTR_AGILITY_VALUE:
								adds = Common.GetText(2000049) + Common.GetText(2500007) + nArgValue.ToString();
								break;
							case eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE:
								adds = Common.GetText(2000050) + Common.GetText(2500007) + nArgValue.ToString();
								break;
							case eTechAttr.TECH_ATTR_MAXHP_VALUE:
								adds = Common.GetText(2000051) + Common.GetText(2500007) + nArgValue.ToString();
								break;
							case eTechAttr.TECH_ATTR_MAX_BOOK_NUM:
								adds = Common.GetText(9000025) + "," + Common.GetText(9000024) + Common.GetText(2500007) + nArgValue.ToString();
								break;
							case eTechAttr.TECH_ATTR_LUCK_VALUE:
								adds = Common.GetText(9000037) + "," + Common.GetText(2000067) + Common.GetText(2500007) + nArgValue.ToString();
								break;
						}
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(adds, Color.green);

						if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
						{
							SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();
						}
					}
				}
				break;
			case eItemUseType.RamdomInItemDict:
				{
					//检查背包是否已满
					if (ItemManager.GetInst().IsBagFull(0))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
						return false;
					}

					string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });
					int randomIndex = UnityEngine.Random.Range(0, itemScriptStr.Length);
					int nItemID = MyConvert_Convert.ToInt32(itemScriptStr[randomIndex]);

					// The fresh key is derived from ForverData's key string rather than
					// MyAvatarData's. AddItem(ItemData) then keeps that key for Sort 10 items, or
					// drops it and merges by ID for others.
					ItemData item = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Item));
					item.ItemID = nItemID;
					item.Num = 1;
					item.IsNew = true;

					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(item.ItemID, item.Quality, 1);
					// The bag panel receives whatever AddItem returns, which can be a merged stack
					// or null rather than this object.
					item = AddItem(item);
					SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(item);
				}
				break;
			case eItemUseType.RandomMercenary:
				{
					//1: 战斗中 不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000002), Color.red);
						return false;
					}

					List<MercenaryData> mercenryDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
					// Ten hired mercenaries is the limit for using this item.
					if (mercenryDataList.Count >= 10)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000031), Color.red);
						return false;
					}

					string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });
					// Each entry is mercenaryID~weight, and the running total is compared with the
					// roll using >=. For example, with a~3000$b~7000, a roll of 3000 hires a and
					// 3001 hires b. Malformed entries are skipped. If the weights sum below the
					// roll, nobody is hired and the item is still consumed.
					int odds = UnityEngine.Random.Range(0, (int)eProgressNum.TenKPercentNum);
					int randomPass = 0;
					for (int i = 0, iMax = itemScriptStr.Length; i < iMax; i++)
					{
						string[] itemContent = itemScriptStr[i].Split(new char[] { '~' });
						if (itemContent.Length < 2)
						{
							continue;
						}
						int mercenaryID = MyConvert_Convert.ToInt32(itemContent[0]);
						int probability = MyConvert_Convert.ToInt32(itemContent[1]);
						randomPass += probability;

						if (randomPass >= odds)
						{
							MercenaryData data = MercenaryManager.GetInst().CreateMercenary(mercenaryID, 0, false);
							MercenaryManager.GetInst().EmployMercenary(data, false);

							MercenaryContent mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(mercenaryID);
							if (mercenaryContent != null)
							{
								Color color = Common.GetQualityColor(mercenaryContent.Quality);
								string strName = "[" + Common.GetColorString(color) + "]" + Common.GetText(mercenaryContent.Name) + "[-]";
								string tipText = Common.GetTextS(9000023u, new object[] { strName });
								SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, tipText);
							}
							break;
						}
					}
				}
				break;
			case eItemUseType.CallAllScript:
				{
					// 主城中不能用
					if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000037), Color.red);
						return false;
					}
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead())
					{
						return false;
					}

					string[] itemScriptStr = content.ScriptArg.Split(new char[] { '$' });

					for (int i = 0; i < itemScriptStr.Length; i++)
					{
						int scriptID = MyConvert_Convert.ToInt32(itemScriptStr[i]);
						ScriptManager.RequestScript((uint)scriptID, SingletonObject<Avatar>.GetInst(), null, 0, 0u, 0f, SingletonObject<Avatar>.GetInst());
					}
				}
				break;
			case eItemUseType.WeaponExp:
				{
					// 1: 死亡状态不能用
					if (SingletonObject<Avatar>.GetInst().IsDead() && ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000003), Color.red);
						return false;
					}

					int addExp = MyConvert_Convert.ToInt32(content.ScriptArg);
					// When the weapon refuses the experience, the item is kept. The amount granted
					// is the single ScriptArg value.
					if (!SingletonObject<WeaponManager>.GetInst().AddWeaponExp(addExp))
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000047), Color.red);
						return false;
					}
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000030u, new object[] { addExp }));
				}
				break;
			case eItemUseType.ExtraDrop:
				{
					int extraDrop = MyConvert_Convert.ToInt32(content.ScriptArg);
					// The drop-rate bonus accumulates in the persistent data with no upper check.
					SingletonObject<AvatarDataManager>.GetInst().ForverData.ExtraDropRate += extraDrop;
				}
				break;
			// Unrecognised use types do nothing but still fall through to consumption below.
			default:
				break;
		}
		// Every case that breaks reaches this point, so num is subtracted from this exact stack
		// after its effect has run.
		CostItem(itemData, num);
		return true;
	}

	private void CostItem(ItemData itemData, int num)
	{
		// Subtracts from the given object only, with no search of other stacks. UseItem has
		// already checked that this stack holds at least num.
		itemData.Num -= num;

		//更新HUD
		if (SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
		{
			SingletonObject<BattleInfoMediator>.GetInst().UpdateUseItem();
		}

		//如果为0 则移除
		if (itemData.Num <= 0)
		{
			// An emptied stack is removed with saving on and its key deleted.
			RemoveItem(itemData);
		}
	}

	//宝箱随机
	private void RandomEvent(RandomEventContent content)
	{
		switch ((eRandomEventType)content.EventType)
		{
			case eRandomEventType.GetGold:
				{
					// EventArgs[0] holds the minimum and maximum. The +1 makes the int range
					// inclusive, so 100 and 200 give any value from 100 to 200.
					int goldArg = content.EventArgs[0].list[0];
					int goldArg2 = content.EventArgs[0].list[1];
					int gold = UnityEngine.Random.Range(goldArg, goldArg2 + 1);
					SingletonObject<AvatarDataManager>.GetInst().AddGold(gold);

					SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(1400098u, new object[] { gold }));
				}
				break;
			case eRandomEventType.RandomItem:
				{
					// EventArgs[0] lists candidate IDs, while EventArgs[1][0] and EventArgs[2][0]
					// hold the inclusive minimum and maximum pile.
					int nBeginArg = content.EventArgs[1].list[0];
					int nEndArg = content.EventArgs[2].list[0];
					int nPile = UnityEngine.Random.Range(nBeginArg, nEndArg + 1);

					int randomIndex = UnityEngine.Random.Range(0, content.EventArgs[0].list.Count);
					int itemid = content.EventArgs[0].list[randomIndex];
					// item.Quality is read with no null check, so every candidate ID must be a bag
					// item, since currencies and unknown IDs make AddItem return null.
					ItemData item = ItemManager.GetInst().AddItem(itemid, nPile);
					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemid, item.Quality, nPile);
					SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(item);

					ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
					if (itemContent != null)
					{
						SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(1400099u, new object[] { nPile, Common.GetText(itemContent.Name) }));
					}
				}
				break;
			case eRandomEventType.CallBusinessman:
				{
					// The refresh count is set from the rune effect. The secret shop is then
					// regenerated with its timer reset, and the home NPCs are released, recreated
					// and renamed in that order.
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretRefreshNum = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SecretShopRefreshNum);
					SingletonObject<ItemManager>.GetInst().RefreshSecretShop();

					SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
					SingletonObject<CHomeNpc>.GetInst().CreateHomeNpc();
					SingletonObject<CHomeNpc>.GetInst().InitNpcName();

					SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(1400105u, new object[0]));
				}
				break;
			case eRandomEventType.GetEquip:
				{
					// The variable named quality holds an equipment type, chosen inclusive of
					// Hallows. The actual quality comes from EventArgs[0][0].
					int quality = UnityEngine.Random.Range((int)eEquipType.Necklace, (int)eEquipType.Hallows + 1);
					ItemData equip = CreateEquip(quality, (eItemQuality)content.EventArgs[0].list[0], SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level, eDropBattleType.Shop);
					AddEquip(equip);
					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(equip.ItemID, equip.Quality, 1);
					SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(equip);
					EquipContent equipCont = HolderManager.m_EquipHolder.GetStaticInfo(equip.ItemID);
					if (equipCont != null)
					{
						Color color = Common.GetQualityColor(equip.Quality);
						string strName = "[" + Common.GetColorString(color) + "]" + Common.GetText(equipCont.Name) + "[-]";
						SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(1400100u, new object[] { strName }));
					}
				}
				break;
			// These three event types are accepted and do nothing.
			case eRandomEventType.ProtectHpUp:
				break;
			case eRandomEventType.ProtectDefenceUp:
				break;
			case eRandomEventType.ProtectHpRateUp:
				break;
			case eRandomEventType.GetDiamond:
				{
					int diamond = UnityEngine.Random.Range(content.EventArgs[0].list[0], content.EventArgs[0].list[1] + 1);
					SingletonObject<AvatarDataManager>.GetInst().AddDiamond(diamond);
					SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(1400104u, new object[] { diamond }));
				}
				break;
			case eRandomEventType.Tanxian:
				{
					SingletonObject<TanxianManager>.GetInst().AddTanxianData(content.EventArgs[0].list[0]);
					string tanxianName = SingletonObject<TanxianManager>.GetInst().GetTanxianName(content.EventArgs[0].list[0]);
					SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(1400106u, new object[] { tanxianName }));
				}
				break;
		}
	}

	//获取装备
	public ItemData GetEquip(byte byPos)
	{
		// Searches only the worn equipment list and returns null for an empty slot. DoEquip uses
		// this to find the piece being replaced.
		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;

		foreach (ItemData ele in DataList)
		{
			if (ele.Pos == byPos)
			{
				return ele;
			}
		}
		return null;
	}

	public Dictionary<int,double> GetEquipAttrValue()
	{
		// Sums each attribute key across all worn pieces. For example, two pieces with ATTR_ATTACK
		// 10 and 15 give an entry of 25. Null attributes are skipped.
		Dictionary<int, double> dict = new Dictionary<int, double>();

		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
		for (int i = 0,iMax = DataList.Count; i < iMax; i++)
		{
			for (int j = 0,jMax = DataList[i].ItemAttrCount;j < jMax;j++)
			{
				ItemAttr attr = DataList[i].GetItemAttr(j);
				if (attr == null)
				{
					continue;
				}
				int key = attr.Key;
				double value = attr.Value;

				if (dict.ContainsKey(key))
				{
					dict[key] += value;
				}
				else
				{
					dict.Add(key, value);
				}
			}
		}
		return dict;
	}

	public double AddEquipAttr(double input, Dictionary<int,double> dict, eEquipAttr attrType, bool percent = false)
	{
		// Returns only the bonus, never input plus bonus, and 0 when the key is absent.
		double strengthAdds = 0;
		if (dict.ContainsKey((int)attrType))
		{
			if (percent)
			{
				// In percent mode the summed value acts as a fraction of input. For example, 200 ×
				// 0.05 gives 10.
				strengthAdds = input * dict[(int)attrType];
			}
			else
			{
				strengthAdds = dict[(int)attrType];
			}
		}
		return strengthAdds;
	}

	//根据等级随机创建一条物品
	public ItemData RandomCreateItem(int level)
	{
		Dictionary<int, ItemContent> dict = HolderManager.m_ItemHolder.GetDict();
		List<ItemContent> contentList = new List<ItemContent>();
		using (Dictionary<int, ItemContent>.Enumerator enumerator = dict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, ItemContent> kvp = enumerator.Current;
				// key % 10000000 drops the leading category digit and / 1000000 takes the next
				// one. For example, 48000007 gives 8000007 / 1000000 = 8, which is compared with
				// eItemMainType.Map.
				if (kvp.Key % 10000000 / 1000000 == (int)eItemMainType.Map)
				{
					if (kvp.Value.Level <= level)
					{
						// These three IDs are excluded from random creation even when they pass
						// the type and level filters.
						if (kvp.Key != 48000001 && kvp.Key != 48000002 && kvp.Key != 48000003)
						{
							contentList.Add(kvp.Value);
						}
					}
				}
			}
		}
		// The result is not added to the bag. RefreshShop stores it as a shop entry. Null is
		// returned when nothing qualifies.
		if (contentList.Count > 0)
		{
			int randomIndex = UnityEngine.Random.Range(0, contentList.Count);
			ItemData item = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
			item.ItemID = contentList[randomIndex].Key;
			item.Num = 1;
			item.IsNew = true;
			return item;
		}
		return null;
	}

	public ItemData CreateEquip(byte quality, int equipID, int nLevel, bool forceMax = false, int extraSkill = 0, byte[] attrTypes = null)
	{
		// Qualities above Cyan are clamped to Cyan, which relies on Cyan being the highest quality
		// value used below.
		if (quality > (byte)eItemQuality.Cyan)
		{
			quality = (byte)eItemQuality.Cyan;
		}
		ItemData Data = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
		Data.Num = 1;
		Data.IsNew = true;
		Data.ItemID = equipID;

		EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(equipID);

		// An unknown template still yields a non-null item, with no attributes and no level set.
		// CreateEquip(type, ...) passes equipID 0 this way when no template matches.
		if (equip == null)
		{
			return Data;
		}

		//设置等级 如果允许升级 等级就设置为角色等级
		int cLevel = 0;

		// For the four ordinary slot types nLevel is ignored. Grow-up templates use the avatar
		// level capped at MaxLevel, so avatar 70 with max 60 gives 60, and the others use
		// UseLevel. Hallows use nLevel, and any other type stays at level 0.
		switch ((eEquipType)equip.EquipType)
		{
			case eEquipType.Head:
			case eEquipType.Foot:
			case eEquipType.Ring:
			case eEquipType.Necklace:
				if (equip.IsGrowUp)
				{
					cLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;      ///直接获取等级

					if (cLevel > equip.MaxLevel)
					{
						cLevel = equip.MaxLevel;
					}
				}
				else
				{
					cLevel = equip.UseLevel;     ///则等级设置为装备使用等级
				}
				break;
			case eEquipType.Hallows:
				cLevel = nLevel;
				break;
		}

		// 属性数量
		int num = 0;
		Data.Quality = quality;
		// Sets the number of extra random attributes. Qualities not listed here get 0.
		switch ((eItemQuality)quality)
		{
			case eItemQuality.Cyan:
				if (forceMax)
				{
					num = 8;
				}
				else
				{
					// Range excludes its upper bound, so Cyan rolls 3 to 7 attributes, and 8 only
					// with forceMax. DarkGold rolls 4 to 5 and Gold 3 to 4 in the same way.
					num = UnityEngine.Random.Range(3, 8);
				}
				//属性是【属性值】 属性值是根据品质来固定的
				break;
			case eItemQuality.Red:
				num = 6;
				break;
			case eItemQuality.DarkGold:
				if (forceMax)
				{
					num = 6;
				}
				else
				{
					num = UnityEngine.Random.Range(4, 6);
				}
				break;
			case eItemQuality.Gold:
				if (forceMax)
				{
					num = 5;
				}
				else
				{
					num = UnityEngine.Random.Range(3, 5);
				}
				break;
			case eItemQuality.Purple:
				num = 3;
				break;
			case eItemQuality.Blue:
				num = 2;
				break;
			case eItemQuality.Green:
				num = 2;
				break;
			case eItemQuality.Normal:
				num = 1;
				break;
		}

		float percent = 0;
		float totalPercent = 0f;
		
		int fuWenOdds = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipMaxAttr);
		// The EquipMaxAttr rune value is a chance out of TenKPercentNum that every roll uses the
		// top of its quality range. forceMax makes this certain.
		bool bMaxAttr = UnityEngine.Random.Range(0, (int)eProgressNum.TenKPercentNum) < fuWenOdds;
		if (forceMax)
		{
			bMaxAttr = true;
		}

		// 符文变更属性Ver2.0，此处为装备附加属性调整
		if (equip.AttrType == (int)eEquipAttrType.Defend)
		{
			// The base attribute comes first and is not counted in num. GetAttrRange fills percent
			// and totalPercent with the quality minimum and maximum and returns the level-scaled
			// base.
			ItemAttr firstAttr = new ItemAttr(AvatarDataManager.GetGameDataString(Data.gameDataStr, eGameDataType.ItemAttr));
			firstAttr.Key = (int)eEquipAttr.ATTR_DEFENSE;

			double fangyuRange = GetAttrRange(ref percent, ref totalPercent, Data.Quality, eEquipAttr.ATTR_DEFENSE, cLevel, bMaxAttr);
			// Worked example for defence at level 20 with no rune bonus: the base is 10 + 20 = 30,
			// and Gold's 1.3 to 1.7 gives a value from 39 to 51.
			firstAttr.Value = UnityEngine.Random.Range((float)(fangyuRange * percent), (float)(fangyuRange * totalPercent));
			Data.AddItemAttr(firstAttr, false);
		}
		else if (equip.AttrType == (int)eEquipAttrType.Attack)
		{
			ItemAttr firstAttr = new ItemAttr(AvatarDataManager.GetGameDataString(Data.gameDataStr, eGameDataType.ItemAttr));
			firstAttr.Key = (int)eEquipAttr.ATTR_ATTACK;

			double gongjiRange = GetAttrRange(ref percent, ref totalPercent, Data.Quality, eEquipAttr.ATTR_ATTACK, cLevel, bMaxAttr);
			firstAttr.Value = UnityEngine.Random.Range((float)(gongjiRange * percent), (float)(gongjiRange * totalPercent));
			Data.AddItemAttr(firstAttr, false);
		}
		else if (equip.AttrType == (int)eEquipAttrType.AttackFrequency)
		{
			ItemAttr firstAttr = new ItemAttr(AvatarDataManager.GetGameDataString(Data.gameDataStr, eGameDataType.ItemAttr));
			firstAttr.Key = (int)eEquipAttr.ATTR_SPEED;

			double speedRange = GetAttrRange(ref percent, ref totalPercent, Data.Quality, eEquipAttr.ATTR_SPEED, cLevel, bMaxAttr);
			firstAttr.Value = UnityEngine.Random.Range((float)(speedRange * percent), (float)(speedRange * totalPercent));
			Data.AddItemAttr(firstAttr, false);
		}
		else if (equip.AttrType == (int)eEquipAttrType.ExtraEffect)
		{
			// Extra-effect templates at DarkGold or above get a skill, either the one given or a
			// random pick from ExtraSkillList, which must then be non-empty.
			if (Data.Quality >= (byte)eItemQuality.DarkGold)
			{
				if (extraSkill != 0)
				{
					Data.ExtraSkill = extraSkill;
				}
				else
				{
					int posRandomIndex = UnityEngine.Random.Range(0, equip.ExtraSkillList.Count);
					Data.ExtraSkill = equip.ExtraSkillList[posRandomIndex];
				}
			}
		}

		// For non-Hallows pieces at DarkGold or above this overwrites any skill set just above
		// with the given one or a roll from EquipSpecialID. Only Hallows keep the ExtraSkillList
		// pick.
		if (Data.Quality >= (byte)eItemQuality.DarkGold && equip.EquipType != (int)eEquipType.Hallows)
		{
			if (extraSkill != 0)
			{
				Data.ExtraSkill = extraSkill;
			}
			else
			{
				Data.ExtraSkill = RandomEquipSpecial(equip.EquipSpecialID);
			}
		}

		// ExtraSkill2 is rolled for every quality and is 0 when the template's list is empty.
		Data.ExtraSkill2 = RandomEquipSpecial(equip.EquipSpecialID2);

		float q = 0f;
		// allowPhyle starts true and turns false after the first rolled key in 14–23 or 31–40.
		// From then on GetRandomAttr draws from narrower ranges, so the random path gives at most
		// one key from those bands per item.
		bool allowPhyle = true;
		for (int count = 0; count < num; count++)
		{
			float qp = 0;
			ItemAttr attr = new ItemAttr(AvatarDataManager.GetGameDataString(Data.gameDataStr, eGameDataType.ItemAttr));

			// With attrTypes, keys are taken in array order and allowPhyle does not restrict them.
			if (attrTypes != null)
			{
				if (count < attrTypes.Length)
				{
					GetSpecifiedAttr(ref attr, cLevel, Data.Quality, (eEquipAttr)attrTypes[count], ref qp, allowPhyle, bMaxAttr);
				}
			}
			else
			{
				GetRandomAttr(ref attr, cLevel, Data.Quality, equip.EquipType, ref qp, allowPhyle, bMaxAttr);
			}
			if (allowPhyle)
			{
				if (attr.Key >= 14 && attr.Key <= 23)
				{
					allowPhyle = false;
				}
				if (attr.Key >= 31 && attr.Key <= 40)
				{
					allowPhyle = false;
				}
			}
			Data.AddItemAttr(attr, false);
			q += qp;
		}
		// Attributes were added with saving off, so they are written once here.
		Data.SaveItemAttr();
		// EquipLevel records the level used for the rolls. The price, reforge and enchant formulas
		// read it later.
		Data.EquipLevel = cLevel;
		return Data;
	}

	public int RandomEquipSpecial(List<int> equipSpecialList)
	{
		int equipSpecial = 0;
		// Two or more values mean an inclusive range of the first two, so 300 and 305 give 300 to
		// 305, and any further values are ignored. One value is returned as it is, and an empty
		// list gives 0.
		if (equipSpecialList.Count > 1)
		{
			equipSpecial = UnityEngine.Random.Range(equipSpecialList[0], equipSpecialList[1] + 1);
		}
		else if (equipSpecialList.Count == 1)
		{
			equipSpecial = equipSpecialList[0];
		}
		return equipSpecial;
	}

	public int EquipSpecialAddLevel()
	{
		int nAddLevel = 0;

		List<ItemData> equipDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
		List<int> equipIDList = new List<int>();
		foreach (ItemData data in equipDataList)
		{
			int equipID = data.ItemID;
			// Every worn ID is recorded before the skill check, so pieces without an extra skill,
			// and Hallows, still count toward suits.
			equipIDList.Add(equipID);

			int skillID = data.ExtraSkill;
			// Only the rolled ExtraSkill of non-Hallows pieces with a SkillLevel special adds
			// levels here.
			if (skillID == 0)
			{
				continue;
			}

			EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(equipID);
			if (equipContent == null)
			{
				continue;
			}

			if (equipContent.EquipType == (int)eEquipType.Hallows)
			{
				continue;
			}

			EquipSpecialContent equipSpecialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
			if (equipSpecialContent == null)
			{
				continue;
			}

			if (equipSpecialContent.SpecialType != (int)eEquipSpecialType.SkillLevel)
			{
				continue;
			}
			nAddLevel += equipSpecialContent.SpecialArgs[0];
		}

		//套装数据
		Dictionary<int, SuitContent> dict = HolderManager.m_SuitHolder.GetDict();
		// A suit's bonus applies when at least NeedNum of its listed IDs are worn. For example,
		// list A, B, C with NeedNum 2 while wearing A and C gives sum 2, so its SkillLevel
		// specials are added. Two worn copies of one ID count once per list entry.
		foreach (KeyValuePair<int, SuitContent> ele in dict)
		{
			int sum = 0;
			for (int i = 0, iMax = ele.Value.EquipList.Count; i < iMax; i++)
			{
				if (equipIDList.Contains(ele.Value.EquipList[i]))
				{
					sum++;
				}
			}
			if (sum >= ele.Value.NeedNum)
			{
				for (int i = 0, iMax = ele.Value.SuitSpecialList.Count; i < iMax; i++)
				{
					EquipSpecialContent content = HolderManager.m_EquipSpecialHolder.GetStaticInfo(ele.Value.SuitSpecialList[i]);
					if (content != null)
					{
						eEquipSpecialType type = (eEquipSpecialType)content.SpecialType;
						if (type == eEquipSpecialType.SkillLevel)
						{
							nAddLevel += content.SpecialArgs[0];
						}
					}
				}
			}
		}
		return nAddLevel;
	}

	public int EquipSpecialAddDrop()
	{
		// Takes the largest DropItem value among worn non-Hallows specials, not the sum.
		int dropOdds = 0;
		List<ItemData> equipDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
		foreach (ItemData data in equipDataList)
		{
			int skillID = data.ExtraSkill;
			if (skillID == 0)
			{
				continue;
			}

			EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
			if (equipContent == null)
			{
				continue;
			}

			if (equipContent.EquipType == (int)eEquipType.Hallows)
			{
				continue;
			}

			EquipSpecialContent content = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
			if (content == null)
			{
				continue;
			}

			if (content.SpecialType != (int)eEquipSpecialType.DropItem)
			{
				continue;
			}

			if (content.SpecialArgs[0] > dropOdds)
			{
				dropOdds = content.SpecialArgs[0];
			}

		}
		return dropOdds;
	}

	public int EquipSpecialReplaceSkill(int skillUpID)
	{
		List<ItemData> equipDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
		foreach (ItemData data in equipDataList)
		{
			int skillID = data.ExtraSkill;
			if (skillID == 0)
			{
				continue;
			}

			EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
			if (equipContent == null)
			{
				continue;
			}

			if (equipContent.EquipType == (int)eEquipType.Hallows)
			{
				continue;
			}

			EquipSpecialContent content = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
			if (content == null)
			{
				continue;
			}

			if (content.SpecialType != (int)eEquipSpecialType.ReplaceSkill)
			{
				continue;
			}

			// The first worn ReplaceSkill special whose source matches maps the skill to its
			// replacement. Otherwise the skill ID is returned unchanged.
			if (content.SpecialArgs[0] == skillUpID)
			{
				return content.SpecialArgs[1];
			}
		}
		return skillUpID;
	}

	public List<int> EquipSpecialSkillList()
	{
		List<int> spList;
		List<ItemData> equipDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
		List<int> retList = new List<int>();
		foreach (ItemData data in equipDataList)
		{
			EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
			if (equipContent == null)
			{
				continue;
			}

			// Reads the template's EquipSpecialID2 list, not the rolled ExtraSkill2, and includes
			// Hallows. Duplicates are kept when several pieces grant the same skill.
			spList = equipContent.EquipSpecialID2;
			for (int i = 0, iMax = spList.Count; i < iMax; i++)
			{
				EquipSpecialContent content = HolderManager.m_EquipSpecialHolder.GetStaticInfo(spList[i]);

				if (content != null)
				{
					if (content.SpecialType == (int)eEquipSpecialType.ExtraSkill)
					{
						retList.Add(content.SpecialArgs[0]);
					}
				}
			}
		}

		return retList;
	}

	//装备随机合成方法（由宝箱转移过来 去除特殊属性）
	public ItemData CreateEquip(int equipType,eItemQuality quality,int nLevel,eDropBattleType battleType)
	{
		// Templates for the second ring slot are looked up as ordinary rings.
		equipType = equipType == (int)eEquipType.Ring2 ? (int)eEquipType.Ring : equipType; // 第二个戒指位也是戒指
		int equipID = 0;
		int level = 0;

		Dictionary<int, EquipContent> dict = HolderManager.m_EquipHolder.GetDict();
		List<int> ringdict = new List<int>();
		using (Dictionary<int, EquipContent>.Enumerator enumerator = dict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				// Templates whose DropType bitmask lacks the requested battle flag are skipped, so
				// battleType must carry a bit for any template to qualify.
				KeyValuePair<int, EquipContent> kvp = enumerator.Current;
				// 类型判断
				if ((kvp.Value.DropType & (byte)battleType) == 0)
				{
					continue;
				}

				if (kvp.Value.EquipType == equipType)
				{
					switch ((eEquipType)equipType)
					{
						case eEquipType.Head:
						case eEquipType.Foot:
						case eEquipType.Ring:
						case eEquipType.Necklace:
							// Keeps the template with the highest UseLevel not above nLevel. For
							// example, UseLevels 1, 10 and 20 with nLevel 15 give 10. Because of
							// >=, a later template of equal level replaces an earlier one. If none
							// qualifies, equipID stays 0.
							if (kvp.Value.UseLevel >= level && kvp.Value.UseLevel <= nLevel)
							{
								level = kvp.Value.UseLevel;
								equipID = kvp.Key;
							}
							break;
						// All Hallows templates of the right drop type are gathered and one is
						// picked uniformly below.
						case eEquipType.Hallows:
							ringdict.Add(kvp.Key);
							level = nLevel;
							break;
					}
				}
			}
		}

		if (ringdict.Count > 0)
		{
			int posRandomIndex = UnityEngine.Random.Range(0, ringdict.Count);
			equipID = ringdict[posRandomIndex];
		}
		// The ordinary slot types do not use the level found above here. The built piece derives
		// its level inside CreateEquip from the avatar or the template.
		ItemData NewItem = ItemManager.GetInst().CreateEquip((byte)quality, equipID, nLevel);
		return NewItem;
	}

	//拓展装备枚举类型 创建装备
	public ItemData CreateEquipExtra(int nLevel, int extraLuck = 0, int extraQuality = 0, eDropBattleType dropType = 0)
	{
		// Adding 1 makes Hallows reachable in the exclusive int range.
		int equipType = UnityEngine.Random.Range((int)eEquipType.Necklace, (int)eEquipType.Hallows + 1);

		//幸运
		int luck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK) + extraLuck;
		// Luck shrinks the roll range to TenKPercentNum / (luck / 500 + 1). Luck 0 keeps it whole,
		// and luck 500 halves it, so more rolls fall under the fixed quality thresholds below.
		int random = UnityEngine.Random.Range(0, (int)((int)eProgressNum.TenKPercentNum / (luck / 500f + 1f)));
		eItemQuality quality = eItemQuality.Normal;
		// Thresholds are inclusive: 0 to 5 gives DarkGold, up to 100 Gold, up to 500 Purple, up to
		// 1500 Blue, up to 2000 Green, and anything higher Normal.
		if (random <= 5)
		{
			quality = eItemQuality.DarkGold;
		}
		else if (random <= 100)
		{
			quality = eItemQuality.Gold;
		}
		else if (random <= 500)
		{
			quality = eItemQuality.Purple;
		}
		else if (random <= 1500)
		{
			quality = eItemQuality.Blue;
		}
		else if (random <= 2000)
		{
			quality = eItemQuality.Green;
		}
		else
		{
			quality = eItemQuality.Normal;
		}

		// extraQuality shifts the enum value upward, for example Purple plus 1 gives the next
		// quality, and the result is clamped at Cyan.
		int extraQuality1 = (int)quality + extraQuality;
		if (extraQuality1 > (int)eItemQuality.Cyan)
		{
			quality = eItemQuality.Cyan;
		}
		else
		{
			quality = (eItemQuality)extraQuality1;
		}

		return CreateEquip(equipType,quality,nLevel,dropType);
	}

	public ItemData MapDropEquip(int equipID, byte quality)
	{
		// The level 1000 reaches the result only for Hallows, because the other slot types take
		// their level from the avatar or the template.
		ItemData undropItem = ItemManager.GetInst().CreateEquip(quality, equipID, 1000);
		return undropItem;
	}

	public ItemData CreateDestinyEquip(int nLevel)
	{
		// Always Cyan, with the slot type picked inclusive of Hallows and only shop-droppable
		// templates allowed.
		int equipType = UnityEngine.Random.Range((int)eEquipType.Necklace, (int)eEquipType.Hallows + 1);
		return CreateEquip(equipType, eItemQuality.Cyan, nLevel, eDropBattleType.Shop);
	}

	public ItemData CreateSpecifiedEquip(int equipID, byte quality, int level, int extraSkill, byte[] attrTypes)
	{
		// forceMax is always on, so the attribute count and every value sit at the top of their
		// quality range. attrTypes fixes the keys in order.
		return CreateEquip(quality, equipID, level, true, extraSkill, attrTypes);
	}

	private void GetQualityArgs(ref float min, ref float max, int byQuality, bool getMaxAttr)
	{
		// The checks run from highest quality down with >=, so each quality lands in the first
		// band it reaches. For example, Gold gives 1.3 to 1.7.
		if (byQuality >= (byte)eItemQuality.Cyan)
		{
			min = 2f;
			max = 8f;
		}
		else if (byQuality >= (byte)eItemQuality.Red)
		{
			min = 3f;
			max = 5f;
		}
		else if (byQuality >= (byte)eItemQuality.DarkGold)
		{
			min = 1.6f;
			max = 2.3f;
		}
		else if (byQuality >= (byte)eItemQuality.Gold)
		{
			min = 1.3f;
			max = 1.7f;
		}
		else if (byQuality >= (byte)eItemQuality.Purple)
		{
			min = 1.0f;
			max = 1.4f;
		}
		else if (byQuality >= (byte)eItemQuality.Blue)
		{
			min = 0.8f;
			max = 1.1f;
		}
		else if (byQuality >= (byte)eItemQuality.Green)
		{
			min = 0.6f;
			max = 0.9f;
		}
		else
		{
			min = 0.5f;
			max = 0.7f;
		}
		// For a forced maximum both bounds become the maximum, so the later Range(min, max) always
		// returns max.
		if (getMaxAttr)
		{
			min = max;
		}
	}

	//获取随机属性
	public void GetRandomAttr(ref ItemAttr attr, int nLevel, byte byQuality, byte byEquipType, ref float qualityPercent, bool allowPhyle, bool isMaxAttr)
	{
		// Equipment types not handled below keep ATTR_MIN as the key.
		eEquipAttr nType = eEquipAttr.ATTR_MIN;

		//品质的类型限定
		switch ((eEquipType)byEquipType)
		{
			// Both branches for Head draw keys 1 to 13, since the int Range excludes 14.
			case eEquipType.Head:
				if (allowPhyle)
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(1, 14);
				}
				else
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(1, 14);
				}
				break;
			// Foot draws 1 to 23 while allowPhyle is true, and 1 to 13 afterwards.
			case eEquipType.Foot:
				if (allowPhyle)
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(1, 24);
				}
				else
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(1, 14);
				}
				break;
			// Necklace draws 24 to 40, and only 24 to 30 once allowPhyle is false.
			case eEquipType.Necklace:
				if (allowPhyle)
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(24, 41);
				}
				else
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(24, 31);
				}
				break;
			// Ring can draw any key from 1 to 40 at first. Afterwards a coin flip picks either 1
			// to 13 or 24 to 30.
			case eEquipType.Ring:
				if (allowPhyle)
				{
					nType = (eEquipAttr)UnityEngine.Random.Range(1, 41);
				}
				else
				{
					if (UnityEngine.Random.Range(0, 2) == 1)
					{
						nType = (eEquipAttr)UnityEngine.Random.Range(1, 14);
					}
					else
					{
						nType = (eEquipAttr)UnityEngine.Random.Range(24, 31);
					}
				}
				break;
			// Hallows draw only from keys 41 to 52.
			case eEquipType.Hallows:
				nType = (eEquipAttr)UnityEngine.Random.Range(41, 53);
				break;
		}
		attr.Key = (int)nType;

		//品质的属性值限定BYTE
		float min = 0;
		float max = 0;
		double attrRange = GetAttrRange(ref min, ref max, byQuality, nType, nLevel, isMaxAttr);
		// Unity's float Range includes both ends, so a forced maximum yields exactly max. The
		// chosen factor r multiplies the base.
		float r = UnityEngine.Random.Range(min, max);
		attrRange = r * attrRange;
		
		// Flat attributes get a floor of 1. For example, MPRECOVER at low level has base 0, which
		// would otherwise produce 0.
		switch (nType)
		{
			case eEquipAttr.ATTR_MAXHP:
			case eEquipAttr.ATTR_MAXMP:
			case eEquipAttr.ATTR_DEFENSE:
			case eEquipAttr.ATTR_STRENGTH:
			case eEquipAttr.ATTR_AGILITY:
			case eEquipAttr.ATTR_INTELLIGENCE:
			case eEquipAttr.ATTR_MPRECOVER:
			case eEquipAttr.ATTR_HPRECOVER:
			case eEquipAttr.ATTR_LUCK:
			case eEquipAttr.ATTR_ATTACK:
			case eEquipAttr.ATTR_SKILLLEVEL:
				if (attrRange < 1)
				{
					attrRange = 1;
				}
				break;
		}
		// Worked example: ATTR_MAXHP at level 10 has base 100 + 50 = 150, and Purple r = 1.2 gives
		// 180. The factor is reported back through qualityPercent.
		attr.Value = attrRange;
		qualityPercent = r;
	}

	//生成特定属性
	private void GetSpecifiedAttr(ref ItemAttr attr, int nLevel, byte byQuality, eEquipAttr equipAttr, ref float qualityPercent,bool allowPhyle,bool isMaxAttr)
	{
		attr.Key = (int)equipAttr;

		float min = 0;
		float max = 0;
		// The same scaling as GetRandomAttr, except the key is given rather than rolled.
		double attrRange = GetAttrRange(ref min, ref max, byQuality, equipAttr, nLevel, isMaxAttr);
		float r = UnityEngine.Random.Range(min, max);
		attrRange = r * attrRange;

		switch (equipAttr)
		{
			case eEquipAttr.ATTR_MAXHP:
			case eEquipAttr.ATTR_MAXMP:
			case eEquipAttr.ATTR_DEFENSE:
			case eEquipAttr.ATTR_STRENGTH:
			case eEquipAttr.ATTR_AGILITY:
			case eEquipAttr.ATTR_INTELLIGENCE:
			case eEquipAttr.ATTR_MPRECOVER:
			case eEquipAttr.ATTR_HPRECOVER:
			case eEquipAttr.ATTR_LUCK:
			case eEquipAttr.ATTR_ATTACK:
			case eEquipAttr.ATTR_SKILLLEVEL:
				if (attrRange < 1)
				{
					attrRange = 1;
				}
				break;
		}
		attr.Value = attrRange;
		qualityPercent = r;
	}

	public double GetAttrRange(ref float min, ref float max, byte byQuality, eEquipAttr eAttr, int nLevel, bool getMaxAttr)
	{
		// 获取品质区间
		GetQualityArgs(ref min, ref max, byQuality, getMaxAttr);

		double level = 0;

		// 找实际物品属性
		switch (eAttr)
		{
			// Each attribute's base grows linearly with level. For example, MAXHP at level 40
			// gives 100 + 200 = 300 before the quality factor.
			case eEquipAttr.ATTR_MAXHP:				level = 100 + nLevel * 5;					break;		//生命
			case eEquipAttr.ATTR_MAXMP:				level = 80 + nLevel * 2;					break;		//魔法
			case eEquipAttr.ATTR_ATTACK:			level = 50 + nLevel * 2;					break;		//攻击
			case eEquipAttr.ATTR_DEFENSE:			level = 10f + nLevel * 1f;					break;		//防御
			case eEquipAttr.ATTR_STRENGTH:			level = nLevel * 0.2f + 5f;				break;		//力量
			case eEquipAttr.ATTR_AGILITY:			level = nLevel * 0.15f + 4f;				break;		//敏捷
			case eEquipAttr.ATTR_INTELLIGENCE:		level = nLevel * 0.25f + 7f;				break;		//智力
			case eEquipAttr.ATTR_DODGERATE:			level = 0.01 + nLevel * 0.00001f;		break;		//闪避
			case eEquipAttr.ATTR_CRITRATE:			level = 0.01 + nLevel * 0.00001f;			break;		//暴击
			case eEquipAttr.ATTR_SPEED:				level = 0.02 + nLevel * 0.00001f;		break;		//速度
			// Integer division, so (nLevel + 4) / 20 stays 0 up to level 15 and becomes 1 at level
			// 16.
			case eEquipAttr.ATTR_MPRECOVER:			level = (nLevel + 4) / 20;					break;		//法力恢复
			case eEquipAttr.ATTR_CRITHURT:			level = 0.05f + nLevel * 0.00003f;			break;		//爆伤系数
			case eEquipAttr.ATTR_HURTREDUCE:		level = 0.01f + nLevel * 0.00001f;			break;		//减伤系数
			case eEquipAttr.ATTR_HURTADD:			level = 0.01f + nLevel * 0.00001f;			break;		//伤害加成
			case eEquipAttr.ATTR_SUCKBLOOD:			level = 0.001f + nLevel * 0.000001f;		break;		//吸血系数
			case eEquipAttr.ATTR_DAMAGERETURN:		level = 0.02f + nLevel * 0.00002f;			break;		//伤害反弹
			case eEquipAttr.ATTR_CD_REDUCE:			level = 0.01f + nLevel * 0.00001f;			break;		//冷却缩减
			// Integer division again: level 15 gives 7 + 5 = 12.
			case eEquipAttr.ATTR_HPRECOVER:			level = nLevel / 2 + 5;					break;		//生命回复
			case eEquipAttr.ATTR_ATTACKSPEED:		level = 0.01f + nLevel * 0.00002f;			break;		//攻击速度
			// Level 40 gives 40 / 8 + 15 = 20.
			case eEquipAttr.ATTR_LUCK:				level = nLevel / 8 + 15;					break;		//幸运
			case eEquipAttr.ATTR_GETGOLD:			level = 0.05f;									break;		//金币加成
			case eEquipAttr.ATTR_GETEXP:			level = 0.05f;									break;		//经验加成
			// The skill level bonus reaches its cap of 3 at level 1000, so MapDropEquip's Hallows
			// sit at the cap. Attributes not listed in this switch keep base 0.
			case eEquipAttr.ATTR_SKILLLEVEL:
				level = 1f + nLevel * 0.002f;
				if (level > 3)
				{
					level = 3;
				}
				break;
			case eEquipAttr.ATTR_MAXHP_PERCENT:		level = 0.02f + nLevel * 0.00002f;			break;		//生命
			case eEquipAttr.ATTR_MAXMP_PERCENT:		level = 0.02f + nLevel * 0.00002f;			break;		//魔法
			case eEquipAttr.ATTR_ATTACK_PERCENT:	level = 0.02f + nLevel * 0.00002f;			break;		//攻击
			case eEquipAttr.ATTR_DEFENCE_PERCENT:	level = 0.02f + nLevel * 0.00002f;			break;		//防御
			case eEquipAttr.ATTR_STRENGTH_PERCENT:	level = 0.018f + nLevel * 0.00002f;		break;		//力量
			case eEquipAttr.ATTR_AGILITY_PERCENT:	level = 0.015f + nLevel * 0.000015f;		break;		//敏捷
			case eEquipAttr.ATTR_INTELLIGENCE_PERCENT:level = 0.02f + nLevel * 0.000025f;		break;		//智力
			case eEquipAttr.ATTR_HPRECOVER_PERCENT:	level = 0.001f + nLevel * 0.000001f;		break;		//生命
			case eEquipAttr.ATTR_MPRECOVER_PERCENT: level = 0.0005f + nLevel * 0.0000005f;		break;		//魔法
			case eEquipAttr.ATTR_RENZU_REDUCE:
			case eEquipAttr.ATTR_JINGLING_REDUCE:
			case eEquipAttr.ATTR_AIREN_REDUCE:
			case eEquipAttr.ATTR_SHOUREN_REDUCE:
			case eEquipAttr.ATTR_WANGLING_REDUCE:
			case eEquipAttr.ATTR_CHONGZU_REDUCE:
			case eEquipAttr.ATTR_EMO_REDUCE:
			case eEquipAttr.ATTR_LONGZU_REDUCE:
			case eEquipAttr.ATTR_BIANYI_REDUCE:
			case eEquipAttr.ATTR_KUILEI_REDUCE: 
														level = 0.01f;									break;
			case eEquipAttr.ATTR_RENZU_ADD:
			case eEquipAttr.ATTR_JINGLING_ADD:
			case eEquipAttr.ATTR_AIREN_ADD:
			case eEquipAttr.ATTR_SHOUREN_ADD:
			case eEquipAttr.ATTR_WANGLING_ADD:
			case eEquipAttr.ATTR_CHONGZU_ADD:
			case eEquipAttr.ATTR_EMO_ADD:
			case eEquipAttr.ATTR_LONGZU_ADD:
			case eEquipAttr.ATTR_BIANYI_ADD:
			case eEquipAttr.ATTR_KUILEI_ADD:			level = 0.05f;									break;
		}

		//符文变更属性Ver2.0，此处为装备附加属性调整。
		int equipAttrFuwenValue = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipAttrAdd);
		// The rune value scales every base by 1 + value / TenKPercentNum, so a value of half
		// TenKPercentNum multiplies by 1.5.
		level = level * (1.0f + equipAttrFuwenValue / (float)eProgressNum.TenKPercentNum);

		return level;
	}

	//装备
	public bool DoEquip(ItemData itemData, byte byEquipPos)
	{
		if (itemData == null)
		{
			return false;
		}
		// 非装备或此装备不能装备,当属装备类型即为装备位置
		if (itemData.ItemID / 10000000 == (int)eGoodsType.Item)
		{
			// Ordinary items are rejected by category, and equipment must also have a template.
			return false;
		}
		EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemData.ItemID);
		if (content == null)
		{
			return false;
		}

		// Each type fits only its own slot, except rings, which accept Ring or Ring2.
		switch ((eEquipType)content.EquipType)
		{
			case eEquipType.Head:
				{
					//头不能放不是头的地方
					if (byEquipPos != (byte)eEquipType.Head)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000069), Color.red);
						return false;
					}
				}
				break;
			case eEquipType.Necklace:
				{
					if (byEquipPos != (byte)eEquipType.Necklace)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000069), Color.red);
						return false;
					}
				}
				break;
			case eEquipType.Ring:
				{
					if (byEquipPos != (byte)eEquipType.Ring && byEquipPos != (byte)eEquipType.Ring2)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000069), Color.red);
						return false;
					}
				}
				break;
			case eEquipType.Foot:
				{
					if (byEquipPos != (byte)eEquipType.Foot)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000069), Color.red);
						return false;
					}
				}
				break;
			case eEquipType.Hallows:
				{
					if (byEquipPos != (byte)eEquipType.Hallows)
					{
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000069), Color.red);
						return false;
					}
				}
				break;
		}

		//检查本体等级
		if (content.UseLevel > SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level)
		{
			// Equipment above the avatar's level is refused with a tip naming the required level.
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000068u, new object[]{ content.UseLevel }), Color.red);
			return false;
		}

		//当前要替换的null或者物品
		ItemData TargetData = GetEquip(byEquipPos);

		// From here on the swap is in progress. The new piece leaves the bag with its key kept,
		// because it lives on in the worn list.
		AvatarData CBaseData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		RemoveItem(itemData, true, false);   //保留key

		// 如果位置有装备则删除这个

		if (TargetData != null)
		{
			// The old piece's replace-skill is reverted while it is still in the worn list.
			// RevertEquipSpecial skips it by key, and the new piece is not yet worn, so it is not
			// counted.
			RevertEquipSpecial(TargetData);
			CBaseData.AddItem(TargetData);
			CBaseData.RemoveEquip(TargetData);
		}

		Color color = Common.GetQualityColor(itemData.Quality);
		// Builds the same [RRGGBB]name[-] colour tag as UseItem.
		string strName = "[" + ((int)(color.r * 255)).ToString("X2") + ((int)(color.g * 255)).ToString("X2") + ((int)(color.b * 255)).ToString("X2") + "]" + Common.GetText(content.Name) + "[-]";
		SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000070u, new object[]{ strName }));

		// The new special is applied after the old one is reverted, so a shared special ends up
		// applied rather than undone.
		ReplaceEquipSpecial(itemData);
		// Pos takes the slot index only after leaving the bag, and then the piece joins the worn
		// list.
		itemData.Pos = byEquipPos;
		CBaseData.AddEquip(itemData);
		itemData.IsNew = false;

		// 更新人物基础属性
		AvatarDataManager.GetInst().UpdateAvatarCard();

		//UI变化
		if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
		{
			// The panel replaces the new piece's bag cell with the old one, which may be null when
			// the slot was empty.
			SingletonObject<PlayerInfoMediator>.GetInst().DoEquip(itemData);
			SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.ReplaceItem(itemData, TargetData);
			SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();
		}
		// In battle the avatar must rebuild its equipment skills at once, because worn specials
		// changed.
		if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
		{
			SingletonObject<Avatar>.GetInst().UpdateEquipExtraSkill();
		}

		return true;
	}

	//卸下装备
	public bool UnEquip(ItemData itemData)
	{
		if (itemData == null)
		{
			return false;
		}
		// 非装备或此装备不能装备
		EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemData.ItemID);

		// There is no bag capacity check, so unequipping can push the bag past GetMaxBagNum.
		if (content == null)
		{
			return false;
		}

		// The slot is captured first because AddEquip resets Pos to 0, and the panel still needs
		// the old slot to clear it.
		int UnloadItemPos = itemData.Pos;

		AvatarData CBaseData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;

		RevertEquipSpecial(itemData);
		//加入到背包里
		AddEquip(itemData);

		// Like DoEquip, the skill is reverted while the piece is still counted as worn, then the
		// piece is added to the bag and only then dropped from the worn list.
		CBaseData.RemoveEquip(itemData);

		// 更新人物基础属性
		AvatarDataManager.GetInst().UpdateAvatarCard();

		//UI变化
		if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
		{
			SingletonObject<PlayerInfoMediator>.GetInst().RemoveEquip(UnloadItemPos);

			SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.SetItem(itemData);

			SingletonObject<PlayerInfoMediator>.GetInst().UpdateHpAndMp();
		}

		if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
		{
			SingletonObject<Avatar>.GetInst().UpdateEquipExtraSkill();
		}
		return true;
	}

	//卸下装备后技能的恢复
	private void RevertEquipSpecial(ItemData data)
	{
		EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
		if (content == null)
		{
			return;
		}

		if (content.EquipType != (int)eEquipType.Hallows)
		{
			int skillID = data.ExtraSkill;

			if (skillID != 0)
			{
				// Another worn non-Hallows piece with the same extra skill keeps the replacement
				// active, so only the last piece removed swaps the skill back.
				List<ItemData> dataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;

				for (int i = 0, iMax = dataList.Count; i < iMax; i++)
				{
					// Pieces are told apart by key string, so the piece being removed never counts
					// as one of the others.
					if (dataList[i].gameDataStr == data.gameDataStr)
					{
						continue;
					}
					EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(dataList[i].ItemID);
					if (equipContent == null)
					{
						continue;
					}

					if (equipContent.EquipType == (int)eEquipType.Hallows)
					{
						continue;
					}

					if (dataList[i].ExtraSkill == skillID)
					{
						//还有佩戴其他该装备 不处理
						return;
					}
				}

				//没有其他替换的装备了则重置技能
				EquipSpecialContent equipSpecialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
				if (equipSpecialContent != null)
				{
					if (equipSpecialContent.SpecialType == (int)eEquipSpecialType.ReplaceSkill)
					{
						// Reverses ReplaceEquipSpecial by swapping the arguments, restoring the
						// first argument's skill in place of the second's.
						SingletonObject<SkillManager>.GetInst().ReplaceSkill(equipSpecialContent.SpecialArgs[1], equipSpecialContent.SpecialArgs[0]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors RevertEquipSpecial for a piece being put on. For a non-Hallows piece whose extra
	/// skill is a ReplaceSkill special, it swaps the skill in the first argument for the one in the
	/// second. Every other piece changes nothing.
	/// </summary>
	private void ReplaceEquipSpecial(ItemData data)
	{
		EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
		if (content == null)
		{
			return;
		}

		if (content.EquipType != (int)eEquipType.Hallows)
		{
			int skillID = data.ExtraSkill;

			if (skillID != 0)
			{
				EquipSpecialContent equipSpecialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
				if (equipSpecialContent != null)
				{
					if (equipSpecialContent.SpecialType == (int)eEquipSpecialType.ReplaceSkill)
					{
						SingletonObject<SkillManager>.GetInst().ReplaceSkill(equipSpecialContent.SpecialArgs[0], equipSpecialContent.SpecialArgs[1]);
					}
				}
			}
		}
	}

	public int BuyPrice(ItemData itemData)
	{
		if (itemData == null)
		{
			return 0;
		}

		// The price is a base cost put through two tarot passes. The second pass works on the cost
		// the first one already changed, and the result is clamped at 0.
		int nCost = GetBaseBuyPrice(itemData);
		//塔罗牌浮动系数
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(nCost, eTarotEffectType.ShopItemPrice, true);
		nCost += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(nCost, eTarotEffectType.ShopItemPrice, false);
		nCost += tarotModifyF;
		if (nCost < 0)
		{
			nCost = 0;
		}
		return nCost;
	}

	public int SellPrice(ItemData data)
	{
		if (data == null)
		{
			return 0;
		}
		// One fifth of the base price with integer division, so 2400 sells for 480 and 4 sells for
		// 0. Tarot cards do not affect selling.
		return GetBaseBuyPrice(data) / 5;
	}

	private int GetBaseBuyPrice(ItemData itemData)
	{
		int nCost = 100;
		int cItemId = itemData.ItemID;
		if (cItemId / 10000000 == (int)eGoodsType.Equip)
		{
			// Equipment price is level × quality byte × attribute count × 100. For example, level
			// 20, quality value 3 and 4 attributes give 24000. An attribute count of 0 makes the
			// price 0.
			nCost = itemData.EquipLevel * itemData.Quality * itemData.ItemAttrCount * 100;
		}
		else if (cItemId / 10000000 == (int)eGoodsType.Item)
		{
			ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(cItemId);
			if (content != null)
			{
				// Items use the table's BasePrice. Unknown IDs and other categories keep the
				// default 100.
				nCost = content.BasePrice;
			}
		}
		return nCost;
	}

	//购买物品
	public void BuyItem(int pos)
	{
		List<ItemData> shopList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ShopData;
		foreach (ItemData ele in shopList)
		{
			// Removes only the first shop entry at that slot. No payment or bag change happens
			// here.
			if (ele.Pos == pos)
			{
				SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveShopItem(ele);
				break;
			}
		}
	}

	public long SellItem(ItemData itemData, bool bSave = true)
	{
		if (itemData == null)
		{
			return 0;
		}

		// Items without a key or with a zero price are not removed and earn 0.
		if (string.IsNullOrEmpty(itemData.gameDataStr))
		{
			return 0;
		}

		// The multiplication is done in long, so large stacks of costly items fit. The caller
		// receives the amount and credits the gold itself.
		long nAddMoney = SellPrice(itemData) * (long)itemData.Num;
		if (nAddMoney == 0)
		{
			return 0;
		}

		RemoveItem(itemData, bSave);
			
		return nAddMoney;
	}

	public void RefreshShop(bool auto = false)
	{
		AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		if (data == null)
		{
			return;
		}
		// An automatic refresh restarts both the stored countdown and the timer at 600 seconds. A
		// manual refresh leaves the timer running.
		if (auto)
		{
			data.LeftShopRefreshTime = 600;
			CTimerManager.GetInst().SetShopLeftTime(600f);
		}
		data.ClearShopItem();

		int cLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;

		// Three slots, each with a coin flip between random equipment at +200 luck and a random
		// map item. A slot stays empty when RandomCreateItem finds nothing.
		for (int i = 0; i < 3; i++)
		{
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				ItemData equip = CreateEquipExtra(cLevel, 200, 0, eDropBattleType.Shop);
				if (equip != null)
				{
					equip.Pos = (byte)i;
					data.AddShopItem(equip);
				}
			}
			else
			{
				ItemData item = RandomCreateItem(cLevel);
				if (item != null)
				{
					item.Pos = (byte)i;
					data.AddShopItem(item);
				}
			}
		}
	}

	public void RefreshSecretShop(bool resetTime = true)
	{
		AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		// The old items are cleared before anything else, so an empty table leaves the secret shop
		// empty.
		data.ClearSecretShopItem();
		if (resetTime)
		{
			CTimerManager.GetInst().SerSecretShopLeftTime(3600f);
			SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSecretShopTime = 3600;
		}
		int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
		Dictionary<int, SecretShopContent> dict = HolderManager.m_SecretShopHolder.GetDict();
		List<int> indexList = new List<int>();
		// Three independent indexes into the table. A repeated index creates two entries from one
		// template at different slots.
		for (int i = 0; i < 3; i++)
		{
			int randomNum = UnityEngine.Random.Range(0, dict.Count);
			indexList.Add(randomNum);
		}

		int index = 0;
		
		// Walks the dictionary in enumeration order, and each template matches the slots whose
		// drawn index equals its position.
		using (Dictionary<int, SecretShopContent>.Enumerator enumerator = dict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, SecretShopContent> kvp = enumerator.Current;
				for (int i = 0; i < 3; i++)
				{
					if (indexList[i] == index)
					{
						SecretShopData temp = new SecretShopData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.SecretShopItem));
						temp.ShopID = kvp.Key;
						// For items, ItemList holds an item ID and a count.
						if (kvp.Value.ItemType == (int)eSecretShopItemType.Item)
						{
							ItemData item = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
							item.ItemID = kvp.Value.ItemList[0];
							item.Num = kvp.Value.ItemList[1];
							item.IsNew = false;
							item.Pos = (byte)i;
							temp.ShopItemData = item;
						}
						else if (kvp.Value.ItemType == (int)eSecretShopItemType.Equip)
						{
							// For equipment, ItemList[0] is passed as an equipment type and
							// ItemList[1] as a quality, so the actual template comes from
							// CreateEquip's level search.
							ItemData equip = CreateEquip(kvp.Value.ItemList[0], (eItemQuality)kvp.Value.ItemList[1], level, eDropBattleType.Shop);
							equip.Pos = (byte)i;
							temp.ShopItemData = equip;
						}
						data.AddSecretShopItem(temp);
					}
				}
				index++;
			}
		}

	}

	public int GetSecretPrice(SecretShopContent content)
	{
		if (content == null)
		{
			return 0;
		}
		int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
		if(content.ItemType == (int)eSecretShopItemType.Item)
		{
			return content.ItemPrice;
		}
		else if (content.ItemType == (int)eSecretShopItemType.Equip)
		{
			// Equipment price grows every 10 levels. For example, level 35 gives level / 10 + 1 =
			// 4 times the listed price.
			return content.ItemPrice * (level / 10 + 1);
		}
		return 0;
	}

	public void BuySecretItem(int pos)
	{
		List<SecretShopData> shopList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretShopData;

		foreach (SecretShopData ele in shopList)
		{
			// Shop entries are matched by the position of their stored item. The first match is
			// removed and no payment happens here.
			if (ele.ShopItemData.Pos == pos)
			{
				SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveSecretShopItem(ele);
				break;
			}
		}
	}

	//刷新赞助商商店
	public void RefreshSponsorShop(bool resetTime = true)
	{
		// Same slot scheme as RefreshSecretShop, but kept in ForverData with its own one-hour
		// timer and key source.
		ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
		data.ClearSponsorShopItem();
		if (resetTime)
		{
			CTimerManager.GetInst().SerSponsorShopLeftTime(3600f);
			SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftSponsorShopTime = 3600;
		}
		int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
		Dictionary<int, SponsorShopContent> dict = HolderManager.m_SponsorShopHolder.GetDict();
		List<int> indexList = new List<int>();
		for (int i = 0; i < 3; i++)
		{
			int randomNum = UnityEngine.Random.Range(0, dict.Count);
			indexList.Add(randomNum);
		}

		int index = 0;
		
		using (Dictionary<int, SponsorShopContent>.Enumerator enumerator = dict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, SponsorShopContent> kvp = enumerator.Current;
				for (int i = 0; i < 3; i++)
				{
					if (indexList[i] == index)
					{
						SponsorShopData temp = new SponsorShopData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.SponsorShopData));
						temp.ShopID = kvp.Key;
						if (kvp.Value.ItemType == (int)eSecretShopItemType.Item)
						{
							ItemData item = new ItemData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
							item.ItemID = kvp.Value.ItemList[0];
							item.Num = kvp.Value.ItemList[1];
							item.IsNew = false;
							item.Pos = (byte)i;
							temp.ShopItemData = item;
						}
						else if (kvp.Value.ItemType == (int)eSecretShopItemType.Equip)
						{
							ItemData equip = CreateEquip(kvp.Value.ItemList[0], (eItemQuality)kvp.Value.ItemList[1], level, eDropBattleType.Shop);
							equip.Pos = (byte)i;
							temp.ShopItemData = equip;
						}
						// Entries are added with saving off and written together by
						// SaveSponsorShopItem below.
						data.AddSponsorShopItem(temp,false);
					}
				}
				index++;
			}
		}
		data.SaveSponsorShopItem();
	}

	public int GetSponsorPrice(SponsorShopContent content)
	{
		if (content == null)
		{
			return 0;
		}
		int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
		if (content.ItemType == (int)eSecretShopItemType.Item)
		{
			return content.ItemPrice;
		}
		else if (content.ItemType == (int)eSecretShopItemType.Equip)
		{
			return content.ItemPrice * (level / 10 + 1);
		}
		return 0;
	}

	public void BuySponsorItem(int pos)
	{
		List<SponsorShopData> shopList = SingletonObject<AvatarDataManager>.GetInst().ForverData.SponsorShopData;

		foreach (SponsorShopData ele in shopList)
		{
			if (ele.ShopItemData.Pos == pos)
			{
				SingletonObject<AvatarDataManager>.GetInst().ForverData.RemoveSponsorShopItem(ele);
				break;
			}
		}
	}

	//仓库相关
	public int GetDepotEmptyPos(int nCurrPage, int getinItemID)
	{
		int nRetEmptyPos = -1;

		if (getinItemID / 10000000 == (int)eGoodsType.Equip)
		{
			//寻找一个可以装备的格子
			for (int i = nCurrPage * 16, iMax = (nCurrPage + 1) * 16; i < iMax; i++)
			{
				// A depot page has 16 slots, so page 2 covers slots 32 to 47. Equipment takes the
				// first empty slot, or -1 when the page is full.
				ItemData data = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetDepotItem(i);
				if (data == null)
				{
					if (nRetEmptyPos == -1)
					{
						nRetEmptyPos = i;
					}
				}
			}
		}
		else if (getinItemID / 10000000 == (int)eGoodsType.Item)
		{
			//寻找一格可叠加的格子  如果没有空格 找一格可以继续放的格子
			ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(getinItemID);
			if (content == null)
			{
				return -1;
			}
			// An item with an unknown ID returns -1 before the page is scanned.
			for (int i = nCurrPage * 16, iMax = (nCurrPage + 1) * 16; i < iMax; i++)
			{
				ItemData temp = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetDepotItem(i);
				if (temp == null)
				{
					if (nRetEmptyPos == -1)
					{
						nRetEmptyPos = i;
					}
				}
				else if (temp.ItemID == getinItemID && content.Sort != 10)
				{
					// A slot already holding the same ID is preferred over an empty slot, unless
					// the item's sort is 10. The stack limit is not checked.
					return i;
				}
			}
		}
		return nRetEmptyPos;
	}

	public void GetInItem(ItemData data, int pos)
	{
		List<ItemData> dataList = SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotList;

		// Empty slot: move the object in with its key kept. Different key: merge the count into
		// the existing stack and delete the bag entry. Same key: the object is already there, so
		// only the bag entry goes.
		ItemData itemData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetDepotItem(pos);
		//第一种情况：直接放入
		if (itemData == null)
		{
			RemoveItem(data, true, false);
			data.Pos = pos;
			SingletonObject<AvatarDataManager>.GetInst().ForverData.AddDepot(data);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.SetDepotItem(data);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveItem(data);
		}
		//第二种情况：合并放入 把原来的数量叠加 然后删除背包那条
		else if (itemData.gameDataStr != data.gameDataStr)
		{
			// In the merge case the bag entry is removed with its key deleted, because the count
			// now lives in the depot stack.
			itemData.Num += data.Num;
			RemoveItem(data);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveItem(data);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.SetDepotItem(itemData);
		}
		//第三种情况：相同的key 删除背包那条
		else
		{
			RemoveItem(data);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveItem(data);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.SetDepotItem(itemData);
		}
	}

	public void GetOutItem(ItemData data)
	{
		if (data == null)
		{
			return;
		}

		//寻找一个存放的格子
		int nEmpty = data.Pos;
		//删除仓库里的格子
		SingletonObject<AvatarDataManager>.GetInst().ForverData.RemoveDepot(nEmpty);

		// The depot slot is emptied by the item's old Pos before that Pos is reset to 0 for the
		// bag.
		data.Pos = 0;

		// AddItem(ItemData) applies the bag's merge rules, so the object shown can be an existing
		// stack. The depot slot is cleared in the UI only when something was returned.
		ItemData show = AddItem(data);

		//界面显示
		if (show != null)
		{
			SingletonObject<DepotMediator>.GetInst().DepotPanel.SetItem(show);
			SingletonObject<DepotMediator>.GetInst().DepotPanel.RemoveDepotItem(nEmpty);
		}
	}

	public int GetDepotPagePrice()
	{
		int index = SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotPage;
		int nPrice = 0;
		// Expanding costs 200 for page index 0, 500 for 1, 800 for 2 and 1000 from 3 onward.
		if (index <= 0)
		{
			nPrice = 200;
		}
		else if (index <= 1)
		{
			nPrice = 500;
		}
		else if (index <= 2)
		{
			nPrice = 800;
		}
		else
		{
			nPrice = 1000;
		}
		return nPrice;
	}

	//重铸一条词缀
	public bool ChongzhuItem(ItemData data, ItemAttr attr)
	{
		if (data == null || attr == null)
		{
			return false;
		}

		// 没有重铸过则记录重铸的属性，否则 a.同属性不变  b.换属性 则返回 重铸完毕
		if (!String.IsNullOrEmpty(data.ChongzhuStr) && !data.ChongzhuStr.Equals(attr.gameDataStr))
		{
			// Only one attribute per piece can ever be reforged. ChongzhuStr records the first
			// attribute's key, and later calls for any other attribute are refused.
			return false;
		}

		EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
		if (content == null)
		{
			return false;
		}

		// Enchanted pieces, with FumoNum of 1 or more, cannot be reforged.
		if (data.FumoNum >= 1)
		{
			return false;
		}

		//先检查材料
		XilianContent xilianContent = SingletonObject<ItemManager>.GetInst().GetXilianContent(data);
		// The reforge row must exist, and every material is checked before any is spent, so a
		// shortfall costs nothing.
		if (xilianContent == null)
		{
			return false;
		}

		foreach (var item in xilianContent.NeedItem)
		{
			int nNum = SingletonObject<ItemManager>.GetInst().GetItemNum(item.list[0]);
			int needNum = item.list[1];
			if (needNum > nNum)
			{
				return false;
			}
		}

		//检查金币是否够
		int price = SingletonObject<ItemManager>.GetInst().GetChongzhuPrice(data);
		// Gold is also checked before any material is consumed.
		if (price > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
		{
			return false;
		}

		// Materials are consumed with saving off and then written once through SaveItem.
		foreach (var item in xilianContent.NeedItem)
		{
			CostItem(item.list[0], item.list[1], false);
		}

		SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();

		// 消耗金币
		SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);

		if (String.IsNullOrEmpty(data.ChongzhuStr))
		{
			data.ChongzhuStr = attr.gameDataStr;
		}

		float percent = 0;

		// The same attribute object is rerolled in place, both key and value, at the piece's level
		// and quality with no maximum forced. Its key string stays the same, so later reforges
		// still match ChongzhuStr.
		GetRandomAttr(ref attr, data.EquipLevel, data.Quality, content.EquipType, ref percent, true, false);

		// The reforge count raises the next GetChongzhuPrice.
		data.ChongzhuNum++;

		// 装备随机重置 区分逻辑 UI不区分
		SingletonObject<EquipRemakeMediator>.GetInst().ChongzhuSuccess(attr);
		return true;
	}

	//拆解装备
	public bool SplitEquip(ItemData data,bool save = true)
	{
		if (data == null)
		{
			return false;
		}
		// Without a matching row the piece is kept and the method still returns true.
		XilianContent content = GetXilianContent(data);
		if (content != null)
		{
			RemoveItem(data,save);    //拆解掉选定的装备
			SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.SplitItem[0], 0, content.SplitItem[1]);
			// The guaranteed reward is SplitItem[0] × SplitItem[1].
			AddItem(content.SplitItem[0], content.SplitItem[1]);
			int random = UnityEngine.Random.Range(0, (int)eProgressNum.TenKPercentNum);
			int nLuck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
			// The extra reward succeeds when the roll is below ExtraOdds × (1 + luck /
			// HundredPercentNum), so higher luck raises the effective odds proportionally.
			if (random < content.ExtraOdds * (1 + nLuck / (float)eProgressNum.HundredPercentNum))
			{
				foreach (var item in content.ExtraItems)
				{
					SingletonObject<HUDAwardMediator>.GetInst().ShowAward(item.list[0], 0, item.list[1]);
					AddItem(item.list[0], item.list[1]);
				}
			}
		}
		return true;
	}

	public void MultiSplit(List<ItemData> deleteList)
	{
		// Rewards are totalled per item ID first so each ID is added and announced once. Removals
		// run with saving off and SaveItem writes everything at the end.
		Dictionary<int, int> tempDict = new Dictionary<int, int>();
		for (int i = 0; i < deleteList.Count; i++)
		{
			XilianContent content = GetXilianContent(deleteList[i]);
			if (content != null)
			{
				RemoveItem(deleteList[i],false);    //拆解掉选定的装备
				if (tempDict.ContainsKey(content.SplitItem[0]))
				{
					tempDict[content.SplitItem[0]] += content.SplitItem[1];
				}
				else
				{
					tempDict.Add(content.SplitItem[0],content.SplitItem[1]);
				}
				int random = UnityEngine.Random.Range(0, (int)eProgressNum.TenKPercentNum);
				int nLuck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
				if (random < content.ExtraOdds * (1 + nLuck / (float)eProgressNum.HundredPercentNum))
				{
					foreach (var item in content.ExtraItems)
					{
						if (tempDict.ContainsKey(item.list[0]))
						{
							tempDict[item.list[0]] += item.list[1];
						}
						else
						{
							tempDict.Add(item.list[0],item.list[1]);
						}
					}
				}

			}
		}
		foreach (var kvp in tempDict)
		{
			SingletonObject<HUDAwardMediator>.GetInst().ShowAward(kvp.Key, 0, kvp.Value);
			AddItem(kvp.Key, kvp.Value);
		}
		SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();
	}

	//根据装备品质和等级获取拆解内容
	public XilianContent GetXilianContent(ItemData data)
	{
		Dictionary<int, XilianContent> dict = HolderManager.m_XilianHolder.GetDict();
		byte quality = data.Quality;
		int level = data.EquipLevel;
		int getLevel = 0;
		XilianContent retContent = null;
		foreach (var item in dict)
		{
			// Picks the row with the same quality and the highest Level not above the piece's
			// level. For example, levels 1, 20 and 40 with EquipLevel 35 give 20. Rows with Level
			// 0 are never chosen because the comparison with getLevel is strict.
			if (item.Value.Quality == quality && item.Value.Level <= level && item.Value.Level > getLevel)
			{
				getLevel = item.Value.Level;
				retContent = item.Value;
			}
		}

		return retContent;
	}

	//获取装备刷新的价格 塔罗牌的修正
	public int GetRefreshGold()
	{
		int tempCost = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level * 50;
		double retPrice = 0;
		//塔罗牌浮动系数
		retPrice = tempCost + SingletonObject<TarotManager>.GetInst().GetTarotAttr(tempCost, eTarotEffectType.RefreshPrice, true);
		// The base is level × 50, so level 30 gives 1500. The two tarot passes follow, the second
		// applied to the first result, and the total is clamped at 0.
		double temp2 = SingletonObject<TarotManager>.GetInst().GetTarotAttr(retPrice, eTarotEffectType.RefreshPrice, false);
		retPrice += temp2;
		if (retPrice < 0)
		{
			retPrice = 0;
		}
		return (int)retPrice;
	}

	//获取重铸价格
	public int GetChongzhuPrice(ItemData data)
	{
		int tempCost = GetBaseBuyPrice(data);

		// Each reforge raises the cost. Base 24000 with two earlier reforges gives 24000 × 3 × 2 =
		// 144000 before tarot and rune changes.
		int percent = tempCost * (data.ChongzhuNum + 1) * 2;
		//塔罗牌浮动系数
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(percent, eTarotEffectType.EquipStrengthPrice,true);
		percent += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(percent, eTarotEffectType.EquipStrengthPrice, false);
		percent += tarotModifyF;

		//符文修正
		int nValue = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.EquipRemakeCost);
		// The EquipRemakeCost rune scales the price by 1 + value / TenKPercentNum, and the result
		// is truncated.
		percent = (int)(percent * (1.0f + nValue / (float)eProgressNum.TenKPercentNum));

		if (percent < 0)
		{
			percent = 0;
		}

		//上限
		if (percent > 100000000)
		{
			// The price is clamped to the range 0 to 100000000.
			percent = 100000000;
		}
		return percent;
	}

	//获取附魔材料
	public int GetFumoMaterial(int equipID)
	{
		EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(equipID);
		if (equip != null)
		{
			switch ((eEquipType)equip.EquipType)
			{
				case eEquipType.Head:
					return 49000012;
				case eEquipType.Foot:
					return 49000013;
				case eEquipType.Necklace:
					return 49000014;
				case eEquipType.Ring:
					return 49000015;
			}
		}
		// Equipment types outside the four slots, and unknown IDs, return 0, which FumoEquip
		// reports as -1.
		return 0;
	}
	//获取附魔价格
	public int GetFumoPrice()
	{
		// The enchant price starts from a fixed base and then goes through the same two tarot
		// passes and clamp at 0 as the other prices.
		int minPrice = 1000000;
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(minPrice, eTarotEffectType.EquipStrengthPrice, true);
		minPrice += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(minPrice, eTarotEffectType.EquipStrengthPrice, false);
		minPrice += tarotModifyF;
		if (minPrice < 0)
		{
			minPrice = 0;
		}
		return minPrice;
	}

	//附魔 返回值 0- 成功 -1 -无对应材料 -2 -材料不足 -3 -金币不足 -4 -数据错误 -5 -达到附魔大师
	public int FumoEquip(ItemData data)
	{
		if (data == null)
		{
			return -4;
		}

		int fumoMaterial = GetFumoMaterial(data.ItemID);
		if (fumoMaterial == 0)
		{
			return -1;
		}
		// One material is needed per enchant. The checks run in the order material, count limit
		// and gold, so the first failure decides the code returned.
		if (GetItemNum(fumoMaterial) <= 0)
		{
			return -2;
		}

		int fumoNum = data.FumoNum;
		if (fumoNum >= 10)
		{
			return -5;
		}
		int fumoPrice = GetFumoPrice();
		if (fumoPrice > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
		{
			return -3;
		}

		// Material and gold are spent only after every check has passed.
		CostItem(fumoMaterial, 1);

		// 消耗金币
		SingletonObject<AvatarDataManager>.GetInst().AddGold(-fumoPrice);

		float FumoModify = 1.05f;
		// Each enchant multiplies every attribute by 1.05, so ten enchants compound to about 1.63
		// times the original values.
		for (int i = 0, iMax = data.ItemAttrCount; i < iMax; i++)
		{
			ItemAttr attr = data.GetItemAttr(i);
			attr.Value = attr.Value * FumoModify; 
		}

		// 装备随机重置 区分逻辑 UI不区分
		SingletonObject<EquipRemakeMediator>.GetInst().FumoSuccess();

		// The count is capped at 10 by the check above and also blocks reforging through
		// ChongzhuItem.
		data.FumoNum = (byte)(fumoNum + 1);

		return 0;
	}

	//获取打孔费用
	public int GetHolePrice(ItemData data)
	{
		// The cost is the piece's level × 2000 with the usual two tarot passes. For example, level
		// 25 gives 50000 before tarot.
		int baseCost = data.EquipLevel * 2000;
		//塔罗牌浮动系数
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, true);
		baseCost += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, false);
		baseCost += tarotModifyF;
		if (baseCost < 0)
		{
			baseCost = 0;
		}

		return baseCost;
	}
	//获取镶嵌花费
	public int GetInlayPrice(ItemData data)
	{
		// Level × 1000, with the same tarot passes and clamp.
		int baseCost = data.EquipLevel * 1000;
		//塔罗牌浮动系数
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, true);
		baseCost += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, false);
		baseCost += tarotModifyF;
		if (baseCost < 0)
		{
			baseCost = 0;
		}

		return baseCost;
	}
	//获取拆卸花费
	public int GetRemovePrice(ItemData data)
	{
		// Level × 1000 with the two tarot passes, and here the result is returned without the
		// clamp at 0.
		int baseCost = data.EquipLevel * 1000;
		//塔罗牌浮动系数
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, true);
		baseCost += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, false);
		baseCost += tarotModifyF;
		return baseCost;
	}
	
	public int GetHechengPrice(ItemData data)
	{
		int id = data.ItemID;
		int baseCost = 0;
		ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(id);
		if (content != null)
		{
			// Only Purple and Gold rows have a base cost, and any other quality starts at 0 before
			// tarot.
			if (content.Quality == (byte)eItemQuality.Purple)
			{
				baseCost = 50000;
			}
			else if (content.Quality == (byte)eItemQuality.Gold)
			{
				baseCost = 200000;
			}
		}
		//塔罗牌浮动系数
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, true);
		baseCost += (int)tarotModify;
		int tarotModifyF = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(baseCost, eTarotEffectType.EquipStrengthPrice, false);
		baseCost += tarotModifyF;
		if (baseCost < 0)
		{
			baseCost = 0;
		}
		
		return baseCost;
	}

	//获取合成概率设置
	public int GetHechengOdds(int sum)
	{
		int sumOdd = 0;
		// Sums of 1 to 5 map to 5, 15, 23, 29 and 35 percent. Any other value starts at 0.
		if (sum == 1)
		{
			sumOdd = 5;
		}
		else if (sum == 2)
		{
			sumOdd = 15;
		}
		else if (sum == 3)
		{
			sumOdd = 23;
		}
		else if (sum == 4)
		{
			sumOdd = 29;
		}
		else if (sum == 5)
		{
			sumOdd = 35;
		}
		//塔罗牌浮动系数 概率 0 -100 0 - 10000
		double tarotModify = SingletonObject<TarotManager>.GetInst().GetTarotAttr(sumOdd, eTarotEffectType.JewelOdds, true);
		// The rune value is divided by HundredPercentNum to bring it to the percent scale before
		// being added.
		double temp2 = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.JewelOddsAdd) / (float)eProgressNum.HundredPercentNum;
		sumOdd = (int)(sumOdd + tarotModify + temp2);
		// The result is clamped to 0–100 after truncation.
		if (sumOdd > 100)
		{
			sumOdd = 100;
		}
		if (sumOdd < 0)
		{
			sumOdd = 0;
		}
		return sumOdd;
	}

	//判断背包内是否格子不够
	public bool IsBagFull(int itemID)
	{
		List<ItemData> currItems = ItemManager.GetInst().GetShowItemList();
		// Fullness is measured on GetShowItemList, so sorts left out of that list never take up
		// capacity.
		if (itemID / 10000000 == (int)eGoodsType.Equip)
		{
			if (currItems.Count >= ItemManager.GetInst().GetMaxBagNum())
			{
				return true;
			}
		}
		else if (itemID / 10000000 == (int)eGoodsType.Item)
		{
			// At capacity, whether an item fits depends on its sort and whether its ID is already
			// in the visible list. The stack limit is not checked.
			if (currItems.Count >= ItemManager.GetInst().GetMaxBagNum())
			{
				ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
				if (content != null)
				{
					// Map items are always refused at capacity because they never stack.
					if (content.Sort == (int)eItemSort.Map)
					{
						return true;
					}
					// Materials are left out of the visible list, so they always fit.
					if (content.Sort == (int)eItemSort.Material)
					{
						return false;
					}
					// Other items fit at capacity only when an entry with the same ID is already
					// in the visible list to stack onto.
					bool hasthis = false;
					for (int i = 0, iMax = currItems.Count; i < iMax; i++)
					{
						if (currItems[i].ItemID == itemID)
						{
							hasthis = true;
							break;
						}
					}
					if (!hasthis)
					{
						return true;
					}
				}
			}
		}
		else if (itemID == 0)
		{
			// For ID 0 the question is whether the visible bag has reached its maximum.
			if (currItems.Count >= ItemManager.GetInst().GetMaxBagNum())
			{
				return true;
			}
		}
		return false;
	}

	public List<ItemData> GetShowItemList()
	{
		List<ItemData> DataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
		List<ItemData> retList = new List<ItemData>();
		for (int i = 0; i < DataList.Count; i++)
		{
			int nItemID = DataList[i].ItemID;
			if (nItemID / 10000000 == (int)eGoodsType.Item)
			{
				ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(nItemID);
				// Sort 1 and Material items are left out, so they do not count against
				// GetMaxBagNum in IsBagFull or in UseItem's GetAllItem check.
				if (content != null && (content.Sort == 1 || content.Sort == (int)eItemSort.Material))
				{
					continue;
				}
			}
			retList.Add(DataList[i]);
		}
		return retList;
	}

	public void RandomMap(ItemData data)
	{
		// Equipment and null are ignored. Only map-sort items receive rolled attributes.
		if (data == null || data.ItemID / 10000000 == eGoodsType.Equip.GetHashCode())
		{
			return;
		}

		ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
		if (itemContent == null)
		{
			return;
		}
		if (itemContent.Sort != (int)eItemSort.Map)
		{
			return;
		}

		int buffNum = 0;
		// Map quality sets the buff count: Normal 2, Green 3, Blue 4, Purple 5, Gold 6, DarkGold
		// 7, Red 8. Other qualities get 0.
		switch ((eItemQuality)itemContent.Quality)
		{
			case eItemQuality.Normal:
				buffNum = 2;
				break;
			case eItemQuality.Green:
				buffNum = 3;
				break;
			case eItemQuality.Blue:
				buffNum = 4;
				break;
			case eItemQuality.Purple:
				buffNum = 5;
				break;
			case eItemQuality.Gold:
				buffNum = 6;
				break;
			case eItemQuality.DarkGold:
				buffNum = 7;
				break;
			case eItemQuality.Red:
				buffNum = 8;
				break;
		}

		Dictionary<int, MapBuffContent> dict = HolderManager.m_MapBuffHolder.GetDict();
		List<MapBuffContent> buffList = new List<MapBuffContent>();
		List<byte> groupList = new List<byte>();

		// Buffs below the map's quality are filtered out, but their groups are still recorded. A
		// drawn group can therefore hold nothing eligible.
		using (Dictionary<int, MapBuffContent>.Enumerator enumerator = dict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, MapBuffContent> kvp = enumerator.Current;
				if (kvp.Value.BuffOrDebuff == 1)
				{
					continue;
				}
				if (kvp.Value.MinQuality <= itemContent.Quality)
				{
					buffList.Add(kvp.Value);
				}
				if (!groupList.Contains(kvp.Value.Group))
				{
					groupList.Add(kvp.Value.Group);
				}
			}
		}

		float sumWeights = 0;
		List<MapBuffContent> list = new List<MapBuffContent>();
		for (int i = 0; i < buffNum; i++)
		{
			list.Clear();
			//挑选分组
			int tempIndex = UnityEngine.Random.Range(0, groupList.Count);
			for (int j = 0, jMax = buffList.Count; j < jMax; j++)
			{
				if (buffList[j].Group == groupList[tempIndex])
				{
					list.Add(buffList[j]);
				}
			}
			//没有该组内容则 跳过出
			if (list.Count <= 0)
			{
				// An empty group is skipped without being removed, so that round adds no buff and
				// the same group can be drawn again.
				continue;
			}

			//排序 根据键值排到key较高的为第一个
			list.Sort(delegate(MapBuffContent A, MapBuffContent B) { return -(A.Key.CompareTo(B.Key)); });

			//随机到key较高的
			int odds = UnityEngine.Random.Range(0, (int)eProgressNum.TenKPercentNum);
			// Candidates are sorted by descending key and rolled with inclusive bands. For
			// example, odds 4000 then 6000 give the first entry rolls 0 to 4000.
			int randomPass = 0;
			MapBuffContent temp = null;
			for (int j = 0, jMax = list.Count; j < jMax; j++)
			{
				if (odds >= randomPass && list[j].Odds + randomPass >= odds)
				{
					temp = list[j];
					break;
				}
				randomPass += list[j].Odds;
			}

			// When no band covers the roll, the highest-key candidate is used.
			if (temp == null)
			{
				//如果没取到 则选择最高权重的
				temp = list[0];
			}

			ItemAttr newAttr = new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr));
			newAttr.Key = temp.Key;

			if (temp.AttrArgs.Count >= 2)
			{
				if (temp.AttrArgs[1] != 0)
				{
					// The value is rolled from the first argument up to the second, exclusive. The
					// weight is scaled by value / max, so AddWeights 10 with a range of 1 to 5 and
					// a roll of 3 adds 6.
					int nAttrValue = UnityEngine.Random.Range(temp.AttrArgs[0], temp.AttrArgs[1]);
					newAttr.Value = nAttrValue;
					sumWeights += temp.AddWeights * nAttrValue / (float)temp.AttrArgs[1];
				}
				else
				{
					newAttr.Value = temp.AttrArgs[0];
					sumWeights += temp.AddWeights;
				}
			}
			else
			{
				newAttr.Value = temp.AttrArgs[0];
				sumWeights += temp.AddWeights;
			}

			data.AddItemAttr(newAttr, false);

			// Removing the group means each group contributes at most one buff per map.
			groupList.RemoveAt(tempIndex);
		}
		// Second pass: the debuff entries are derived from the total weight of the buffs rolled
		// above.
		using (Dictionary<int, MapBuffContent>.Enumerator enumerator = dict.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, MapBuffContent> kvp = enumerator.Current;
				if (kvp.Value.BuffOrDebuff == 1)
				{
					if (kvp.Value.AttrType == 201 || kvp.Value.AttrType == 203)
					{
						ItemAttr newAttr = new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr));
						newAttr.Key = kvp.Key;
						// For these attribute types the value is weight × quality³. For example,
						// weight 6 on quality 3 gives 162.
						newAttr.Value = sumWeights * itemContent.Quality * itemContent.Quality * itemContent.Quality;
						data.AddItemAttr(newAttr, false);
					}
					else if (kvp.Value.AttrType == 202 || kvp.Value.AttrType == 204)
					{
						// These attribute types are added only once the weight reaches
						// NeedWeights, with value floor(weight / NeedWeights). For example, 25 /
						// 10 gives 2.
						if (sumWeights >= kvp.Value.NeedWeights)
						{
							ItemAttr newAttr = new ItemAttr(AvatarDataManager.GetGameDataString(data.gameDataStr, eGameDataType.ItemAttr));
							newAttr.Key = kvp.Key;
							newAttr.Value = (int)(sumWeights / kvp.Value.NeedWeights);
							data.AddItemAttr(newAttr, false);
						}
					}
				}
			}
		}

		// Every attribute above was added with saving off, so they are written to storage together
		// here.
		data.SaveItemAttr();
	}
}
