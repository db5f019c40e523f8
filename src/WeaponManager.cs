/*
 * The hero's special weapon (PlayerContent.SpecialWeaponID -> SpecialWeaponHolder), which grows
 * through the item qualities White..Red. Each quality has a WeaponAttrHolder row: its effects
 * (passive skills read by the stat card), and, for reaching it, the weapon experience, the
 * materials and a challenge to win. Weapon experience comes from items (AddWeaponExp), the
 * challenge is marked when it is won (CheckChallengeSuccess), and WeaponEvolve spends the
 * materials and raises the quality. Quality, experience and the challenge flag are saved on the
 * hero.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : SingletonObject<WeaponManager>
{
    /// <summary>
    /// 当前品质的武器属性ID (0 when the hero has no special weapon)
    /// </summary>
    public int GetCurrAttrID()
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return 0;
        }
        return GetAttrID(GetWeaponContent(), avatarData.WeaponQuality);
    }

    /// <summary>
    /// 增加武器经验; false when the weapon is at its top quality or already has all the experience
    /// the next quality needs
    /// </summary>
    public bool AddWeaponExp(int exp)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        WeaponAttrContent nextAttr = GetNextAttr();
        if (avatarData == null || nextAttr == null || exp <= 0)
        {
            return false;
        }
        int currExp = avatarData.WeaponExp;
        if (currExp >= nextAttr.NeedExp)
        {
            return false;
        }
        long newExp = (long)currExp + exp;
        if (newExp > nextAttr.NeedExp)
        {
            newExp = nextAttr.NeedExp;
        }
        avatarData.WeaponExp = (int)newExp;
        return true;
    }

    /// <summary>
    /// 能否进阶: 0 yes, -1 no next quality, -2 not enough weapon experience, -3 the challenge is
    /// not won yet, -4 not enough materials
    /// </summary>
    public int IsCanEvolve()
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        WeaponAttrContent nextAttr = GetNextAttr();
        if (avatarData == null || nextAttr == null)
        {
            return -1;
        }
        if (avatarData.WeaponExp < nextAttr.NeedExp)
        {
            return -2;
        }
        if (nextAttr.ChallengeID != 0 && avatarData.WeaponChallengeSuccess == 0)
        {
            return -3;
        }
        if (nextAttr.MaterialList != null)
        {
            for (int i = 0; i < nextAttr.MaterialList.Count; i++)
            {
                List<int> material = nextAttr.MaterialList[i].list;
                if (material.Count < 2)
                {
                    continue;
                }
                if (SingletonObject<ItemManager>.GetInst().GetItemNum(material[0]) < material[1])
                {
                    return -4;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 武器进阶 (same codes as IsCanEvolve)
    /// </summary>
    public int WeaponEvolve()
    {
        int errorCode = IsCanEvolve();
        if (errorCode != 0)
        {
            return errorCode;
        }
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        WeaponAttrContent nextAttr = GetNextAttr();
        if (nextAttr.MaterialList != null)
        {
            for (int i = 0; i < nextAttr.MaterialList.Count; i++)
            {
                List<int> material = nextAttr.MaterialList[i].list;
                if (material.Count < 2)
                {
                    continue;
                }
                SingletonObject<ItemManager>.GetInst().CostItem(material[0], material[1]);
            }
        }

        avatarData.WeaponExp = avatarData.WeaponExp - nextAttr.NeedExp;
        avatarData.WeaponChallengeSuccess = 0;
        avatarData.WeaponQuality = (byte)(avatarData.WeaponQuality + 1);

        ReplaceActiveSkill();
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        return 0;
    }

    /// <summary>
    /// 武器挑战: winning the challenge the next quality asks for marks it done
    /// </summary>
    public void CheckChallengeSuccess(int challengeID)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        WeaponAttrContent nextAttr = GetNextAttr();
        if (avatarData == null || nextAttr == null || nextAttr.ChallengeID == 0)
        {
            return;
        }
        if (nextAttr.ChallengeID == challengeID)
        {
            avatarData.WeaponChallengeSuccess = 1;
        }
    }

    /// <summary>
    /// 武器品质变化后刷新战斗中的武器被动技能
    /// </summary>
    public void ReplaceActiveSkill()
    {
        if (SingletonBehaviour<ClientMain>.GetInst() == null ||
            SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() != eGameState.Battle)
        {
            // Out of battle the stat card reads the weapon's passives from GetCurrAttrID.
            return;
        }
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        SpecialWeaponContent weapon = GetWeaponContent();
        if (avatarData == null || weapon == null)
        {
            return;
        }
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        int currQuality = avatarData.WeaponQuality;
        for (int quality = (int)eItemQuality.Normal; quality <= (int)eItemQuality.Red; quality++)
        {
            WeaponAttrContent attr = HolderManager.m_WeaponAttrHolder.GetStaticInfo(GetAttrID(weapon, quality));
            if (attr == null || attr.EffectList == null)
            {
                continue;
            }
            for (int i = 0; i < attr.EffectList.Count; i++)
            {
                List<int> effect = attr.EffectList[i].list;
                if (effect.Count < 2 || effect[0] != (int)eWeaponAttrType.PassiveSkillID)
                {
                    continue;
                }
                SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(effect[1]);
                if (skillUp == null)
                {
                    continue;
                }
                // The passives of lower qualities give way to the current quality's.
                avatar.RemoveUnActiveSkill(skillUp.Key);
                if (quality == currQuality)
                {
                    avatar.AddUnActiveSkill(skillUp, 1);
                }
            }
        }
    }

    private SpecialWeaponContent GetWeaponContent()
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return null;
        }
        PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(avatarData.PlayerID);
        if (playerContent == null)
        {
            return null;
        }
        return HolderManager.m_SpecialWeaponHolder.GetStaticInfo(playerContent.SpecialWeaponID);
    }

    private WeaponAttrContent GetNextAttr()
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null || avatarData.WeaponQuality >= (byte)eItemQuality.Red)
        {
            return null;
        }
        int nextID = GetAttrID(GetWeaponContent(), avatarData.WeaponQuality + 1);
        return HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextID);
    }

    private int GetAttrID(SpecialWeaponContent weapon, int quality)
    {
        if (weapon == null)
        {
            return 0;
        }
        switch ((eItemQuality)quality)
        {
            case eItemQuality.Normal:
                return weapon.WhiteID;
            case eItemQuality.Green:
                return weapon.GreenID;
            case eItemQuality.Blue:
                return weapon.BlueID;
            case eItemQuality.Purple:
                return weapon.PurpleID;
            case eItemQuality.Gold:
                return weapon.GoldID;
            case eItemQuality.DarkGold:
                return weapon.OrangeID;
            case eItemQuality.Red:
                return weapon.RedID;
        }
        return 0;
    }
}
