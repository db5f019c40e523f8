/*
 * Runs the rune features on top of the player's saved avatar data and the static item and rune
 * tables in HolderManager, and keeps no state of its own. RefreshShop spends diamonds, rolls three
 * runes into the avatar's rune shop and, when all three rolled qualities match, also grants them
 * as items. ActiveFuwen and ClearFuwen undo each other: one uses up a rune's red, green and blue
 * items to add the rune to the active list, and the other removes it, returns the three items and
 * charges GetClearCost. CheckFuwenEffect totals the active runes of one effect type, and
 * RefreshShop uses that total to widen the shop's level range.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Reached through GetInst like the other managers. Every method reads or writes the shared
/// AvatarDataManager and HolderManager singletons, so their data must be loaded before any call.
/// </summary>
public class FuwenManager : SingletonObject<FuwenManager>
{
    /// <summary>
    /// The refresh fee is a flat 50 diamonds, and no active rune or player state changes it.
    /// </summary>
    public int GetRefreshCost()
    {
        return 50;
    }

    /// <summary>
    /// Returns false without charging when diamonds fall short of the fee or no avatar data exists.
    /// After the fee is deducted and the shop cleared, the result only tells whether all three
    /// rolled qualities matched, so a false result can still mean the fee was spent and the shop
    /// refilled.
    /// </summary>
    public bool RefreshShop()
    {
        var tempCost = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();

        if (AvatarDataManager.GetInst().ForverData.Diamond < tempCost)
            return false;

        var tempData = AvatarDataManager.GetInst().MyAvatarData;
        if (tempData == null)
            return false;

        // The fee is taken before any runes are rolled, so the charge does not depend on what the
        // draw produces.
        AvatarDataManager.GetInst().AddDiamond(-tempCost);

        tempData.ClearFuwenShopItem();

        // Eligible runes lie between level 3 and a cap of 6 plus the summed FuwenShopLevel effect.
        // For example, one active rune with EffectArg 1 makes levels 3 to 7 eligible.
        var tempMaxLevel = 6;
        tempMaxLevel += CheckFuwenEffect(eFuwenType.FuwenShopLevel);

        var tempList = new List<ItemContent>();
        var tempDic = HolderManager.m_ItemHolder.GetDict();
        foreach (var temp in tempDic)
        {
            if (temp.Value.Sort != 5)
                continue;

            if (temp.Value.Level > tempMaxLevel)
                continue;

            if (temp.Value.Level < 3)
                continue;

            tempList.Add(temp.Value);
        }

        // Sorting by level, highest first, sets which candidate the slot loop tests first.
        tempList.Sort(delegate(ItemContent a, ItemContent b)
            {
                return -a.Level.CompareTo(b.Level);
            });

        int tempLastQua = -1;
        // isSame starts true, and only the second and third rolls can clear it, because the first
        // roll has no earlier quality to compare with.
        bool isSame = true;

        for (var i = 0; i < 3; i++)
        {
            var tempQua = UnityEngine.Random.Range(0, 3) + 1;   // 0-2 -> 1-3

            if (tempLastQua != -1 &&
                tempQua != tempLastQua)
                isSame = false;

            // Random.Range with int bounds excludes its upper bound, so the roll lies in 0 to
            // 9999.
            var tempRandom = UnityEngine.Random.Range(0, 10000);

            // The slot takes the first rune of the rolled quality, in level-descending order,
            // whose ExtraArg is at least the roll. With a roll of 4000, a level 6 rune with
            // ExtraArg 3000 is skipped and a level 5 rune with ExtraArg 8000 is taken. If no rune
            // passes, the slot stays empty.
            for (var j = 0; j < tempList.Count; ++j)
            {
                if (tempList[j].Quality != tempQua)
                    continue;

                if (tempList[j].ExtraArg >= tempRandom)
                {
                    var tempItemData = new ItemData(AvatarDataManager.GetGameDataString
                        (AvatarDataManager.GetInst().MyAvatarData.gameDataStr, eGameDataType.Item));
                    tempItemData.ItemID = tempList[j].Key;
                    tempItemData.Num = 1;
                    // Pos records the shop slot index 0 to 2 for the item drawn in this pass.
                    tempItemData.Pos = i;
                    tempItemData.IsNew = true;
                    tempData.AddFuwenShopItem(tempItemData);
                    break;
                }
            }

            tempLastQua = tempQua;
        }

        // 3个符文全品质一样是为功能-锯木厂开的后门。。。
        if (isSame)
        {
            // The grant reads FuwenShopData, which was cleared before the draw, so it holds only
            // this refresh's items and any empty slot adds nothing.
            var tempItemDatas = AvatarDataManager.GetInst().MyAvatarData.FuwenShopData;
            for (int i = 0, max = tempItemDatas.Count; i < max; ++i)
            {
                SingletonObject<ItemManager>.GetInst().AddItem(tempItemDatas[i]);
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(tempItemDatas[i].ItemID, 1);
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the smallest owned rune item ID above currItemID within the given quality, and wraps
    /// to the smallest one when none is higher. With owned IDs 101, 105 and 110, a current ID of
    /// 105 gives 110 and a current ID of 110 gives 101. It returns 0 when the player owns no rune
    /// of that quality.
    /// </summary>
    public int GetNextFuwen(byte fuwenType, int currItemID)
    {
        var temp = AvatarDataManager.GetInst().MyAvatarData.ItemData;

        // Owned rune items are grouped by their table Quality, and fuwenType is matched against
        // that quality key.
        var tempDic = new Dictionary<byte, List<ItemData>>();

        int tempID = 0;
        for (int i = 0, max = temp.Count; i < max; ++i)
        {
            tempID = temp[i].ItemID;
            if (tempID / 10000000 == (int)eGoodsType.Equip)      // 道具id开头为3的包含克垒。
                continue;

            var tempIC = HolderManager.m_ItemHolder.GetStaticInfo(tempID);
            if (tempIC != null &&
                tempIC.Sort == 5)
            {
                if (tempDic.ContainsKey(tempIC.Quality))
                {
                    tempDic[tempIC.Quality].Add(temp[i]);
                }
                else
                {
                    var tempList = new List<ItemData>();
                    tempList.Add(temp[i]);
                    tempDic.Add(tempIC.Quality, tempList);
                }
            }
        }

        if (!tempDic.ContainsKey(fuwenType))
            return 0;
        else
        {
            var tempList = tempDic[fuwenType];

            tempList.Sort(delegate(ItemData a, ItemData b)
                {
                    return a.ItemID.CompareTo(b.ItemID);
                });

            tempID = 0;
            for (int i = 0, max = tempList.Count; i < max; ++i)
            {
                tempID = tempList[i].ItemID;
                // A strictly greater test means repeated entries with the same ID never return the
                // current ID again.
                if (tempID > currItemID)
                    return tempID;
            }

            if (tempList.Count > 0)
                return tempList[0].ItemID;
        }

        return currItemID;
    }

    /// <summary>
    /// All three item counts are checked before anything changes, so a missing item leaves both the
    /// active list and the inventory untouched. It also returns false when fuwenID has no table
    /// entry.
    /// </summary>
    public bool ActiveFuwen(int fuwenID)
    {
        FuwenContent tempData = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
        if (tempData == null)
            return false;

        // 检测道具
        if (SingletonObject<ItemManager>.GetInst().GetItemNum(tempData.RedItemID) <= 0)
            return false;

        if (SingletonObject<ItemManager>.GetInst().GetItemNum(tempData.GreenItemID) <= 0)
            return false;

        if (SingletonObject<ItemManager>.GetInst().GetItemNum(tempData.BlueItemID) <= 0)
            return false;

        // The rune is added to the active list first, then its three items are spent through
        // CostItem, and the avatar card is refreshed last.
        AvatarDataManager.GetInst().MyAvatarData.AddActiveFuwen(fuwenID);

        SingletonObject<ItemManager>.GetInst().CostItem(tempData.RedItemID);
        SingletonObject<ItemManager>.GetInst().CostItem(tempData.GreenItemID);
        SingletonObject<ItemManager>.GetInst().CostItem(tempData.BlueItemID);

        AvatarDataManager.GetInst().UpdateAvatarCard();

        return true;
    }

    // 强制激活所有饰品类型符文
    public void ForceActiveEquipFuwen()
    {
        // Every rune in the table whose EffectType is 2 is passed to AddActiveFuwen, whether or
        // not the player owns its items.
        Dictionary<int, FuwenContent> tempDic = HolderManager.m_FuwenHolder.GetDict();

        foreach (var temp in tempDic)
        {
            if (temp.Value.EffectType != 2)
                continue;

            AvatarDataManager.GetInst().MyAvatarData.AddActiveFuwen(temp.Key);
        }
    }

    // 通过道具检测符文 0表示无符文
    public int CheckActive(List<int> itemList)
    {
        // Dictionary iteration order decides which rune is returned when several inactive runes
        // match the given items. Extra items in itemList and their order do not affect a match.
        Dictionary<int, FuwenContent> tempDic = HolderManager.m_FuwenHolder.GetDict();
        List<int> tempActiveList = AvatarDataManager.GetInst().MyAvatarData.FuwenList;

        foreach (var temp in tempDic)
        {
            // 如果激活 跳过
            if (tempActiveList.Contains(temp.Key))
                continue;

            if (itemList.Contains(temp.Value.RedItemID) &&
                itemList.Contains(temp.Value.GreenItemID) &&
                itemList.Contains(temp.Value.BlueItemID))
            {
                return temp.Key;
            }
        }
        return 0;
    }

    /// <summary>
    /// Percentage types divide EffectArg by 100, so 250 reads as "2.5%". LotteryMoneyCost shows the
    /// absolute value after " - ", so -20 reads as " - 20". EquipRemakeCost has no sign prefix and
    /// relies on the sign of the number itself. Flag-like types use the plain text with no
    /// argument, and unlisted types give an empty string.
    /// </summary>
    public string GetFuwenDescribe(int fuwenID)
    {
        FuwenContent tempContent = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
        eFuwenType tempType = (eFuwenType)tempContent.EffectType;
        int tempInt = 0;
        switch (tempType)
        {
            case eFuwenType.SkilLevel:
                return Common.GetTextS(5600001u, " + " + tempContent.EffectArg);
            case eFuwenType.EquipAttrAdd:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600002u, " + " + tempInt / 100f + "%");
            case eFuwenType.LotteryMoneyCost:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600003u, " - " + Mathf.Abs(tempInt));
            case eFuwenType.MissionExpAdd:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600004u, " + " + tempInt / 100f + "%");
            case eFuwenType.TowerItemNum:
                return Common.GetTextS(5600005u, " + " + tempContent.EffectArg / 100f + "%");
            case eFuwenType.ChallengeNum:
                return Common.GetTextS(5600006u, " + " + tempContent.EffectArg);
            case eFuwenType.MercenaryMaxStar:
                return Common.GetTextS(5600007u, " + " + tempContent.EffectArg);
            case eFuwenType.MissionLotteryMoneyAdd:
                return Common.GetTextS(5600008u, " + " + tempContent.EffectArg);
            case eFuwenType.FuwenShopLevel:
                return Common.GetTextS(5600009u, " + " + tempContent.EffectArg);
            case eFuwenType.RenzuExtraDrop:
                return Common.GetText(5600010);
            case eFuwenType.JinglingExtraDrop:
                return Common.GetText(5600011);
            case eFuwenType.ShouzuExtraDrop:
                return Common.GetText(5600012);
            case eFuwenType.AirenExtraDrop:
                return Common.GetText(5600013);
            case eFuwenType.WanglingExtraDrop:
                return Common.GetText(5600014);
            case eFuwenType.ChongzuExtraDrop:
                return Common.GetText(5600015);
            case eFuwenType.LongzuExtraDrop:
                return Common.GetText(5600016);
            case eFuwenType.EmoExtraDrop:
                return Common.GetText(5600017);
            case eFuwenType.TianshiExtraDrop:
                return Common.GetText(5600018);
            case eFuwenType.BianyiExtraDrop:
                return Common.GetText(5600019);
            case eFuwenType.KuileiExtraDrop:
                return Common.GetText(5600020);
            case eFuwenType.ExtraDenstyEquip:
                return Common.GetTextS(5600021u, " + " + tempContent.EffectArg);
            case eFuwenType.SignAwardAdd:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600022u, " + " + tempInt / 100f + "%");
            case eFuwenType.EquipRemakeCost:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600023u, tempInt / 100f + "%");
            case eFuwenType.JewelOddsAdd:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600024u, " + " + tempInt / 100f + "%");
            case eFuwenType.MercenaryShopLegend:
                return Common.GetText(5600025);
            case eFuwenType.MaxBagNum:
                return Common.GetTextS(5600026u, " + " + tempContent.EffectArg);
            case eFuwenType.SnowJoke:
                return Common.GetText(5600027);
            case eFuwenType.ItemDropRate:
                tempInt = tempContent.EffectArg;
                return Common.GetTextS(5600028u, " + " + tempInt / 100f + "%");
            case eFuwenType.SecretShopRefreshNum:
                return Common.GetTextS(5600029u, " + " + tempContent.EffectArg);
            case eFuwenType.RedMonster:
                return Common.GetTextS(5600030u);
            case eFuwenType.WeaponSoulAdd:
                return Common.GetTextS(5600031u, " + " + tempContent.EffectArg);
            case eFuwenType.EquipMaxAttr:
                return Common.GetTextS(5600032u);
            case eFuwenType.GrowAttr:
                return Common.GetTextS(5600033u, tempContent.EffectArg / 100f + "%");
            case eFuwenType.MaxLevel:
                return Common.GetTextS(5600034u, tempContent.EffectArg);
            case eFuwenType.ForverChallengeNum:
                return Common.GetTextS(5600035u, tempContent.EffectArg);
        }

        return string.Empty;
    }

    // 通过功能返回符文激活状态，注意要根据功能类型注意返回是bool还是int
    public int CheckFuwenEffect(eFuwenType type)
    {
        // Looks up each active rune in the table and skips any entry that is missing or whose
        // EffectType differs from the requested type.
        var tempList = AvatarDataManager.GetInst().MyAvatarData.FuwenList;
        FuwenContent tempData = null;

        int tempInt = 0;

        for (var i = 0; i < tempList.Count; ++i)
        {
            tempData = HolderManager.m_FuwenHolder.GetStaticInfo(tempList[i]);
            if (tempData == null)
                continue;

            if (tempData.EffectType != (byte)type)
                continue;

            // Most types add up EffectArg, so two SkilLevel runes with arguments 1 and 2 give 3.
            // The ExtraDrop types and EquipMaxAttr keep only the last matching rune's EffectArg,
            // and SnowJoke and RedMonster give 1 when any matching rune is active. The result is 0
            // when none is active.
            switch (type)
            {
                case eFuwenType.SkilLevel:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.EquipAttrAdd:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.LotteryMoneyCost:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.MissionExpAdd:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.TowerItemNum:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.ChallengeNum:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.MercenaryMaxStar:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.MissionLotteryMoneyAdd:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.FuwenShopLevel:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.RenzuExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.JinglingExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.ShouzuExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.AirenExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.WanglingExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.ChongzuExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.LongzuExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.EmoExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.TianshiExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.BianyiExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.KuileiExtraDrop:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.ExtraDenstyEquip:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.SignAwardAdd:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.EquipRemakeCost:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.JewelOddsAdd:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.MercenaryShopLegend:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.MaxBagNum:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.SnowJoke:
                    tempInt = 1;
                    break;
                case eFuwenType.ItemDropRate:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.SecretShopRefreshNum:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.RedMonster:
                    tempInt = 1;
                    break;
                case eFuwenType.WeaponSoulAdd:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.EquipMaxAttr:
                    tempInt = tempData.EffectArg;
                    break;
                case eFuwenType.GrowAttr:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.MaxLevel:
                    tempInt += tempData.EffectArg;
                    break;
                case eFuwenType.ForverChallengeNum:
                    tempInt += tempData.EffectArg;
                    break;
                default:
                    break;
            }
        }

        return tempInt;
    }

    // 获取回收符文的价格
    public int GetClearCost(int fuwenID)
    {
        FuwenContent tempData = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);

        if (tempData == null)
        { return 0; }

        int tempInt = (int)((Mathf.Pow(2, tempData.RedItemID % 100) +
                            Mathf.Pow(2, tempData.GreenItemID % 100) +
                            Mathf.Pow(2, tempData.BlueItemID % 100)) / 3) + 80;

        return tempInt;
    }

    // 回收符文
    public int ClearFuwen(int fuwenID)
    {
        FuwenContent tempData = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
        if (tempData == null)
            return -2;

        int tempCost = GetClearCost(fuwenID);

        // The diamond check comes before RemoveFuwen, so a player who cannot pay keeps the rune.
        if (AvatarDataManager.GetInst().ForverData.Diamond < tempCost)
            return -1;

        var isSucc = AvatarDataManager.GetInst().MyAvatarData.RemoveFuwen(fuwenID);
        if (isSucc)
        {
            // The items and the fee change only after a successful removal. A failed removal
            // returns -2 with nothing granted or charged.
            SingletonObject<ItemManager>.GetInst().AddItem(tempData.RedItemID, 1);
            SingletonObject<ItemManager>.GetInst().AddItem(tempData.GreenItemID, 1);
            SingletonObject<ItemManager>.GetInst().AddItem(tempData.BlueItemID, 1);
            AvatarDataManager.GetInst().AddDiamond(-tempCost, false);

            AvatarDataManager.GetInst().UpdateAvatarCard();
        }
        else
        {
            return -2;
        }

        return 0;
    }
}
