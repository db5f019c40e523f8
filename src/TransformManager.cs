/*
 * Turns three owned items into one new item for a fixed gold fee. TransferItem checks gold, input
 * count, bag space and stock, then scans the recipe table for the first entry that fits the
 * inputs. It rolls a luck-weighted quality tier, creates the output, and only then takes the gold
 * and materials. IsContainItem matches inputs against recipe material slots, and MultiTransfer
 * resolves item IDs to owned records, then hands them to TransferItem and turns its error code
 * into a boolean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TransformManager : SingletonObject<TransformManager>
{
    /// <summary>
    /// Fixed fee, used by TransferItem for both the affordability check and the deduction.
    /// </summary>
    public int TransformGold()
    {
        return 100000;
    }

    /// <summary>
    /// errorCode is reset to 0 and stays 0 only on success; every failure returns null with a code
    /// set before any gold or item is spent.
    /// </summary>
    public ItemData TransferItem(List<ItemData> datas, ref int errorCode)
    {
        errorCode = 0;

        int GoldNeeded = TransformGold();

        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold < GoldNeeded)
        {
            errorCode = 1; //金币不足
            return null;
        }

        if (datas.Count != 3)
        {
            errorCode = 2; //数量不足
            return null;
        }

        if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
        {
            errorCode = 4; //产出时背包已满
            return null;
        }

        //判断数量是否正确
        Dictionary<int, int> dict = new Dictionary<int, int>();
        // Counts copies per ID, so offering one ID three times requires owning at least three of
        // it.
        for (int i = 0, icount = datas.Count; i < icount; i++)
        {
            if (!dict.ContainsKey(datas[i].ItemID))
            {
                dict.Add(datas[i].ItemID, 1);
            }
            else
            {
                dict[datas[i].ItemID]++;
            }
        }

        foreach (var pair in dict)
        {
            if (SingletonObject<ItemManager>.GetInst().GetItemNum(pair.Key) < pair.Value)
            {
                errorCode = 5; //材料不足
                return null;
            }
        }

        // Integer division keeps the digits above the seventh, e.g. 31234567 / 10000000 = 3;
        // isEquip is true only if every input gives 3.
        bool isEquip = true;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].ItemID / 10000000 != 3)
            {
                isEquip = false;
                break;
            }
        }

        ItemData newData = null;
        Dictionary<int, TransformContent> holderDict = HolderManager.m_TransformHolder.GetDict();
        int luck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);

        foreach (var pair in holderDict)
        {
            // A recipe whose first material entry starts with 3 is handled as equipment, any other
            // as stone, and each kind skips inputs of the other kind.
            if (pair.Value.Materials1[0].list[0] == 3)
            {
                //装备
                //先判断输入是否符合规范
                if (!isEquip)
                { continue; }

                // Equipment needs three copies of one ID whose qualities match list[1] of material
                // slots 1, 2 and 3 in order.
                if (datas[0].ItemID != datas[1].ItemID
                    || datas[1].ItemID != datas[2].ItemID)
                { continue; }

                if (datas[0].Quality != pair.Value.Materials1[0].list[1]
                    || datas[1].Quality != pair.Value.Materials2[0].list[1]
                    || datas[2].Quality != pair.Value.Materials3[0].list[1])
                { continue; }

                //根据概率生成装备
                int ratio = UnityEngine.Random.Range(0, 100);
                // ratio is 0..99 and the tiers are cumulative bands scaled by luck: luck 500 gives
                // a low threshold of 1.5 (ratio 0–1) and a normal threshold of 15 (ratio 2–14),
                // with the rest high. If a tier's first entry does not start with 3, the roll
                // falls through to the next tier.
                if (ratio < 1.0f * (1f + luck / 1000.0f) && pair.Value.GetLow[0].list[0] == 3)
                {
                    //生成次品
                    newData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)pair.Value.GetLow[0].list[1], datas[0].ItemID, datas[0].EquipLevel, false, 0, null);

                    SingletonObject<ItemManager>.GetInst().AddEquip(newData);
                }
                else if (ratio < 10.0f * (1f + luck / 1000.0f) && pair.Value.GetNormal[0].list[0] == 3)
                {
                    //生成合格品
                    newData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)pair.Value.GetNormal[0].list[1], datas[0].ItemID, datas[0].EquipLevel, false, 0, null);

                    SingletonObject<ItemManager>.GetInst().AddEquip(newData);
                }
                else if (pair.Value.GetHigh[0].list[0] == 3)
                {
                    //生成完美品
                    newData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)pair.Value.GetHigh[0].list[1], datas[0].ItemID, datas[0].EquipLevel, false, 0, null);

                    SingletonObject<ItemManager>.GetInst().AddEquip(newData);
                }
                // The first equipment recipe that passes the checks ends the scan even if no tier
                // made an item; newData then stays null and the result is error 3.
                break;
            }
            else
            {
                //石头装
                if (isEquip)
                { continue; }

                //判断是否在材料列表中
                if (!IsContainItem(pair.Value.Materials1, datas[0].ItemID))
                { continue; }
                // Each input position is tested only against its own slot, so the order of datas
                // matters.
                if (!IsContainItem(pair.Value.Materials2, datas[1].ItemID))
                { continue; }
                if (!IsContainItem(pair.Value.Materials3, datas[2].ItemID))
                { continue; }

                int ratio = UnityEngine.Random.Range(0, 100);
                int rand = 0;
                // Same luck bands as equipment, but a tier qualifies when its first entry's ID is
                // nonzero, and the output is one randomly chosen entry of that tier.
                if (ratio < 1.0f * (1f + luck / 1000.0f) && pair.Value.GetLow[0].list[0] != 0)
                {
                    //生成次品
                    rand = UnityEngine.Random.Range(0, pair.Value.GetLow.Count);
                    int id = pair.Value.GetLow[rand].list[0];
                    newData = SingletonObject<ItemManager>.GetInst().AddItem(id, 1, string.Empty);
                    break;
                }
                else if (ratio < 10.0f * (1f + luck / 1000.0f) && pair.Value.GetNormal[0].list[0] != 0)
                {
                    //生成合格品
                    rand = UnityEngine.Random.Range(0, pair.Value.GetNormal.Count);
                    int id = pair.Value.GetNormal[rand].list[0];
                    newData = SingletonObject<ItemManager>.GetInst().AddItem(id, 1, string.Empty);
                    break;
                }
                else if (pair.Value.GetHigh[0].list[0] != 0)
                {
                    //生成完美品
                    rand = UnityEngine.Random.Range(0, pair.Value.GetHigh.Count);
                    int id = pair.Value.GetHigh[rand].list[0];
                    newData = SingletonObject<ItemManager>.GetInst().AddItem(id, 1, string.Empty);
                    break;
                }
                break;
            }
        }

        if (newData == null)
        {
            errorCode = 3; //不能转化
            return null;
        }

        //扣除数据
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-GoldNeeded, false);
        int itemID = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            itemID = datas[i].ItemID;
            // An input with Num 1 or less is removed as a whole record; a larger stack loses one
            // through its ID.
            if (datas[i].Num <= 1)
            {
                SingletonObject<ItemManager>.GetInst().RemoveItem(datas[i], true, true);
            }
            else
            {
                SingletonObject<ItemManager>.GetInst().CostItem(itemID, 1, true);
            }
        }

        return newData;
    }

    /// <summary>
    /// True if any entry's list[0] equals itemID; an empty list gives false.
    /// </summary>
    private bool IsContainItem(List<BaseIntContent> materials, int itemID)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].list[0] == itemID)
            {
                return true;
            }
        }

        return false;
    }

    //机械石合成
    public bool MultiTransfer(List<int> itemList, ref ItemData newData)
    {
        // Fewer than three IDs fail here; more than three pass, but TransferItem then sets error
        // 2, so only exactly three can succeed.
        if (itemList.Count < 3)
        { return false; }

        //判断输入的物品是否能转换
        for (int i = 0; i < itemList.Count; i++)
        {
            // IDs in the Equip category are refused, and Item-category IDs need static info; IDs
            // in any other category pass this loop.
            if (itemList[i] / 10000000 == (int)eGoodsType.Equip)
            {//装备，不能转换
                return false;
            }
            else if (itemList[i] / 10000000 == (int)eGoodsType.Item)
            {
                ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemList[i]);
                if (content == null)
                {
                    return false;
                }
            }
        }

        //判断数量是否正确
        Dictionary<int, int> dict = new Dictionary<int, int>();
        for (int i = 0; i < itemList.Count; i++)
        {
            if (!dict.ContainsKey(itemList[i]))
            {
                dict.Add(itemList[i], 1);
            }
            else
            {
                dict[itemList[i]]++;
            }
        }

        foreach (var pair in dict)
        {
            if (SingletonObject<ItemManager>.GetInst().GetItemNum(pair.Key) < pair.Value)
            {
                return false;
            }
        }


        List<ItemData> itemDataList = new List<ItemData>();
        // FindItem resolves each ID to an owned record, and repeated IDs may resolve to the same
        // record. An ID with no static info or no owned record is dropped, which makes the count
        // check below fail.
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemList[i]);
            if (content != null)
            {
                ItemData itemData = SingletonObject<ItemManager>.GetInst().FindItem(itemList[i]);
                if (itemData != null)
                {
                    itemDataList.Add(itemData);
                }
            }
        }

        if (itemDataList.Count != itemList.Count)
        { return false; }

        int errorCode = 0;
        // newData is overwritten with TransferItem's result, which is null on any failure.
        newData = TransferItem(itemDataList, ref errorCode);

        return errorCode == 0;
    }
}
