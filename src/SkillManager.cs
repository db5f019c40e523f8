/*
 * Gathers the player's skill rules and totals the stat bonuses from every source the player owns.
 * One large method walks learned skills, equipment, suits, jewel combos, god road, relice, maxed
 * heroes, the current weapon and collections. Each source resolves to a tech record whose lists
 * are summed into one dictionary keyed by eTechAttr. That same method refills the two jewel lists,
 * which CountTechByAttr and the properties read later. The class also runs learning, forgetting
 * and replacing of skills against avatar data. A ten-minute shop roll is driven by two timers in
 * Update, and skill description arguments are scaled by level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A singleton, so the two timers and the jewel lists below are shared by every caller for the
/// whole session.
/// </summary>
public class SkillManager : SingletonObject<SkillManager>
{
    /// <summary>
    /// Arms only the save timer. The shop refresh timer is set later by SetLeftTime or by an
    /// automatic RefreshShop.
    /// </summary>
    public SkillManager()
    {
        // Update copies the shop's remaining time into avatar data each time this 10-second timer
        // expires.
        m_pSaveTimer.SetTimer(10f);
    }

    /// <summary>
    /// Returns the live field, not a copy. GetTechAttrDict clears and refills it, so a reference
    /// held by a caller changes on every recompute.
    /// </summary>
    public List<int> JewelSkillUpList
    {
        get
        {
            return m_jewelSkillUpList;
        }
    }

    /// <summary>
    /// Combo keys from the jewel holder, at the same indexes as JewelSkillUpList. Both lists are
    /// refilled together in GetTechAttrDict.
    /// </summary>
    public List<int> JewelList
    {
        get
        {
            return m_activeJewelList;
        }
    }


    /// <summary>
    /// A skill content is the first of its chain when its own key equals the FirstSkillID it
    /// stores.
    /// </summary>
    public bool IsFirstSkill(SkillContent Content)
    {
        return Content.Key == Content.FirstSkillID;
    }

    /// <summary>
    /// Only the first learned entry with this id decides the result. An id the player has not
    /// learned reads as not new.
    /// </summary>
    public bool IsNewSkill(uint id)
    {
        List<SkillData> skillData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        for (int i = 0, iMax = skillData.Count; i < iMax; i++)
        {
            if (skillData[i].SkillUpID == id)
            {
                return skillData[i].IsNewSkill;
            }
        }
        return false;
    }

    /// <summary>
    /// Changes only the first matching learned entry. An unknown id does nothing.
    /// </summary>
    public void SetNewSkill(int skillupID, bool isNew)
    {
        List<SkillData> skillData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        for (int i = 0, iMax = skillData.Count; i < iMax; i++)
        {
            if (skillData[i].SkillUpID == skillupID)
            {
                skillData[i].IsNewSkill = isNew;
                break;
            }
        }
    }

    /// <summary>
    /// Finds the learned skill in slot pos, ignoring OnceMagic and RandomMagic kinds and entries
    /// with no static record. Those kinds do not hold a forgettable slot here. It removes the first
    /// match from avatar data and returns true, or returns false when nothing sits in that slot.
    /// </summary>
    public bool ForgetSkill(int pos)
    {
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        SkillData findSkillData = null;
        for (int i = 0, iMax = skillDataList.Count; i < iMax; i++)
        {
            SkillUpContent skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillDataList[i].SkillUpID);
            if (skillupContent == null)
            {
                continue;
            }
            if (skillupContent.SkillType == (int)eSkillUpType.OnceMagic ||
                skillupContent.SkillType == (int)eSkillUpType.RandomMagic)
            {
                continue;
            }
            if (skillDataList[i].Pos == pos)
            {
                findSkillData = skillDataList[i];
                break;
            }
        }

        if (findSkillData != null)
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveSkill(findSkillData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives a 5% bonus per level above 1, so level 1 gives 0 and level 3 gives (3-1)*0.05 = 0.1.
    /// The argument is unsigned, so level 0 wraps to uint.MaxValue in the subtraction under the
    /// default unchecked arithmetic.
    /// </summary>
    public float GetAttrPromotion(uint ulevel)
    {
        return (ulevel - 1) * 0.05f;
    }

    /// <summary>
    /// Picks one follow-up skill uniformly at random. Unity's integer Random.Range excludes its
    /// upper bound.
    /// </summary>
    public uint GetRandomNextSkill(SkillContent Content)
    {
        uint skillID = 0;
        int nextSkillIndex = UnityEngine.Random.Range(0, Content.NextSkill.Count);
        // With an empty NextSkill list, Range(0, 0) gives 0, this test fails, and 0 is returned as
        // "no next skill".
        if (Content.NextSkill.Count > nextSkillIndex)
        {
            skillID = (uint)Content.NextSkill[nextSkillIndex];
        }
        return skillID;
    }

    /// <summary>
    /// A skill counts as part of a chain whenever it names any first skill. A FirstSkillID of 0
    /// means it stands alone.
    /// </summary>
    public bool IsContinuous(SkillContent Content)
    {
        if (Content.FirstSkillID == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds to result the bonuses that scale with the three main attributes. These come first from
    /// every learned skill, then from the jewel-combo skillups left by the last GetTechAttrDict
    /// call. Call GetTechAttrDict first, or the jewel part uses stale or empty data. RandomMagic
    /// entries and ids with no static record add nothing.
    /// </summary>
    public void CountTechByAttr(ref Dictionary<int, int> result, double strengthValue, double agilityValue, double intelligenceValue)
    {
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        SkillUpContent skillupCotnent = null;
        foreach (SkillData data in skillDataList)
        {
            skillupCotnent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
            if (skillupCotnent == null)
            {
                continue;
            }
            if (skillupCotnent.SkillType == (int)eSkillUpType.RandomMagic)
            {
                continue;
            }
            CountTechByAttrPerSkillUp(ref result, skillupCotnent, strengthValue, agilityValue, intelligenceValue);
        }

        foreach (int skillupID in m_jewelSkillUpList)
        {
            skillupCotnent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
            if (skillupCotnent == null)
            {
                continue;
            }
            if (skillupCotnent.SkillType == (int)eSkillUpType.RandomMagic)
            {
                continue;
            }
            CountTechByAttrPerSkillUp(ref result, skillupCotnent, strengthValue, agilityValue, intelligenceValue);
        }
    }
    
    /// <summary>
    /// Each skillup may name up to three tech ids, one per main attribute. A tech id of 0 means no
    /// link. The matching attribute value divided by 100 becomes the multiplier. For example,
    /// strengthValue 250 gives 2.5, so a flat attack entry of 10 adds (int)(10 * 2.5) = 25.
    /// </summary>
    private void CountTechByAttrPerSkillUp(ref Dictionary<int, int> result, SkillUpContent skillupContent, double strengthValue, double agilityValue, double intelligenceValue)
    {
        int strengthTechID = 0;
        int agilityTechID = 0;
        int intelligenceTechID = 0;
        
        strengthTechID = skillupContent.StrengthPreAdd;
        agilityTechID = skillupContent.AgilityPreAdd;
        intelligenceTechID = skillupContent.IntelligencePreAdd;
        
        // Fixed at 1, so only the attribute value sets the scale.
        int skillLevel = 1;
        
        if (strengthTechID != 0)
        {
            CountMainAttrTech(result, strengthTechID, (skillLevel * strengthValue) / 100.0);
        }
        if (agilityTechID != 0)
        {
            CountMainAttrTech(result, agilityTechID, (skillLevel * agilityValue) / 100.0);
        }
        if (intelligenceTechID != 0)
        {
            CountMainAttrTech(result, intelligenceTechID, (skillLevel * intelligenceValue) / 100.0);
        }
    }

    /// <summary>
    /// The double passed as skillLevel is the attribute-derived multiplier, not a skill level. This
    /// list covers fewer keys than the int overload below. It has no strength, agility,
    /// intelligence, attack speed, max-cap or book-number entries.
    /// </summary>
    private void CountMainAttrTech(Dictionary<int, int> result, int techID, double skillLevel)
    {
        if (techID == 0)
        {
            return;
        }
        TechContent techContent = HolderManager.m_TechHolder.GetStaticInfo(techID);
        if (techContent == null)
        {
            return;
        }

        // Each stat field is passed twice, once as flat and once as percent. The list's first
        // element picks which of the two pairs actually adds anything.
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_VALUE, techContent.Livevaluemax, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_PERCENT, techContent.Livevaluemax, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_VALUE, techContent.Jinlivaluemax, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_PERCENT, techContent.Jinlivaluemax, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_VALUE, techContent.Attackvaluemax, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_PERCENT, techContent.Attackvaluemax, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, techContent.FinalAttackvaluemax, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_VALUE, techContent.Fangyuvalue, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, techContent.Fangyuvalue, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, techContent.FinalFangyuvalue, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HITRATE_PERCENT, techContent.HitRatevalue, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DODGE_PERCENT, techContent.Shanbilvvalue, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_PERCENT, techContent.Baojilv, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, techContent.Movespeed, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE, techContent.Shengminghuifu, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, techContent.Shengminghuifu, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE, techContent.Jinlihuifu, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT, techContent.Jinlihuifu, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, techContent.Baojishanghai, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, techContent.FinalBaojishanghai, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, techContent.Shanghaijianmian, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, techContent.Shanghaizengjia, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, techContent.FinalShanghaizengjia, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, techContent.Xixue, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, techContent.Shanghaifantan, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT, techContent.RegainTime, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_VALUE, techContent.Luck, skillLevel, false);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_PERCENT, techContent.Luck, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETEXP, techContent.GetExp, skillLevel, true);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETGOLD, techContent.GetGold, skillLevel, true);
    }

    /// <summary>
    /// Builds the full bonus dictionary from scratch, adding each source in turn. Keys are
    /// eTechAttr values, and the values are summed integers. Percent entries are later read through
    /// AddtechAttr as parts of 10000.
    /// </summary>
    public Dictionary<int, int> GetTechAttrDict()
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        SkillUpContent skillupCotnent = null;
        foreach (SkillData data in skillDataList)
        {
            // The stored level goes through GetExtraLevel before being used as the multiplier for
            // this skill's tech lists.
            int skilllevel = data.Level;       
            int extraLevel = SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel(skilllevel);
            skillupCotnent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
            // OnceMagic skills always count once, whatever their level. Any result of 0 or below
            // is also raised to 1, so a learned skill never adds zero or a negative amount.
            if (skillupCotnent != null && skillupCotnent.SkillType == (int)eSkillUpType.OnceMagic)
            {
                extraLevel = 1;
            }
            if (extraLevel <= 0)
            {
                extraLevel = 1;
            }
            InsertSkillTechAttr(ref result, data.SkillUpID, extraLevel);
        }
        // Both jewel lists are rebuilt here on every call. Anything read from them before this
        // point reflects the previous call.
        m_jewelSkillUpList.Clear();
        m_activeJewelList.Clear();
        List<int> jewelList = new List<int>();
        List<ItemData> equipData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
        List<int> equipList = new List<int>();
        int redEquipCount = 0;
        // In one pass over equipped items this gathers socketed jewel ids, applies ExtraSkill2
        // specials of the ExtraSkillUp kind, records item ids for the suit check, and counts items
        // of quality 7 or higher.
        foreach (ItemData data in equipData)
        {
            int jewel = data.JewelID;
            if (jewel != 0)
            {
                jewelList.Add(jewel);
            }
            int equipSpecial2 = data.ExtraSkill2;
            if(equipSpecial2 != 0)
            {
                EquipSpecialContent specialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(equipSpecial2);
                if(specialContent != null && specialContent.SpecialType == (int)eEquipSpecialType.ExtraSkillUp)
                {
                    // An ExtraSkillUp special carries its skillup id in SpecialArgs[0], so that
                    // list must have at least one element. The skillup applies at multiplier 1.
                    InsertSkillTechAttr(ref result, specialContent.SpecialArgs[0], 1);
                }
            }
            equipList.Add(data.ItemID);

            if(data.Quality >= 7)
            {
                redEquipCount++;
            }
        }

        // A suit is active when at least NeedNum of its listed item ids are among the equipped
        // items. For example, a suit listing four items with NeedNum 3 activates with any three of
        // them equipped.
        Dictionary<int, SuitContent> suitDict = HolderManager.m_SuitHolder.GetDict();
        foreach (KeyValuePair<int, SuitContent> kvPair in suitDict)
        {
            int num = 0;
            for (int i = 0, iMax = kvPair.Value.EquipList.Count; i < iMax; ++i)
            {
                if (equipList.Contains(kvPair.Value.EquipList[i]))
                {
                    num++;
                }
            }
            if (num >= kvPair.Value.NeedNum)
            {
                for (int j = 0, jMax = kvPair.Value.SuitSpecialList.Count; j < jMax; j++)
                {
                    EquipSpecialContent equipSpecial = HolderManager.m_EquipSpecialHolder.GetStaticInfo(kvPair.Value.SuitSpecialList[j]);
                    if (equipSpecial != null)
                    {
                        switch ((eEquipSpecialType)equipSpecial.SpecialType)
                        {
                            // A suit-level ExtraSkillUp applies its skillup once.
                            case eEquipSpecialType.ExtraSkillUp:
                                InsertSkillTechAttr(ref result, equipSpecial.SpecialArgs[0], 1);
                            break;
                            // This special scales with the quality-7+ count from the equipment
                            // pass. Three such items apply the skillup at multiplier 3, and with
                            // none it is skipped entirely.
                            case eEquipSpecialType.EachRedEquipExtra:
                            if(redEquipCount > 0)
                            {
                                InsertSkillTechAttr(ref result, equipSpecial.SpecialArgs[0], redEquipCount);
                            }
                            break;
                        }
                    }
                }
            }
        }

        // A jewel combo activates when all three of its jewel ids are among the socketed jewels.
        // Active combos are recorded in both jewel lists and apply their skillup once.
        Dictionary<int, JewelContent> jewelDict = HolderManager.m_JewelHolder.GetDict();
        foreach (KeyValuePair<int, JewelContent> kvPair in jewelDict)
        {
            if (!jewelList.Contains(kvPair.Value.jewel1))
            {
                continue;
            }
            if (!jewelList.Contains(kvPair.Value.jewel2))
            {
                continue;
            }
            if (!jewelList.Contains(kvPair.Value.jewel3))
            {
                continue;
            }

            // Contains alone cannot tell one copy from three. So when all three ids are equal, the
            // socketed copies are counted. A combo (5,5,5) with jewels [5,5] gives searchNum 2 and
            // is skipped.
            if (kvPair.Value.jewel1 == kvPair.Value.jewel2 && kvPair.Value.jewel2 == kvPair.Value.jewel3)
            {
                int searchNum = 0;
                foreach (int jewelindex in jewelList)
                {
                    if (jewelindex == kvPair.Value.jewel1)
                    {
                        searchNum++;
                    }
                }
                if (searchNum < 3)
                {
                    continue;
                }
            }
            m_jewelSkillUpList.Add(kvPair.Value.SkillupId);
            m_activeJewelList.Add(kvPair.Key);
            InsertSkillTechAttr(ref result, kvPair.Value.SkillupId, 1);
        }

        // Only god road entries flagged true add their skillup. Keys with no static record are
        // skipped.
        Dictionary<int, bool> godRoadDict = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetGodRoadData();
        foreach (KeyValuePair<int, bool> kvPair in godRoadDict)
        {
            if (kvPair.Value == true)
            {
                GodRoadContent godRoadContent = HolderManager.m_GodRoadHolder.GetStaticInfo(kvPair.Key);
                if (godRoadContent == null)
                {
                    continue;
                }
                InsertSkillTechAttr(ref result, godRoadContent.SkillUpID, 1);
            }
        }

        //神骨的技能树
        int reliceID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        // The three colour levels and the full-set skillup count only when the relice id from
        // GodRoadManager resolves to a record. Each colour level is looked up directly as a
        // ReliceTech key. A GetExtraArg result of 0 means no full-set skillup.
        ReliceContent reliceContent = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
        if (reliceContent != null)
        {
            int redLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
            ReliceTechContent relicetechRed = HolderManager.m_ReliceTechHolder.GetStaticInfo(redLevel);
            if (relicetechRed != null)
            {
                InsertSkillTechAttr(ref result, relicetechRed.nSkillupID, 1);
            }

            int greenLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
            ReliceTechContent relicetechGreen = HolderManager.m_ReliceTechHolder.GetStaticInfo(greenLevel);
            if (relicetechGreen != null)
            {
                InsertSkillTechAttr(ref result, relicetechGreen.nSkillupID, 1);
            }

            int yellowLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
            ReliceTechContent relicetechYellow = HolderManager.m_ReliceTechHolder.GetStaticInfo(yellowLevel);
            if (relicetechYellow != null)
            {
                InsertSkillTechAttr(ref result, relicetechYellow.nSkillupID, 1);
            }

            int suilupID = SingletonObject<ReliceManager>.GetInst().GetExtraArg(eReliceFullType.SkillUpID);
            if (suilupID != 0)
            {
                InsertSkillTechAttr(ref result, suilupID, 1);
            }
        }

        //有英雄满级被动加成
        List<UnLockheroData> unlockHeroList = SingletonObject<AvatarDataManager>.GetInst().ForverData.UnlockHeroList;
        // Every unlocked hero at level 200 or higher adds its GlobalSkillID once, so several maxed
        // heroes stack.
        for (int i = 0, iMax = unlockHeroList.Count; i < iMax; i++)
        {
            if (unlockHeroList[i].HeroLevel >= 200)
            {
                PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(unlockHeroList[i].PlayerID);
                if (playerContent != null)
                {
                    InsertSkillTechAttr(ref result, playerContent.GlobalSkillID, 1);
                }
            }
        }

        //武器属性
        int weaponAttrID = SingletonObject<WeaponManager>.GetInst().GetCurrAttrID();
        WeaponAttrContent weaponAttrContent = HolderManager.m_WeaponAttrHolder.GetStaticInfo(weaponAttrID);
        if (weaponAttrContent != null)
        {
            // Each effect is a list whose element 0 is the effect kind and element 1 its argument.
            // Only PassiveSkillID effects are used here, with element 1 as the skillup id.
            for (int i = 0, iMax = weaponAttrContent.EffectList.Count; i < iMax; i++)
            {
                if (weaponAttrContent.EffectList[i].list[0] == (int)eWeaponAttrType.PassiveSkillID)
                {
                    InsertSkillTechAttr(ref result, weaponAttrContent.EffectList[i].list[1], 1);
                }
            }
        }

        // These six keys also receive the avatar's stored extra values. After this step they are
        // always present in the result, even when their total is 0.
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
        InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_VALUE);

        List<CollectData> collectList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.CollectData;
        CollectContent collectContent;
        // Each collected entry adds the tech id stored for its current quality at multiplier 1.
        // DarkGold reads OrangeAttr, and quality values outside the listed cases add nothing.
        for (int i = 0, iMax = collectList.Count; i < iMax; i++)
        {
            int quality = collectList[i].Quality;
            collectContent = HolderManager.m_CollectHolder.GetStaticInfo(collectList[i].CollectID);
            if (collectContent == null)
            {
                continue;
            }
            switch ((eItemQuality)quality)
            {
                case eItemQuality.Normal:
                    InsertTechAttr(ref result, collectContent.WhiteAttr, 1);
                    break;
                case eItemQuality.Green:
                    InsertTechAttr(ref result, collectContent.GreenAttr, 1);
                    break;
                case eItemQuality.Blue:
                    InsertTechAttr(ref result, collectContent.BlueAttr, 1);
                    break;
                case eItemQuality.Purple:
                    InsertTechAttr(ref result, collectContent.PurpleAttr, 1);
                    break;
                case eItemQuality.Gold:
                    InsertTechAttr(ref result, collectContent.GoldAttr, 1);
                    break;
                case eItemQuality.DarkGold:
                    InsertTechAttr(ref result, collectContent.OrangeAttr, 1);
                    break;
                case eItemQuality.Red:
                    InsertTechAttr(ref result, collectContent.RedAttr, 1);
                    break;
                default:
                    break;
            }
        }

        return result;
    }
    
    /// <summary>
    /// Adds the avatar's GetExtraAttr value for one key. Unlike the list overload, it creates the
    /// key even when the value is 0.
    /// </summary>
    private void InsertTechAttr(ref Dictionary<int, int> result, eTechAttr techAttr)
    {
        int techValue = (int)techAttr;
        int extraValue = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(techAttr);

        if (result.ContainsKey(techValue))
        {
            result[techValue] += extraValue;
        }
        else
        {
            result.Add(techValue, extraValue);
        }
    }
    
    /// <summary>
    /// Turns a skillup id into its tech id (SkillId) and adds that tech's lists at resultLevel.
    /// Unknown ids and RandomMagic skillups are ignored, matching how the other paths here exclude
    /// RandomMagic.
    /// </summary>
    public void InsertSkillTechAttr(ref Dictionary<int, int> result, int skillupID, int resultLevel = 1)
    {
        SkillUpContent skillupContent =  HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
        if(skillupContent == null)
        {
            return;
        }
        if(skillupContent.SkillType == (int)eSkillUpType.RandomMagic)
        {
            return;
        }
        int techID = skillupContent.SkillId;
        InsertTechAttr(ref result, techID, resultLevel);
    }

    /// <summary>
    /// Applies every stat list of one tech record at the given multiplier. A tech id with no record
    /// adds nothing. This is the widest key set in the class, covering main attributes, attack
    /// speed, max caps and book number. That is why GetTechAttrDict routes every source through
    /// here.
    /// </summary>
    public void InsertTechAttr(ref Dictionary<int, int> result, int techID, int resultLevel)
    {
        TechContent techContent = HolderManager.m_TechHolder.GetStaticInfo(techID);
        if (techContent != null)
        {
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_VALUE, techContent.Livevaluemax, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXHP_PERCENT, techContent.Livevaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_VALUE, techContent.Jinlivaluemax, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAXMP_PERCENT, techContent.Jinlivaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_VALUE, techContent.Attackvaluemax, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACK_PERCENT, techContent.Attackvaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, techContent.FinalAttackvaluemax, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_VALUE, techContent.Fangyuvalue, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, techContent.Fangyuvalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, techContent.FinalFangyuvalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HITRATE_PERCENT, techContent.HitRatevalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DODGE_PERCENT, techContent.Shanbilvvalue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_PERCENT, techContent.Baojilv, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, techContent.Movespeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT, techContent.AttackSpeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE, techContent.Shengminghuifu, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, techContent.Shengminghuifu, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE, techContent.Jinlihuifu, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT, techContent.Jinlihuifu, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, techContent.Baojishanghai, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, techContent.FinalBaojishanghai, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, techContent.Shanghaijianmian, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, techContent.Shanghaizengjia, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, techContent.FinalShanghaizengjia, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, techContent.Xixue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, techContent.Shanghaifantan, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT, techContent.RegainTime, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_VALUE, techContent.Strength, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_STRENGTH_PERCENT, techContent.Strength, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_VALUE, techContent.Agility, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_AGILITY_PERCENT, techContent.Agility, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, techContent.Intelligence, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT, techContent.Intelligence, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_VALUE, techContent.Luck, resultLevel, false);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_LUCK_PERCENT, techContent.Luck, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETEXP, techContent.GetExp, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_GETGOLD, techContent.GetGold, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT, techContent.MaxShanbi, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT, techContent.MaxBaoji, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT, techContent.MaxShanghaijianmian, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT, techContent.MaxXixue, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT, techContent.MaxCD, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT, techContent.MaxMoveSpeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT, techContent.MaxShanghaifantan, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT, techContent.MaxAttackSpeed, resultLevel, true);
            InsertTechAttr(ref result, eTechAttr.TECH_ATTR_MAX_BOOK_NUM, techContent.MaxBookNum, resultLevel, false);
        }
    }
    
    /// <summary>
    /// The list is [kind, amount]. Kind 1 marks a flat value and kind 2 a percent value. An amount
    /// of 0 returns early, and a kind that does not match bPercent adds nothing, so each paired
    /// call contributes to at most one of its two keys. The sum amount * nLevel is truncated toward
    /// zero before being added. For example, [2, 150] at level 3 adds 450 to the percent key.
    /// </summary>
    public void InsertTechAttr(ref Dictionary<int, int> result, eTechAttr techAttr, List<int> list, double nLevel, bool bPercent)
    {
        // Both list[0] and list[1] are read, so every list passed in must have at least two
        // elements.
        if (list[1] == 0)
        {
            return;
        }
        int dwTechID = (int)techAttr;
        if (!bPercent)
        {
            if (list[0] == 1)
            {
                if (result.ContainsKey(dwTechID))
                {
                    result[dwTechID] += (int)(list[1] * nLevel);
                }
                else
                {
                    result.Add(dwTechID, (int)(list[1] * nLevel));
                }
            }
        }
        else
        {
            if (list[0] == 2)
            {
                if (result.ContainsKey(dwTechID))
                {
                    result[dwTechID] += (int)(list[1] * nLevel);
                }
                else
                {
                    result.Add(dwTechID, (int)(list[1] * nLevel));
                }
            }
        }
    }
    
    /// <summary>
    /// Reads one key as a bonus. A missing key gives 0. Flat keys return the stored integer.
    /// Percent keys are parts of 10000: with bPercentAdd a stored 450 gives 0.045, and otherwise it
    /// gives input * 450 / 10000, so input 2000 returns 90.
    /// </summary>
    public double AddtechAttr(double input, Dictionary<int, int> attrDict, eTechAttr attrType, bool percent = false, bool bPercentAdd = false)
    {
        double retValue = 0;
        if (attrDict.ContainsKey((int)attrType))
        {
            if (percent)
            {
                if (bPercentAdd)
                {
                    retValue = attrDict[(int)attrType] / (10000f);
                }
                else
                {
                    retValue = (input * attrDict[(int)attrType]) / 10000;
                }
            }
            else
            {
                retValue = attrDict[(int)attrType];
            }
        }
        return retValue;
    }

    /// <summary>
    /// Rerolls the three shop slots. Passing true also restarts the ten-minute countdown and saves
    /// it to avatar data, which the timer-driven call in Update relies on to rearm itself. Existing
    /// shop entries are cleared before new ones are added.
    /// </summary>
    public void RefreshShop(bool auto = false)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return;
        }
        if (auto)
        {
            avatarData.LeftSkillRefreshTime = 10 * 60;//十分钟
            m_pTimer.SetTimer(10 * 60);
        }
        avatarData.ClearShopSkill();

        Dictionary<int, SkillUpContent> skillupDict = HolderManager.m_SkillUpHolder.GetDict();
        List<int> idList = new List<int>(); 
        foreach (KeyValuePair<int, SkillUpContent> kvPair in skillupDict)
        {
            // Only skillups whose key falls in the 90xxxx block are offered. Integer division
            // makes 901234 / 10000 == 90.
            if(kvPair.Key / 10000 == 90)
            {
                idList.Add(kvPair.Key);
            }
        }
        List<SkillData> allSkillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        // Draws up to three distinct candidates for slots 0, 1 and 2. With fewer candidates, the
        // later slots stay empty.
        for (int i = 0; i < 3; i ++)
        {
            if(idList.Count <= 0)
            {
                break;
            }
            int randomIndex = UnityEngine.Random.Range(0, idList.Count);
            // GetSkill matches by skill name, so any learned rank of the same named skill counts
            // as owned. The offer is then one level above the owned level, or level 1 when not
            // owned.
            SkillData findSkilldData = GetSkill(idList[randomIndex]);
            if (findSkilldData != null)
            {
                SkillData skilldata = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
                skilldata.SkillUpID = idList[randomIndex];
                skilldata.Pos = i;
                skilldata.Level = findSkilldData.Level + 1;
                skilldata.IsNewSkill = false;
                avatarData.AddShopSkill(skilldata,true);
            }
            else
            {
                SkillData skilldata = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
                skilldata.SkillUpID = idList[randomIndex];
                skilldata.Pos = i;
                skilldata.Level = 1;
                skilldata.IsNewSkill = false;
                avatarData.AddShopSkill(skilldata,true);
            }
            // Removing the drawn id keeps it from being offered twice in one refresh. Dictionary
            // keys are unique, so only that entry goes.
            idList.Remove(idList[randomIndex]);
        }
    }

    /// <summary>
    /// Counts learned skills whose static SkillType is 0. Entries with no static record are not
    /// counted.
    /// </summary>
    public int GetBeidongNum()
    {
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        int num = 0;
        foreach(SkillData data in skillDataList)
        {
            SkillUpContent skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
            if (skillupContent != null && skillupContent.SkillType == 0)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Returns the lowest of the six slots (0 to 5) not held by a SkillType 0 skill, or -1 when all
    /// six are held. With such skills in slots 0, 1 and 3 it returns 2. Skills of other types never
    /// block a slot.
    /// </summary>
    public int GetEmptyPos()
    {
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        for(int i = 0; i < 6; i++)
        {
            bool exist = false;
            foreach (SkillData data in skillDataList)
            {
                SkillUpContent skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
                if (skillupContent != null && skillupContent.SkillType == 0 && data.Pos == i)
                {
                    exist = true;
                    break;
                }
            }
            if(!exist)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Looks up a learned skill by the skill name of the given id, not by id. An upgraded or
    /// replaced id of the same skill is still found. It returns null when the id has no static
    /// record or no learned skill shares its name.
    /// </summary>
    public SkillData GetSkill(int skillUpID)
    {
        SkillUpContent skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        if(skillupContent == null)
        {
            return null;
        }
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        foreach (SkillData data in skillDataList)
        {
            SkillUpContent currSkillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
            if (currSkillupContent != null && currSkillupContent.SkillName == skillupContent.SkillName)
            {
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// Learns a new skill or raises an owned one by one level. The full-slots check comes first and
    /// only blocks skills not yet owned, so owned skills can still be upgraded with every slot
    /// taken. It returns false on failure, showing a red tip for full slots or max level.
    /// </summary>
    public bool LearnSkill(int skillUpID)
    {
        int emptyPos = GetEmptyPos();
        SkillData skillData = GetSkill(skillUpID);
        if (emptyPos == -1 && skillData == null)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000209), Color.red);
            return false;
        }
        SkillUpContent sumSkillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        if (sumSkillupContent == null)
        {
            return false;
        }
        if (skillData == null)
        {
            // Only reached when skillData was null, and the first check rules out -1 in that case,
            // so emptyPos is a real slot here.
            skillData = new SkillData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.Skill));
            //学习技能的时候，神器附带技能
            skillData.SkillUpID = SingletonObject<ItemManager>.GetInst().EquipSpecialReplaceSkill(skillUpID);
            // The stored id may differ from skillUpID, because ItemManager can swap it for an
            // equipment-linked variant.
            skillData.Level = 1;
            skillData.Pos = emptyPos;
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddSkill(skillData, true);
        }
        else
        {
            // The cap is the static maximum plus the avatar's ExtraSkillLevel. With a maximum of 5
            // and an extra of 2, a skill at level 7 is refused.
            if (skillData.Level >= sumSkillupContent.SkillMostLevel + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000079), Color.red);
                return false;
            }
            skillData.Level++;
        }
        // The green tip shows the new level against the same cap. The avatar card is refreshed
        // after every successful learn or upgrade.
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(2000207, skillData.Level, sumSkillupContent.SkillMostLevel + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel), Color.green);
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();

        return true;
    }

    /// <summary>
    /// Swaps the id of the first learned skill holding before, keeping its level and slot. In
    /// battle the live avatar must also drop the old skill and gain the new one. Otherwise the
    /// change would only take effect outside battle.
    /// </summary>
    public void ReplaceSkill(int before,int after)
    {
        List<SkillData> skillDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
        foreach (SkillData data in skillDataList)
        {
            if (data.SkillUpID == before)
            {
                data.SkillUpID = after;
                if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
                {
                    SkillUpContent beforeContent = HolderManager.m_SkillUpHolder.GetStaticInfo(before);
                    if (beforeContent != null)
                    {
                        SingletonObject<Avatar>.GetInst().RemoveUnActiveSkill(beforeContent.Key);
                    }

                    SkillUpContent afterContent = HolderManager.m_SkillUpHolder.GetStaticInfo(after);
                    if (afterContent != null)
                    {
                        SingletonObject<Avatar>.GetInst().AddUnActiveSkill(afterContent, data.Level);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Finds the shop entry in slot pos and learns its skillup through LearnSkill. The Level stored
    /// on the shop entry is not read; LearnSkill derives the level from what is owned. The entry
    /// leaves the shop only when learning succeeds, so a failed buy keeps it offered.
    /// </summary>
    public bool LearnSkillFromShop(int pos)
    {
        List<SkillData> skillShopData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillShopData;
        SkillData findSkillData = null;
        foreach (SkillData data in skillShopData)
        {
            if (data.Pos == pos)
            {
                findSkillData = data;
                break;
            }
        }

        if (findSkillData == null)
        {
            return false;
        }
        if (LearnSkill(findSkillData.SkillUpID))
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.RemoveShopSkill(findSkillData);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restarts the shop countdown with the given number of seconds.
    /// </summary>
    public void SetLeftTime(float time)
    {
        m_pTimer.SetTimer(time);
    }

    /// <summary>
    /// Remaining seconds until the next shop refresh, truncated to a whole number.
    /// </summary>
    public int GetSkillShopLeftTime()
    {
        if (m_pTimer != null)
        {
            return (int)m_pTimer.GetLeftTime();
        }
        return 0;
    }

    /// <summary>
    /// Polls both timers on each call. When the refresh timer expires, the shop is rerolled, the
    /// timer restarts at ten minutes, and an open shop view reloads its data. Because of the else,
    /// the save step is skipped on a call where a refresh fires, since the refresh has just stored
    /// a fresh time anyway.
    /// </summary>
    public void Update()
    {
        if (m_pTimer.IsExpired(true))
        {
            RefreshShop(true);
            if (SingletonObject<SkillShopMediator>.GetInst().IsOpen)
            {
                SingletonObject<SkillShopMediator>.GetInst().InitData();
            }
        }
        else if (m_pSaveTimer.IsExpired(true))
        {
            AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            if (avatarData != null)
            {
                // Stores the remaining refresh time in avatar data, so the countdown value is kept
                // alongside the avatar.
                avatarData.LeftSkillRefreshTime = (int)m_pTimer.GetLeftTime();
            }
        }
    }

    /// <summary>
    /// Builds the description text for a skill at a given level. Level 0 gives an empty string.
    /// Only arguments marked "*lv" are scaled; all others pass through as written.
    /// </summary>
    public string GetSkillDesArgs(SkillUpContent skillupContent, int skilllevel)
    {
        if (skilllevel == 0 )
        {
            return string.Empty;
        }
        string[] args = new string[skillupContent.DesArg.Count];

        for (int i = 0, iMax = args.Length; i < iMax; i++)
        {
            args[i] = skillupContent.DesArg[i];

            if (args[i].Contains("*lv"))
            {
                // The marker is removed before parsing. If parsing fails, the empty catch leaves
                // the argument as this stripped text.
                args[i] = args[i].Replace("*lv", string.Empty);

                if (args[i].Contains("%"))
                {
                    try
                    {
                        // The percent path drops the last character before parsing, so it expects
                        // "%" at the end. For example, "12*lv%" becomes "12%", which parses to 12.
                        float param = MyConvert_Convert.ToSingle(args[i].Substring(0, args[i].Length - 1));
                        if(skillupContent.SkillType == (int)eSkillUpType.RandomMagic)
                        {
                            // RandomMagic grows by 5% per level above 1. At level 3, 12 becomes 12
                            // * 1.1 = 13.2 and shows as "13.2%". Other kinds multiply by level, so
                            // 12 at level 3 shows as "36%".
                            param *= (1 + SingletonObject<SkillManager>.GetInst().GetAttrPromotion((uint)skilllevel));
                        }
                        else
                        {
                            param *= skilllevel;
                        }
                        // The format "0.##" keeps at most two decimals and drops trailing zeros,
                        // so 13.20 prints as 13.2.
                        args[i] = param.ToString("0.##") + "%";
                    }
                    catch
                    {

                    }

                }
                else
                {
                    try
                    {
                        float param = MyConvert_Convert.ToSingle(args[i]);
                        if (skillupContent.SkillType == (int)eSkillUpType.RandomMagic)
                        {
                            param *= (1 + SingletonObject<SkillManager>.GetInst().GetAttrPromotion((uint)skilllevel));
                        }
                        else
                        {
                            param *= skilllevel;
                        }
                        args[i] = param.ToString("0.##");
                    }
                    catch
                    {

                    }

                }
            }
        }
        
        // The scaled arguments fill the placeholders of the text whose id is stored in Des.
        return Common.GetTextS((uint)skillupContent.Des, args);
    }

    /// <summary>
    /// Checks the skill's cost against the matching resource, MP for MpCost and HP for HpCost,
    /// allowing an exact match. Any other cost type returns false.
    /// </summary>
    public static bool IsMpEnough(CSkillupInfo skillInfo, CBaseNpc pNpc)
    {
        if (skillInfo.skilluploader.CostType == (int)eSkillCostType.MpCost)
        {
            if (pNpc.GetMp() >= skillInfo.GetCostValue())
            {
                return true;
            }
        }
        else if (skillInfo.skilluploader.CostType == (int)eSkillCostType.HpCost)
        {
            if (pNpc.GetHp() >= skillInfo.GetCostValue())
            {
                return true;
            }
        }
        return false;
    }


    private Timer m_pTimer = new Timer();//刷新技能商店的定时器
    private Timer m_pSaveTimer = new Timer();//保存技能商店时间定时器

    /// <summary>
    /// Skillup ids of the jewel combos active at the last GetTechAttrDict call. CountTechByAttr
    /// reads this list.
    /// </summary>
    private List<int> m_jewelSkillUpList = new List<int>();
    /// <summary>
    /// Jewel-combo keys at the same indexes as m_jewelSkillUpList.
    /// </summary>
    private List<int> m_activeJewelList = new List<int>();
}
