/*
 * Tracks the upgrade of three coloured relic slots (red, green, yellow), whose experience and
 * level are stored on the avatar data. RequestUpRelice picks a slot and loads its experience and
 * level. AddReliceExp then adds the consumed gem amounts and may advance one level, and
 * RequestUpRelice writes both values back. IsAllFull checks that every slot sits at a final level
 * with full experience, and GetExtraArg needs that check to pass before it returns a bonus value
 * from the current relic entry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 圣物管理类
/// </summary>
public class ReliceManager : SingletonObject<ReliceManager> {

    /// <summary>
    /// 请求提升圣物(计算圣物经验的方法)
    /// </summary>
    /// <param name="reliceContent"></param>
    /// <param name="reliceTechContent"></param>
    /// <param name="mType"></param>
    /// <param name="newTechID"></param>
    /// <param name="exp"></param>
    /// <param name="sGemConsumeList"></param>
    /// <returns></returns>
    public int RequestUpRelice(ReliceContent reliceContent, ReliceTechContent reliceTechContent, EnumGemHoleType mType, ref int newTechID, ref int exp, List<stGemConsumeInfo> sGemConsumeList)
    {
        // Returns 0 before reading the avatar data, so exp and newTechID keep whatever values the
        // caller passed in.
        if (reliceContent == null || reliceTechContent == null)
        {
            return 0;
        }
        // Each colour draws experience only from its own cost item: red from nFirstCostItem, green
        // from nSecondCostItem and yellow from nThirdCostItem. Any other hole type skips the
        // switch, and the incoming exp is returned untouched. reliceTechContent is not looked up
        // here, so the caller must pass the entry that matches the slot's current level.
        switch (mType)
        {
            case EnumGemHoleType.GemHoleType_red:
                exp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedExp;
                newTechID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
                AddReliceExp(reliceContent, reliceTechContent, ref exp, ref newTechID, reliceContent.nFirstCostItem, sGemConsumeList);
                // Writing back after the call stores the new values on the avatar data. The stored
                // level is a tech entry ID, not a count.
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedExp = exp;
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel = newTechID;
                break;
            case EnumGemHoleType.GemHoleType_green:
                exp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenExp;
                newTechID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
                AddReliceExp(reliceContent, reliceTechContent, ref exp, ref newTechID, reliceContent.nSecondCostItem, sGemConsumeList);
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenExp = exp;
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel = newTechID;
                break;
            case EnumGemHoleType.GemHoleType_yellow:
                exp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowExp;
                newTechID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
                AddReliceExp(reliceContent, reliceTechContent, ref exp, ref newTechID, reliceContent.nThirdCostItem, sGemConsumeList);
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowExp = exp;
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel = newTechID;
                break;
        }
        // The returned value equals the exp ref parameter after the update.
        return exp;
    }

    /// <summary>
    /// 添加圣物经验
    /// </summary>
    /// <param name="reliceContent">静态数据</param>
    /// <param name="reliceTechContent"></param>
    /// <param name="exp">当前经验</param>
    /// <param name="level">提升后等级</param>
    /// <param name="costItemID">消耗物品id</param>
    /// <param name="sGemConsumeList">提升消耗物品</param>
    void AddReliceExp(ReliceContent reliceContent, ReliceTechContent reliceTechContent, ref int exp, ref int level, int costItemID, List<stGemConsumeInfo> sGemConsumeList)
    {
        // Only entries whose uiGemId equals costItemID count, and repeated entries of the same gem
        // are summed. For example, two entries with nNum 10 and 20 give 30, and an empty list adds
        // nothing.
        int getExp = 0;
        foreach (stGemConsumeInfo info in sGemConsumeList)
        {
            if (info.uiGemId == costItemID)
            {
                getExp += info.nNum;
            }
        }

        exp = exp + getExp;

        // At most one level is gained per call, even if the total passes later thresholds.
        // Example: with nNeedExp 100, exp 80 and getExp 30, exp becomes 110. If the next entry
        // also has a next, exp becomes 10 and level becomes nNextID.
        if (exp >= reliceTechContent.nNeedExp)
        {
            // 计算升级后还有没有更上级
            if (reliceTechContent.nNextID != 0)
            {
                // 下下级
                ReliceTechContent newReliceTecContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceTechContent.nNextID);
                // When the next entry is the final one, the overflow is not subtracted, so in the
                // example exp stays 110 at the final level.
                if (newReliceTecContent.nNextID != 0)
                {
                    // 减去下级经验
                    exp = exp - reliceTechContent.nNeedExp;
                }
                level = reliceTechContent.nNextID;
            }
            else
            {
                // At the final level, experience is clamped to exactly nNeedExp, and IsAllFull
                // accepts that value as full.
                exp = reliceTechContent.nNeedExp;
            }
            //更新头像界面信息
            AvatarDataManager.GetInst().UpdateAvatarCard();
        }
    }

    /// <summary>
    /// 判断3个槽都满级时的资格
    /// </summary>
    /// <returns></returns>
    public bool IsAllFull()
    {
        // 红槽
        int redLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
        // A slot counts as full only if its stored level ID resolves to an entry, that entry has
        // no next, and its experience reaches nNeedExp. Slots are checked red, green, then yellow,
        // and the first one that fails returns false.
        ReliceTechContent redReliceTecContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(redLevel);
        if (redReliceTecContent == null)
            return false;
        if (redReliceTecContent.nNextID != 0)
            return false;
        int redExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedExp;
        if (redExp < redReliceTecContent.nNeedExp)
            return false;
        // 绿槽
        int greenLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
        ReliceTechContent greenReliceTecContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(greenLevel);
        if (greenReliceTecContent == null)
            return false;
        if (greenReliceTecContent.nNextID != 0)
            return false;
        int greenExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenExp;
        if (greenExp < greenReliceTecContent.nNeedExp)
            return false;
        // 黄槽
        int yellowLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
        ReliceTechContent yellowReliceTecContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(yellowLevel);
        if (yellowReliceTecContent == null)
            return false;
        if (yellowReliceTecContent.nNextID != 0)
            return false;
        int yellowExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowExp;
        if (yellowExp < yellowReliceTecContent.nNeedExp)
            return false;
        return true;
    }

    /// <summary>
    /// 获取资格
    /// </summary>
    /// <param name="fullType"></param>
    /// <returns></returns>
    public int GetExtraArg(eReliceFullType fullType)
    {
        // 检测是否满级
        if (!IsAllFull())
            return 0;
        // The relic entry whose bonus applies comes from the god-road manager's extra argument,
        // not from any slot.
        int crruentModuleID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        ReliceContent reliceContent = HolderManager.m_ReliceHolder.GetStaticInfo(crruentModuleID);
        // The bonus applies only if the entry's byFullType equals the requested type. Otherwise,
        // or if the entry is missing, the method returns 0.
        if (reliceContent != null && reliceContent.byFullType == (byte)fullType)
        {
            // SkillUpID and ExtraSummonAttr return the configured nFullArg, while BooksDouble and
            // DamageReturn act as flags and return 1.
            switch (fullType)
            {
                case eReliceFullType.SkillUpID:
                    return reliceContent.nFullArg;
                case eReliceFullType.BooksDouble:
                    return 1;
                case eReliceFullType.ExtraSummonAttr:
                    return reliceContent.nFullArg;
                case eReliceFullType.DamageReturn:
                    return 1;
            }
        }
        return 0;
    }
}
