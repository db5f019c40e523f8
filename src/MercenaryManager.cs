/*
 * Runs the player's hired companions: a three-slot shop refilled either automatically or for gold,
 * hiring into ten numbered positions, levelling in 30-level bands, evolution across bands,
 * dismissal with item refunds, skill rerolls, trial entry and a derived combat stat card. All
 * persistent state lives on the avatar data from AvatarDataManager, and gold and items are spent
 * through AvatarDataManager and ItemManager. Static stats come from HolderManager's mercenary
 * table. A companion's star is (Level - 1) / 30: levelling halts at each multiple of 30 with full
 * exp, and only EvolveMercenary moves it into the next band. Prices pass through TarotManager, the
 * star cap through FuwenManager, and level changes during battle are pushed to the live battle
 * companion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLibrary;



/// <summary>
/// 佣兵管理器
/// </summary>
public class MercenaryManager : SingletonObject<MercenaryManager>
{
    //刷新佣兵商店
    public int GetRefreshGold()
    {
        // The price is the number of paid refreshes so far plus one, times 1000. After two paid
        // refreshes the next one costs 3 × 1000 = 3000 before the Tarot adjustment. Only manual
        // refreshes raise this counter, and automatic refreshes reset it.
        int num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RefreshMercenaryNum;
        num++;
        int nGold = num * 1000;
        // The Tarot adjustment runs in two passes, first with the extra true flag and then without
        // it. The second pass is fed the price already changed by the first.
        double attrValue = SingletonObject<TarotManager>.GetInst().GetTarotAttr(nGold, eTarotEffectType.RefreshPrice, true);
        nGold = nGold + (int)attrValue;
        //技能卡属性
        int addValue = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(nGold, eTarotEffectType.RefreshPrice);
        nGold += addValue;
        // Clamped so that a large negative adjustment makes the refresh free, rather than a
        // negative charge that AddGold(-nGold) would turn into a gain.
        if (nGold < 0) nGold = 0;
        return nGold;
    }
    //最大星级
    public int GetMaxStar()
    {
        // The base cap of 12 stars is raised by the MercenaryMaxStar bonus from FuwenManager.
        // EvolveMercenary refuses once (Level - 1) / 30 reaches this value.
        int extraStar = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MercenaryMaxStar);
        return 12 + extraStar;
    }
    //招募价格
    public int GetEmployPrice(MercenaryData data)
    {
        // Null data or an unknown template costs 0.
        if (data == null) return 0;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null) return 0;
        // Each ratio compares the rolled growth rate with the template's index-1 value, which
        // AddMercenaryExp adds once per level. A ratio of 1.0 means an exactly template-level
        // roll.
        double hpRate = (data.HpRate / content.Hp[1]);
        double attackRate = (data.AttackRate / content.Attack[1]);
        double defenceRate = (data.DefenceRate / content.Defence[1]);

        double average = (hpRate + attackRate + defenceRate) / 3;
        if (average < 1)    //<1表示比普通的还要差，则不送价格表加成
        {
            average = 1;
        }
        else
        {
            // At or above template level, the mean is raised as (average + 0.1)^10. An exact 1.0
            // gives about 2.594 and 1.1 gives 1.2^10 ≈ 6.19, so good rolls raise the price
            // steeply.
            average = Mathf.Pow((float)average + 0.1f, 10);   //进行幂处理
        }

        int nGold = 0;
        // Base price by quality tier. A quality outside 1..7 leaves 0, so the price stays 0 before
        // the Tarot adjustment.
        switch (content.Quality)
        {
            case 1:
                nGold = 500;
                break;
            case 2:
                nGold = 2000;
                break;
            case 3:
                nGold = 5000;
                break;
            case 4:
                nGold = 10000;
                break;
            case 5:
                nGold = 20000;
                break;
            case 6:
                nGold = 300000;
                break;
            case 7:
                nGold = 5000000;
                break;
        }
        // The price is the tier price × (1 + average). Quality 3 at average 1.1 gives 5000 × 7.19
        // ≈ 35958, while any below-template roll gives exactly twice the tier price, 10000.
        nGold = (int)(nGold * (1.0 + average));

        // Uses the same two-pass Tarot adjustment and zero clamp as the refresh price, with the
        // SoldierPrice effect.
        double attrValue = SingletonObject<TarotManager>.GetInst().GetTarotAttr(nGold, eTarotEffectType.SoldierPrice, true);
        nGold = nGold + (int)attrValue;

        //技能卡属性
        int addValue = (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(nGold, eTarotEffectType.SoldierPrice);
        nGold += addValue;
        if (nGold < 0) nGold = 0;

        return nGold;
    }
    //进化价格
    public int GetEvolvePrice(MercenaryData data)
    {
        // Counts the evolutions done so far; data must be non-null, which EvolveMercenary checks
        // first. Level 30 gives 0 and costs 100000, and level 60 gives 1 and costs 2² × 100000 =
        // 400000.
        int time = (data.Level - 1) / 30;
        int nPrice = (int)(Mathf.Pow(time + 1, 2) * 100000);
        return nPrice;
    }
    //刷新影魔商店
    public bool RefreshMercenary(bool bAuto)
    {
        // Automatic refreshes are free and reset the paid counter. Manual ones check and spend
        // gold and then bump the counter, returning false with nothing changed when gold is short.
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (bAuto == true)
        {
            avatarData.RefreshMercenaryNum = 0;
        }
        else
        {
            int nGold = GetRefreshGold();

            if (nGold > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
            {
                return false;
            }

            // The price is read from the counter before the increment below, so the charge matches
            // what GetRefreshGold showed.
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-nGold, false);

            int refreshNum = avatarData.RefreshMercenaryNum;
            refreshNum++;
            avatarData.RefreshMercenaryNum = refreshNum;
        }

        List<int> m_mercenaryList = new List<int>();
        // The MercenaryShopLegend effect unlocks quality-7 rolls and ShopType 2 templates for this
        // whole refresh.
        bool hasFuwen = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MercenaryShopLegend) == 0 ? false : true;
        // Old offers are cleared before refilling. A slot whose rolled tier has no eligible
        // template is skipped, so the shop can end with fewer than three offers.
        avatarData.ClearMercenaryShop();

        Dictionary<int, MercenaryContent> dict = HolderManager.m_MercenaryHolder.GetDict();
        int luckValue = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
        // Luck divides the roll: luck 1000 gives luckRate 1, which halves every roll and pushes it
        // toward the low, rarer thresholds.
        float luckRate = luckValue / 1000f;
        for (int i = 0; i < 3; ++i)
        {
            //产生随机数
            float randNum = UnityEngine.Random.Range(0, 10000) / (1 + luckRate);
            //3星开启
            byte quality = 0;
            // The integer Range(0, 10000) yields 0..9999. With no luck: rolls 0..10 give quality 6
            // (about 0.1%), up to 100 give 5 (0.9%), up to 500 give 4 (4%), up to 2000 give 3
            // (15%), up to 4000 give 2 (20%), and the rest give 1 (60%). Quality 7 takes only
            // rolls below 1, and only with the shop effect; otherwise those rolls fall through to
            // quality 6.
            if (hasFuwen == true && randNum < 1)
            {
                quality = 7;
            }
            else if (randNum <= 10)
            {
                quality = 6;
            }
            else if (randNum <= 100)
            {
                quality = 5;
            }
            else if (randNum <= 500)
            {
                quality = 4;
            }
            else if (randNum <= 2000)
            {
                quality = 3;
            }
            else if (randNum <= 4000)
            {
                quality = 2;
            }
            else
            {
                quality = 1;
            }
            //选取上面随机找到的星级的佣兵
            m_mercenaryList.Clear();
            foreach (KeyValuePair<int, MercenaryContent> kv in dict)
            {
                //找到当前品质的佣兵
                if (kv.Value.Quality == quality)
                {
                    // ShopType 0 can always be stocked and ShopType 2 only with the shop effect;
                    // other shop types never appear here.
                    if (kv.Value.ShopType == 0 || (hasFuwen == true && kv.Value.ShopType == 2))
                    {
                        m_mercenaryList.Add(kv.Key);
                    }
                }
            }
            //产生随机数   
            if (m_mercenaryList.Count <= 0) continue;
            // Picks uniformly among the matching templates. The loop index becomes the offer's
            // Pos, marking its shop slot 0..2.
            int randOne = UnityEngine.Random.Range(0, m_mercenaryList.Count);
            int nMercenaryID = m_mercenaryList[randOne];
            //创建一个静态佣兵数据
            MercenaryData data = CreateMercenary(nMercenaryID, i, false);
            avatarData.AddMercenaryShop(data, false);
        }

        // Persisted once, after every slot has been processed.
        avatarData.SaveMercenaryShop();

        if (bAuto == true)
        {
            // Only the automatic path re-arms the shop countdown, to 3600 * 3; paid refreshes
            // leave the running countdown as it is.
            SingletonObject<CTimerManager>.GetInst().SetMercenaryShopLeftTime(3600 * 3);
        }

        return true;
    }
    //评价
    public string GetRateSprite(double value, double maxValue)
    {
        // Grades value against maxValue by ratio: ≥ 1.18 is "ss", > 1.1 is "s", ≥ 1.0 is "a", ≥
        // 0.9 is "b", and anything else is "c". For example, 1.15 / 1.0 gives "s". A zero maxValue
        // gives infinity ("ss") for a positive value, or NaN ("c") when value is also zero.
        if (value / maxValue >= 1.18f)
        {
            return "ss";
        }
        else if (value / maxValue > 1.1f)
        {
            return "s";
        }
        else if (value / maxValue >= 1.0f)
        {
            return "a";
        }
        else if (value / maxValue >= 0.9f)
        {
            return "b";
        }
        else
        {
            return "c";
        }
    }
    public void SpecialMercenary(int mercenaryID, List<int> skillList)
    {
        // Grants a companion at no gold cost, with caller-chosen skills and every stat at 1.2
        // times the template, the top of CreateMercenary's random range.
        MercenaryData data = new MercenaryData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Mercenary));
        data.Level = 1;
        //选择一个空闲格子
        List<MercenaryData> mercenaryList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        List<byte> curPosList = new List<byte>();
        foreach (MercenaryData md in mercenaryList)
        {
            curPosList.Add(md.Pos);
        }
        // The first unused position 0..9 is taken. If all ten are in use, Pos keeps whatever the
        // constructor gave it.
        for (byte i = 0; i < 10; ++i)
        {
            if (curPosList.Contains(i) == false)
            {
                data.Pos = i;
                break;
            }
        }
        data.MercenaryID = mercenaryID;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(mercenaryID);
        if (content != null)
        {
            float maxHpValue = 1.2f;
            data.MaxHp = (int)(content.Hp[0] * maxHpValue);
            float attackValue = 1.2f;
            data.Attack = (int)(content.Attack[0] * attackValue);
            float defence = 1.2f;
            data.Defence = (int)(content.Defence[0] * defence);
            float hpRate = 1.2f;
            data.HpRate = (content.Hp[1] * hpRate);
            float attackRate = 1.2f;
            data.AttackRate = (content.Attack[1] * attackRate);
            float defenceRate = 1.2f;
            data.DefenceRate = (content.Defence[1] * defenceRate);

            // Takes skills in order from skillList, up to the template's SkillNum; a shorter list
            // simply gives fewer skills.
            for (int i = 0, icnt = content.SkillNum; i < icnt; ++i)
            {
                if (i >= skillList.Count) break;
                data.AddUnActiveSkill(skillList[i], false);
            }

            if (content.SkillNum > 0)
            {
                data.SaveUnActiveSkill();
            }
        }

        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddMercenary(data);
    }

    //创建一个佣兵
    public MercenaryData CreateMercenary(int mercenaryID, int pos, bool special = false)
    {
        // Builds an unhired level-1 record. Index 0 of each template stat is the starting value
        // and index 1 is the per-level growth.
        MercenaryData data = new MercenaryData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Mercenary));
        data.Level = 1;
        data.Pos = (byte)pos;
        data.MercenaryID = mercenaryID;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(mercenaryID);
        // With an unknown template, the record carries only level, position and ID, with no stats
        // or skills.
        if (content != null)
        {
            // Each of the six multipliers is rolled independently in 0.8..1.2, or fixed at 1 when
            // special. For example, template Hp {1000, 50} rolls MaxHp of about 800..1200 and
            // HpRate of 40..60.
            float maxHpValue = special ? 1 : UnityEngine.Random.Range(0.8f, 1.2f);
            data.MaxHp = (int)(content.Hp[0] * maxHpValue);
            float attackValue = special ? 1 : UnityEngine.Random.Range(0.8f, 1.2f);
            data.Attack = (int)(content.Attack[0] * attackValue);
            float defence = special ? 1 : UnityEngine.Random.Range(0.8f, 1.2f);
            data.Defence = (int)(content.Defence[0] * defence);
            float hpRate = special ? 1 : UnityEngine.Random.Range(0.8f, 1.2f);
            data.HpRate = (content.Hp[1] * hpRate);
            float attackRate = special ? 1 : UnityEngine.Random.Range(0.8f, 1.2f);
            data.AttackRate = (content.Attack[1] * attackRate);
            float defenceRate = special ? 1 : UnityEngine.Random.Range(0.8f, 1.2f);
            data.DefenceRate = (content.Defence[1] * defenceRate);

            // Skills are drawn with replacement, so the same skill can appear more than once.
            for (int i = 0, icnt = content.SkillNum; i < icnt; ++i)
            {
                int randomIdx = UnityEngine.Random.Range(0, content.UnActiveSkillList.Count);
                data.AddUnActiveSkill(content.UnActiveSkillList[randomIdx], false);
            }

            if (content.SkillNum > 0)
            {
                data.SaveUnActiveSkill();
            }
        }

        return data;
    }
    //招募佣兵
    public bool EmployMercenary(MercenaryData data, bool fromShop = true)
    {
        // At most ten companions are held. Shop hires must also afford GetEmployPrice, while a
        // hire with fromShop false is free and leaves the shop untouched.
        if (data == null) return false; 
        //终极版为10个
        List<MercenaryData> mercenaryList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        if (mercenaryList.Count >= 10) return false;

        int nGold = 0;
        if (fromShop == true)
        {
            nGold = GetEmployPrice(data);
            if (nGold > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold) return false;
        }

        //选择一个空闲格子
        List<byte> curPosList = new List<byte>();
        foreach (MercenaryData md in mercenaryList)
        {
            curPosList.Add(md.Pos);
        }
        // With fewer than ten held and distinct positions, some position 0..9 is free. It is
        // assigned here, replacing the shop slot index the offer carried.
        for (byte i = 0; i < 10; ++i)
        {
            if (curPosList.Contains(i) == false)
            {
                data.Pos = i;
                break;
            }
        }

        // Gold is spent and the offer removed only after every check has passed, so a failed hire
        // changes nothing.
        if (fromShop == true)
        {
            SingletonObject<AvatarDataManager>.GetInst().AddGold(-nGold);
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveMercenaryShop(data);
        }
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddMercenary(data);
        return true;
    }
    //获取等级上限
    public int GetMaxExp(int level)
    {
        // The required exp is (level within band)² × 50 × (band number)². Level 30 needs 900 × 50
        // × 1 = 45000, level 31 starts band 2 at 1 × 50 × 4 = 200, and level 60 needs 45000 × 4 =
        // 180000.
        int rank = (level - 1) / 30 + 1;
        int rankMulti = rank * rank;

        int currLevel = (level - 1) % 30 + 1;
        return currLevel * currLevel * 50 * rankMulti;
    }
    public void AddMercenaryExp(MercenaryData data, int exp)
    {
        int level = data.Level;
        int oldLevel = level;
        //已经达到30级并且满经验 则退出
        if (level % 30 == 0 && IsExpMax(data) == true)
        {
            // At a full band cap the exp is dropped, not banked, until EvolveMercenary moves the
            // companion into the next band.
            return;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return;
        }
        int curExp = data.Exp;
        curExp += exp;
        // Spends exp one level at a time. Every threshold is positive for level 1 and above, so
        // the loop ends.
        int maxExp = GetMaxExp(level);
        //计算升级
        while (curExp >= maxExp)
        {
            curExp = curExp - maxExp;
            level++;
            maxExp = GetMaxExp(level);
        }
        // Crossing into another band is not allowed here, so the result is pulled back to the next
        // multiple of 30 with exp set full. For example, level 29 gaining 100000 climbs past 30,
        // then is set to 30 with 45000 exp, which is exactly what EvolveMercenary requires.
        // Landing on 30 exactly also fills exp.
        if (level / 30 != oldLevel / 30)
        {
            level = (oldLevel / 30 + 1) * 30;
            curExp = GetMaxExp(level);
        }
        double rateHp = data.HpRate;
        double rateAttack = data.AttackRate;
        double rateDefence = data.DefenceRate;
        double addHp = 0;
        double addAttack = 0;
        double addDefence = 0;
        // Each gained level adds the growth rate times a fresh 0.8..1.2 roll to each stat. The
        // sums are truncated to int only once, below.
        for (int i = 0, icnt = level - oldLevel; i < icnt; ++i)
        {
            float rand = UnityEngine.Random.Range(0.8f, 1.2f);
            addHp += (rateHp * rand);
            rand = UnityEngine.Random.Range(0.8f, 1.2f);
            addAttack += (rateAttack * rand);
            rand = UnityEngine.Random.Range(0.8f, 1.2f);
            addDefence += (rateDefence * rand);
        }
        // With no level gained all three sums are 0, so the stats are left untouched.
        if (addHp > 0)
        {
            data.MaxHp = (int)(data.MaxHp + addHp);
            data.Attack = (int)(data.Attack + addAttack);
            data.Defence = (int)(data.Defence + addDefence);
        }

        bool bLevelUp = false;
        if (level != oldLevel)
        {
            bLevelUp = true;
        }
        data.Level = level;
        data.Exp = curExp;
        // Only a real level change refreshes the companion currently in battle.
        if (bLevelUp == true)
        {
            UpdateBattleMercenary();
        }
    }
    //获取显示等级
    public int GetShowLevel(MercenaryData data)
    {
        if (data == null) return 0;
        // Returns the level within the current band, 1..30: level 30 shows 30, 31 shows 1, and 65
        // shows 5.
        int orignLv = data.Level;
        orignLv %= 30;
        if (orignLv <= 0)
        {
            orignLv = 30;
        }
        return orignLv;
    }
    public bool IsExpMax(MercenaryData data)
    {
        // True once the stored exp reaches the current level's threshold; AddMercenaryExp sets
        // this state at each band cap.
        int maxExp = GetMaxExp(data.Level);
        if (data.Exp >= maxExp)
        {
            return true;
        }
        return false;
    }
    //进化佣兵
    public int EvolveMercenary(MercenaryData data)
    {
        // Result codes are -1 for null data or an unknown template, -2 when not at a band cap with
        // full exp, -5 when the star cap is reached, -4 when gold is short, -3 when evolution
        // items are short, and 0 on success. Nothing is spent unless every check passes.
        if (data == null)
        {
            return -1;
        }
        if (data.Level % 30 != 0 || IsExpMax(data) == false)
        {
            return -2;
        }

        // At the default cap of 12, level 360 (star 11) can still evolve to 361, but level 390
        // (star 12) is refused.
        if ((data.Level - 1) / 30 >= GetMaxStar())
        {
            return -5;
        }

        int nEvolvePrice = GetEvolvePrice(data);
        if (nEvolvePrice > SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold)
        {
            return -4;
        }

        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return -1;
        }

        // Cost holds the evolution item ID and the count needed per evolution. FireMercenary
        // refunds the same count for each evolution done.
        int itemID = content.Cost[0];
        int nEvolveCost = content.Cost[1];
        //是否有足够的伙伴之证
        int currNum = SingletonObject<ItemManager>.GetInst().GetItemNum(itemID);
        if (currNum < nEvolveCost)
        {
            return -3;
        }
        //扣除伙伴之证
        SingletonObject<ItemManager>.GetInst().CostItem(itemID, nEvolveCost);
        //计算生命和攻击
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-nEvolvePrice);
        // Moves into the first level of the next band with zero exp, where GetMaxExp restarts at
        // band level 1.
        data.Level = data.Level + 1;
        data.Exp = 0;
        UpdateBattleMercenary();

        // Each evolution also multiplies the current stats by 1.2, truncated, so MaxHp 1000
        // becomes 1200.
        data.MaxHp = (int)(data.MaxHp * 1.2f);
        data.Attack = (int)(data.Attack * 1.2f);
        data.Defence = (int)(data.Defence * 1.2f);

        return 0;
    }
    //更新战斗数据
    void UpdateBattleMercenary()
    {
        // Acts only while the game is in the Battle state: the live companion re-reads its level
        // and the battle display receives the 1..30 level.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Mercenary merc = SingletonObject<BattleScene>.GetInst().GetMercenary();
            if (merc != null)
            {
                merc.UpdateLevel();
                int level = GetShowLevel(merc.MyMercenaryData);
                SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryLevel(level);
            }
        }
    }
    //解雇影魔
    public bool FireMercenary(MercenaryData data)
    {
        if (data == null)
        {
            return false;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return false;
        }
        int itemID = content.Cost[0];
        int nCost = content.Cost[1];
        //给予伙伴之证
        int evolveTime = (data.Level - 1) / 30;
        if (data.Level > 30)
        {
            SingletonObject<ItemManager>.GetInst().AddItem(itemID, evolveTime * nCost, string.Empty);
        }
        // Dismissing the fighting companion sets the fight position to 255, which no position 0..9
        // matches, so GetCurrFightMercenary then returns null.
        if (data.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = 255;
        }
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveMercenary(data, true);
        return true;
    }
    //重随技能
    public int RefreshSkill(MercenaryData data)
    {
        // Result codes are -2 for null data or an unknown template and -1 when no SkillRefreshCard
        // is held. On success every skill is rerolled with replacement from the template pool.
        if (data == null)
        {
            return -2;
        }
        if (SingletonObject<ItemManager>.GetInst().GetItemNum((int)eDefaultItemID.SkillRefreshCard) <= 0)
        {
            return -1;
        }

        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return -2;
        }

        data.ClearUnActiveSkill();
        for (int i = 0, icnt = content.SkillNum; i < icnt; ++i)
        {
            int randomIdx = UnityEngine.Random.Range(0, content.UnActiveSkillList.Count);
            data.AddUnActiveSkill(content.UnActiveSkillList[randomIdx], false);
        }
        data.SaveUnActiveSkill();
        // The card is consumed only after the new skills are saved.
        SingletonObject<ItemManager>.GetInst().CostItem((int)eDefaultItemID.SkillRefreshCard, 1);
        return 0;
    }
    //加入挑战
    public int JoinMercenaryTrial(MercenaryData data)
    {
        // Result codes are -1 for null data, an unknown template or a companion that is not
        // qualified, -2 when no WarCard item is held, and -3 for a quality other than 7.
        if (data == null)
        {
            return -1;
        }
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null)
        {
            return -1;
        }
        int itemNum = SingletonObject<ItemManager>.GetInst().GetItemNum((int)eDefaultItemID.WarCard);
        if (itemNum <= 0)
        {
            return -2;
        }
        if (content.Quality != 7)
        {
            return -3;
        }
        // Qualifies only at the final cap: display level 30, full exp and a star of at least
        // GetMaxStar. With the default cap of 12, that is level 390.
        int nLv = SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data);
        int nStar = (data.Level - 1) / 30;
        int maxStar = SingletonObject<MercenaryManager>.GetInst().GetMaxStar();
        if (nLv >= 30 && IsExpMax(data) == true && nStar >= maxStar)
        {
            SingletonObject<ItemManager>.GetInst().CostItem((int)eDefaultItemID.WarCard, 1);
            // The loading jump goes from Home to Battle, and its delegate then enters challenge
            // 3001's map. Once qualified, the method returns 0.
            ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(3001);
            if (challengeContent != null)
            {
                SingletonObject<CLoadingManager>.GetInst().JumpTo(
                    eGameState.Home,
                    eGameState.Battle,
                    delegate()
                    {
                        SingletonObject<CBattleSceneLoading>.GetInst().EnterScene(
                            (uint)challengeContent.MapID, true);
                    },
                    true,
                    "0"
                );
            }
            return 0;
        }

        return -1;
    }
    //获取佣兵卡片
    public stCharacterCard GetCard(MercenaryData data, byte viewType)
    {
        // Null data or an unknown template yields an empty card.
        stCharacterCard cc = new stCharacterCard();
        if (data == null) return cc;
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (content == null) return cc;

        double maxHp = data.MaxHp;
        double attack = data.Attack;
        double defence = data.Defence;
        List<int> skillList = data.UnActiveSkill();
        //闪光科技技能属性 天赋技能、主将卡技能
        SkillManager skillMgr = SingletonObject<SkillManager>.GetInst();
        // Tech attributes from every source are gathered by ref into this dictionary. The
        // companion's PhyleSkill and its unactive skills always count.
        Dictionary<int, int> techList = new Dictionary<int, int>();
        skillMgr.InsertSkillTechAttr(ref techList, content.PhyleSkill);
        for (int i = 0, icnt = skillList.Count; i < icnt; ++i)
        {
            skillMgr.InsertSkillTechAttr(ref techList, skillList[i]);
        }
        // Every view except MyMercenaryInfo also folds in the player's bonuses: jewel skill-ups,
        // equipment specials, completed suits, summon-linked player skills and relic techs.
        if (viewType != (byte)eViewType.MyMercenaryInfo)
        {
            //宝石技能
            List<int> jewelUpList = SingletonObject<SkillManager>.GetInst().JewelSkillUpList;
            foreach (int jewelUpID in jewelUpList)
            {
                SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(jewelUpID);
                if (skillUpContent != null)
                {
                    if (skillUpContent.SummonSkillID != 0)
                    {
                        //宝石的等级没有意义(原因是这里暂时只能找到最大等级的被动技能)
                        skillMgr.InsertSkillTechAttr(ref techList, skillUpContent.SummonSkillID);
                    }
                }
            }
            //4项 装备技能
            List<int> equipSpecialList = SingletonObject<ItemManager>.GetInst().EquipSpecialSkillList();
            for (int i = 0; i < equipSpecialList.Count; ++i)
            {
                skillMgr.InsertSkillTechAttr(ref techList, equipSpecialList[i]);
            }
            //套装技能技能  
            List<ItemData> equipData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
            List<int> equipIDList = new List<int>();
            foreach (ItemData id in equipData)
            {
                int itemID = id.ItemID;
                equipIDList.Add(itemID);
            }
            Dictionary<int, SuitContent> suitList = HolderManager.m_SuitHolder.GetDict();
            foreach (KeyValuePair<int, SuitContent> suitPair in suitList)
            {
                // A suit counts when the number of its pieces found among the equipped item IDs
                // reaches NeedNum. Only that suit's ExtraSkillUp specials contribute here.
                int currSpecNum = 0;
                for (int i = 0, icnt = suitPair.Value.EquipList.Count; i < icnt; ++i)
                {
                    if (equipIDList.Contains(suitPair.Value.EquipList[i]))
                    {
                        currSpecNum += 1;
                    }
                }

                if (currSpecNum >= suitPair.Value.NeedNum)
                {
                    for (int i = 0, icnt = suitPair.Value.SuitSpecialList.Count; i < icnt; ++i)
                    {
                        EquipSpecialContent specContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(suitPair.Value.SuitSpecialList[i]);
                        if (specContent != null)
                        {
                            switch ((eEquipSpecialType)specContent.SpecialType)
                            {
                                case eEquipSpecialType.ExtraSkillUp:
                                    {
                                        SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(specContent.SpecialArgs[0]);
                                        if (skillUpContent != null)
                                        {
                                            if (skillUpContent.SummonSkillID != 0)
                                            {
                                                //宝石的等级没有意义(原因是这里暂时只能找到最大等级的被动技能)
                                                skillMgr.InsertSkillTechAttr(ref techList, skillUpContent.SummonSkillID);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            //通灵技能 被动技能
            List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
            for (int i = 0, icnt = skillDataList.Count; i < icnt; ++i)
            {
                SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillDataList[i].SkillUpID);
                if (skillUpContent != null)
                {
                    if (skillUpContent.SummonSkillID != 0)
                    {
                        // Player skills pass an extra level taken from GetExtraLevel of their own
                        // level; the other sources use the default.
                        skillMgr.InsertSkillTechAttr(ref techList, skillUpContent.SummonSkillID, SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel(skillDataList[i].Level));
                    }
                }
            }
            //勇者的遗产属性
            int reliceRate = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
            // The red, green and yellow relic levels each add their skill-up's summon skill, but
            // only when the GodRoad Relice arg is nonzero.
            if (reliceRate != 0)
            {
                int redLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
                int greenLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
                int yellowLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
                ReliceTechContent redReliceTechContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(redLevel);
                if (redReliceTechContent != null)
                {
                    SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(redReliceTechContent.nSkillupID);
                    if (skillUpContent != null)
                    {
                        if (skillUpContent.SummonSkillID != 0)
                        {
                            skillMgr.InsertSkillTechAttr(ref techList, skillUpContent.SummonSkillID);
                        }
                    }
                }
                ReliceTechContent greenReliceTechContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(greenLevel);
                if (greenReliceTechContent != null)
                {
                    SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(greenReliceTechContent.nSkillupID);
                    if (skillUpContent != null)
                    {
                        if (skillUpContent.SummonSkillID != 0)
                        {
                            skillMgr.InsertSkillTechAttr(ref techList, skillUpContent.SummonSkillID);
                        }
                    }
                }
                ReliceTechContent yellowReliceTechContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(yellowLevel);
                if (yellowReliceTechContent != null)
                {
                    SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(yellowReliceTechContent.nSkillupID);
                    if (skillUpContent != null)
                    {
                        if (skillUpContent.SummonSkillID != 0)
                        {
                            skillMgr.InsertSkillTechAttr(ref techList, skillUpContent.SummonSkillID);
                        }
                    }
                }
            }
        }

        //战神遗玺提升召唤师属性
        cc.SetAttr(EnumAttr.ATTR_MAX_DODGE, 1);
        cc.SetAttr(EnumAttr.ATTR_MAX_BINGO, 1);
        cc.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE, 1);
        cc.SetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD, 10);
        cc.SetAttr(EnumAttr.ATTR_MAX_CD_REDUCE, 1);
        cc.SetAttr(EnumAttr.ATTR_MAX_MOVE_SPEED, 10);
        cc.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_BACK, 10);
        cc.SetAttr(EnumAttr.ATTR_MAX_ATTACK_SPEED, 10);
        // godExtraAttr is in parts per 10000 of the player's own attack and defence. A value of
        // 500 with avatar attack 2000 gives 100 extra attack.
        int godExtraAttr = SingletonObject<ReliceManager>.GetInst().GetExtraArg(eReliceFullType.ExtraSummonAttr);
        stCharacterCard avatarCC = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
        double extraAttack = 0;
        double extraDefence = 0;
        if (godExtraAttr != 0)
        {
            extraAttack = avatarCC.GetAttr(EnumAttr.ATTR_ATTACK) * godExtraAttr / 10000;
            extraDefence = avatarCC.GetAttr(EnumAttr.ATTR_DEFENSE) * godExtraAttr / 10000;
        }
        // Order matters here: the flat tech bonus comes first, then the relic share, then the
        // percentage bonus computed on that sum. Defence follows the same order, and HP gets no
        // relic share.
        attack = attack + skillMgr.AddtechAttr(attack, techList, eTechAttr.TECH_ATTR_ATTACK_VALUE);
        attack += extraAttack;
        double curAttack = skillMgr.AddtechAttr(attack, techList, eTechAttr.TECH_ATTR_ATTACK_PERCENT, true);
        cc.SetAttr(EnumAttr.ATTR_ATTACK, attack + curAttack);
        defence = defence + skillMgr.AddtechAttr(defence, techList, eTechAttr.TECH_ATTR_DEFENCE_VALUE);
        defence += extraDefence;
        double curDefence = skillMgr.AddtechAttr(defence, techList, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, true);
        cc.SetAttr(EnumAttr.ATTR_DEFENSE, defence + curDefence);
        maxHp = maxHp + skillMgr.AddtechAttr(maxHp, techList, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        double maxHPPercent = skillMgr.AddtechAttr(maxHp, techList, eTechAttr.TECH_ATTR_MAXHP_PERCENT, true);
        cc.SetAttr(EnumAttr.ATTR_MAXHP, maxHp + maxHPPercent);
        // Rate stats start from fixed bases (crit rate 0.05, crit damage 0.5, dodge 0, move and
        // attack speed 1) and add their tech percentages to those bases.
        double critRate = 0.05;
        double critHurt = 0.5;
        double missRate = 0;
        double hitRate = 0;
        critRate = critRate + skillMgr.AddtechAttr(critRate, techList, eTechAttr.TECH_ATTR_BINGO_PERCENT, true, true);
        critHurt = critHurt + skillMgr.AddtechAttr(critHurt, techList, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, true, true);
        missRate = missRate + skillMgr.AddtechAttr(missRate, techList, eTechAttr.TECH_ATTR_DODGE_PERCENT, true, true);
        hitRate = hitRate + skillMgr.AddtechAttr(hitRate, techList, eTechAttr.TECH_ATTR_HITRATE_PERCENT, true, true);
        cc.SetAttr(EnumAttr.ATTR_CRITRATE, critRate);
        cc.SetAttr(EnumAttr.ATTR_CRITHURT, critHurt);
        cc.SetAttr(EnumAttr.ATTR_DODGERATE, missRate);
        double speed = 1f;
        double attackSpeed = 1f;
        speed = speed + skillMgr.AddtechAttr(speed, techList, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, true, true);
        attackSpeed = attackSpeed + skillMgr.AddtechAttr(attackSpeed, techList, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT, true, true);
        cc.SetAttr(EnumAttr.ATTR_SPEED, speed);
        cc.SetAttr(EnumAttr.ATTR_ATTACKSPEED, attackSpeed);
        double hpRecover = 0;
        hpRecover = hpRecover + skillMgr.AddtechAttr(hpRecover, techList, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
        // Regeneration adds a flat part plus a percentage of maxHp, taken after HP's flat bonus
        // but before its percentage bonus.
        hpRecover = hpRecover + skillMgr.AddtechAttr(maxHp, techList, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, true);
        cc.SetAttr(EnumAttr.ATTR_HPRECOVER_VALUE, hpRecover);
        double hurtReduce = 0;
        double addHurt = 0;
        double hurtBack = 0;
        hurtReduce = hurtReduce + skillMgr.AddtechAttr(hurtReduce, techList, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, true, true);
        addHurt = addHurt + skillMgr.AddtechAttr(addHurt, techList, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, true, true);
        hurtBack = hurtBack + skillMgr.AddtechAttr(hurtBack, techList, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, true, true);
        // The final damage bonus scales the additive bonus: addHurt 0.2 with a 0.5 final bonus
        // gives 0.2 × 1.5 = 0.3.
        double finalHurtAdd = addHurt * (1 + skillMgr.AddtechAttr(addHurt, techList, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, true, true));
        cc.SetAttr(EnumAttr.ATTR_HURTREDUCE, hurtReduce);
        cc.SetAttr(EnumAttr.ATTR_HURTADD, finalHurtAdd);
        cc.SetAttr(EnumAttr.ATTR_DAMAGERETURN, hurtBack);

        double suckBlood = 0;
        suckBlood = suckBlood + skillMgr.AddtechAttr(suckBlood, techList, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, true, true);
        cc.SetAttr(EnumAttr.ATTR_SUCKBLOOD, suckBlood);

        double getExp = 0;
        getExp = getExp + skillMgr.AddtechAttr(getExp, techList, eTechAttr.TECH_ATTR_GETEXP, true, true);
        cc.SetAttr(EnumAttr.ATTR_GETEXP, getExp);
        return cc;
    }

    public MercenaryData GetCurrFightMercenary()
    {
        // Returns the held companion whose Pos equals MercenaryFightPos, or null when none
        // matches, as after a dismissal sets 255.
        List<MercenaryData> mercenaryList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        int currPos = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos;
        foreach (MercenaryData md in mercenaryList)
        {
            if (md.Pos == currPos)
            {
                return md;
            }
        }

        return null;
    }
}
