/*
 * The monster collection (图鉴). Each CollectHolder entry is raised one quality at a time, from
 * not collected (0) up to Red (7), by spending the entry's card item; the number of cards a step
 * needs doubles with each quality, and a boss's cards are worth five of a common monster's. The
 * qualities reached are saved as CollectData on the hero and feed the stat card.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectManager : SingletonObject<CollectManager>
{
    private const int MAX_QUALITY = (int)eItemQuality.Red;
    private const int BASE_NEED_NUM = 5;

    /// <summary>
    /// 升品质: 0 done, -1 unknown entry, -2 not enough cards, -3 already at the top quality
    /// </summary>
    public int QualityUp(int collectID)
    {
        CollectContent content = HolderManager.m_CollectHolder.GetStaticInfo(collectID);
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (content == null || avatarData == null)
        {
            return -1;
        }

        CollectData data = avatarData.GetCollectData(collectID);
        int curQuality = data != null ? data.Quality : 0;
        if (curQuality >= MAX_QUALITY)
        {
            return -3;
        }

        int nextQuality = GetNextQuality(curQuality);
        int needNum = GetNeedNum((eItemQuality)nextQuality, content.IsBoss);
        if (SingletonObject<ItemManager>.GetInst().GetItemNum(content.ItemID) < needNum)
        {
            return -2;
        }
        if (!SingletonObject<ItemManager>.GetInst().CostItem(content.ItemID, needNum))
        {
            return -2;
        }

        if (data == null)
        {
            data = new CollectData(AvatarDataManager.GetGameDataString(avatarData.gameDataStr, eGameDataType.Collect));
            data.CollectID = collectID;
            data.Quality = nextQuality;
            avatarData.AddCollect(data, true);
        }
        else
        {
            data.Quality = nextQuality;
        }

        // 图鉴属性计入人物属性
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        return 0;
    }

    /// <summary>
    /// 下一品质 (Normal after not collected, capped at Red)
    /// </summary>
    public int GetNextQuality(int curQuality)
    {
        if (curQuality < (int)eItemQuality.Normal)
        {
            return (int)eItemQuality.Normal;
        }
        if (curQuality >= MAX_QUALITY)
        {
            return MAX_QUALITY;
        }
        return curQuality + 1;
    }

    /// <summary>
    /// 升到该品质所需卡片数: 5, 10, 20 ... 320 for Normal..Red; a boss needs a fifth (1 .. 64)
    /// </summary>
    public int GetNeedNum(eItemQuality quality, bool isBoss)
    {
        int step = (int)quality - (int)eItemQuality.Normal;
        if (step < 0)
        {
            step = 0;
        }
        if (step > MAX_QUALITY - (int)eItemQuality.Normal)
        {
            step = MAX_QUALITY - (int)eItemQuality.Normal;
        }
        int need = BASE_NEED_NUM << step;
        if (isBoss)
        {
            need /= BASE_NEED_NUM;
        }
        return need;
    }

    /// <summary>
    /// 红点: some entry of the race (0 = any race) can be raised now
    /// </summary>
    public bool ShowRedPoint(byte race)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return false;
        }
        Dictionary<int, CollectContent> dict = HolderManager.m_CollectHolder.GetDict();
        foreach (KeyValuePair<int, CollectContent> kvp in dict)
        {
            if (race != 0 && kvp.Value.Race != race)
            {
                continue;
            }
            CollectData data = avatarData.GetCollectData(kvp.Key);
            int curQuality = data != null ? data.Quality : 0;
            if (curQuality >= MAX_QUALITY)
            {
                continue;
            }
            int needNum = GetNeedNum((eItemQuality)GetNextQuality(curQuality), kvp.Value.IsBoss);
            if (SingletonObject<ItemManager>.GetInst().GetItemNum(kvp.Value.ItemID) >= needNum)
            {
                return true;
            }
        }
        return false;
    }
}
