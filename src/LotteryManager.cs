/*
 * The daily lucky wheel. Each LotteryHolder row is one slot of the wheel and lists the awards
 * that slot can hold as pairs (item id, count); InitLotteryEveryday draws one pair per slot into
 * the saved lottery list and starts the day's timer, whose expiry (CTimerManager) clears the
 * wheel and draws it again. A spin (Lottery) costs wheel coins at GetLotteryPrice, which the
 * rune and tarot effects change, and grants one of the day's slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryManager : SingletonObject<LotteryManager>
{
    /// <summary>
    /// 转盘刷新间隔(秒)
    /// </summary>
    private const float LOTTERY_REFRESH_TIME = 86400f;

    /// <summary>
    /// 转一次的基础价格(转盘币)
    /// </summary>
    private const int LOTTERY_PRICE = 10;

    /// <summary>
    /// 清空幸运转盘
    /// </summary>
    public void ClearLottery()
    {
        SingletonObject<AvatarDataManager>.GetInst().ForverData.ClearLottery(true);
    }

    /// <summary>
    /// 每日生成转盘奖励
    /// </summary>
    public void InitLotteryEveryday()
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        forverData.ClearLottery(false);

        List<int> keys = new List<int>(HolderManager.m_LotteryHolder.GetDict().Keys);
        keys.Sort();
        for (int i = 0; i < keys.Count; i++)
        {
            LotteryContent content = HolderManager.m_LotteryHolder.GetStaticInfo(keys[i]);
            if (content == null || content.LotteryArgs == null || content.LotteryArgs.Count < 2)
            {
                continue;
            }
            int pairCount = content.LotteryArgs.Count / 2;
            int pick = UnityEngine.Random.Range(0, pairCount);
            int itemID = content.LotteryArgs[pick * 2];
            int num = content.LotteryArgs[pick * 2 + 1];
            if (itemID == 0 || num <= 0)
            {
                continue;
            }
            ItemData data = new ItemData(AvatarDataManager.GetGameDataString(forverData.gameDataStr, eGameDataType.Item));
            data.ItemID = itemID;
            data.Num = num;
            forverData.AddLotteryData(data, false);
        }
        forverData.SaveLottery();

        SingletonObject<CTimerManager>.GetInst().SetLotteryTime(LOTTERY_REFRESH_TIME);
    }

    /// <summary>
    /// 转一次的价格: 塔罗牌浮动, 再加符文修正
    /// </summary>
    public int GetLotteryPrice()
    {
        int price = LOTTERY_PRICE;
        price += (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.LotteryPrice, true);
        price += (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(price, eTarotEffectType.LotteryPrice, false);
        price += SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.LotteryMoneyCost);
        if (price < 0)
        {
            price = 0;
        }
        return price;
    }

    /// <summary>
    /// 转一次: 扣除转盘币, 从今天的转盘中抽一格放入背包, 计入幸运转盘任务
    /// </summary>
    public ItemData Lottery(int price)
    {
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        List<ItemData> slots = forverData.LotteryList.FindAll(data => data != null && data.ItemID != 0);
        ItemData award = slots[UnityEngine.Random.Range(0, slots.Count)];
        forverData.LotteryMoney -= price;
        SingletonObject<ItemManager>.GetInst().AddItem(award.ItemID, award.Num);
        SingletonObject<MissionManager>.GetInst().UpdateMission(eMissionType.LuckyLottery, 0);
        return award;
    }
}
