/*
 * Keeps the hero's saved daily mission list in step with play and pays out mission rewards. Game
 * events go into UpdateMission, which raises Process on every saved mission whose static
 * CompleteCondition matches the event, and IsMissionCompleted checks Process against the same
 * quality-scaled targets. RemoveMission drops a mission, counts toward a bonus item every tenth
 * time, and rerolls a fresh set through RefreshMissionEveryday once the list is empty. Reward
 * amounts come from static award values scaled by hero level, mission quality and fuwen effects.
 * All state lives in AvatarDataManager's ForverData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager:SingletonObject<MissionManager>
{
    /// <summary>
    /// 更新任务信息
    /// </summary>
    public void UpdateMission(eMissionType type, int arg )
    {
        List<MissionData> myMissionInfo = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        for (int i = 0, cnt = myMissionInfo.Count; i < cnt; i++)
        {
            // Static mission data is looked up by ID; saved missions with no static entry are
            // skipped.
            MissionContent missionContent = HolderManager.m_MissionHolder.GetStaticInfo(myMissionInfo[i].MissionID);
            if (missionContent == null)
            {
                continue;
            }
            // Only missions whose static CompleteCondition equals the event type move forward, so
            // one call can advance several missions at once.
            if ((byte)type != missionContent.CompleteCondition)
            {
                continue;
            }
            switch (type)
            {
                case eMissionType.ClearMode:
                case eMissionType.KillBoss:
                    {
                        // These types are one-shot: a matching arg sets Process to 1, and
                        // IsMissionCompleted treats Process >= 1 as done.
                        if (missionContent.CompleteArg[0] == arg)
                        {
                            myMissionInfo[i].Process = 1;
                        }
                    }
                    break;
                case eMissionType.KillMonster:
                case eMissionType.Collect:
                    {
                        if (missionContent.CompleteArg.Count != 2)
                        {
                            // This continue moves on to the next mission in the for loop, so a
                            // mission whose CompleteArg does not hold exactly two values never
                            // advances.
                            continue;
                        }
                        if (arg == missionContent.CompleteArg[0])
                        {
                            myMissionInfo[i].Process += 1;
                            // The goal is CompleteArg[1] times Quality, and Process is capped
                            // there. For example, CompleteArg [id, 5] with Quality 3 stops
                            // counting at 15.
                            if (myMissionInfo[i].Process > (missionContent.CompleteArg[1] * myMissionInfo[i].Quality))
                            {
                                myMissionInfo[i].Process = (missionContent.CompleteArg[1] * myMissionInfo[i].Quality);
                            }
                        }
                    }
                    break;
                case eMissionType.KillMonsterNum:
                case eMissionType.KillElite:
                case eMissionType.KillLeader:
                case eMissionType.LuckyLottery:
                case eMissionType.JinglianEquip:
                case eMissionType.XilianEquip:
                    {
                        // These types count every event of the type and ignore arg; the goal is
                        // CompleteArg[0] times Quality, capped the same way.
                        myMissionInfo[i].Process += 1;
                        if (myMissionInfo[i].Process > (missionContent.CompleteArg[0] * myMissionInfo[i].Quality))
                        {
                            myMissionInfo[i].Process = (missionContent.CompleteArg[0] * myMissionInfo[i].Quality);
                        }
                    }
                    break;
            }
        }
    }
    public bool IsMissionCompleted(int missionID)
    {
        bool isCompleted = false;
        List<MissionData> myMissionInfo = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        MissionContent missionContent = HolderManager.m_MissionHolder.GetStaticInfo(missionID);
        if (missionContent == null)
        {
            return false;
        }
        bool foundFlag = false;
        MissionData missionInfo = null;
        // The first saved mission with a matching ID is used. A missing static entry, a mission
        // not held, or a malformed arg list all give false.
        foreach (MissionData myMission in myMissionInfo)
        {
            if (myMission.MissionID == missionID)
            {
                foundFlag = true;
                missionInfo = myMission;
                break;
            }
        }
        if (!foundFlag)
        {
            return false;
        }
        switch ((eMissionType)missionContent.CompleteCondition)
        {
            case eMissionType.ClearMode:
            case eMissionType.KillBoss:
                {
                    if (missionInfo.Process >= 1)
                    {
                        isCompleted = true;
                    }
                }
                break;
            case eMissionType.KillMonster:
            case eMissionType.Collect:
                {
                    if (missionContent.CompleteArg.Count != 2)
                    {
                        return false;
                    }
                    // These thresholds are the same caps UpdateMission clamps to, so clamped
                    // progress reaches the goal exactly.
                    if (missionInfo.Process >= (missionContent.CompleteArg[1] * missionInfo.Quality))
                    {
                        isCompleted = true;
                    }
                }
                break;
            case eMissionType.KillMonsterNum:
            case eMissionType.KillElite:
            case eMissionType.KillLeader:
            case eMissionType.LuckyLottery:
            case eMissionType.JinglianEquip:
            case eMissionType.XilianEquip:
                {
                    if (missionInfo.Process >= (missionContent.CompleteArg[0] * missionInfo.Quality))
                    {
                        isCompleted = true;
                    }
                }
                break;
        }
        return isCompleted;
    }
    
    /// <summary>
    /// 删除任务
    /// </summary>
    /// <param name="missionInfo"></param>
    public void RemoveMission(MissionData missionInfo)
    {
        SingletonObject<AvatarDataManager>.GetInst().ForverData.RemoveMission(missionInfo, true);
        byte currMissionCnt = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionNum;
        // MissionNum counts finished missions toward the bonus. For example, 9 becomes 10, is
        // stored as 0, and item 43000018 is granted once.
        currMissionCnt++;
        if (currMissionCnt >= 10)
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionNum = (byte)(currMissionCnt - 10);
            ItemData scratchItem = SingletonObject<ItemManager>.GetInst().AddItem(43000018, 1, string.Empty);
            // The award popup shows the quality of the item that was actually added.
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(43000018,scratchItem.Quality,1);
        }
        else
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionNum = currMissionCnt;
        }
        // Removing the last mission rolls a new set at once, so the list is refilled before the UI
        // refresh below.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList.Count <= 0)
        {
           RefreshMissionEveryday();
        }
        //刷新任务界面
        if (SingletonObject<MissionMediator>.GetInst().IsOpen)
        {
            SingletonObject<MissionMediator>.GetInst().RefreshMission();
        }
    }

    public bool HasHighQualityMission()
    {
        List<MissionData> myMissionInfo = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        for (int i = 0, cnt = myMissionInfo.Count; i < cnt;i++ )
        {
            // Returns true as soon as any held mission has Quality of 6 or more.
            if (myMissionInfo[i].Quality >= 6)
            {
                return true;
            }
        }
        return false;
    }
    //每天刷新任务
    public void RefreshMissionEveryday()
    {
        SingletonObject<AvatarDataManager>.GetInst().ForverData.ClearMission(false);
        // Luck narrows the roll range, which makes the low quality thresholds more likely to hit.
        int myLuck = (int)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_LUCK);
        Dictionary<int, MissionContent> missionList = HolderManager.m_MissionHolder.GetDict();
        List<int> missionIDList = new List<int>();
        List<int> selectedMissionList = new List<int>();
        List<MissionData> resultList = new List<MissionData>();

        for (int i = 0; i < 10; i++)
        {
            // The range is 10000 / (luck/1000 + 1), with an exclusive top. With luck 0, values run
            // from 0 to 9999, so Red needs exactly 0 and Normal covers 2001 to 9999. With luck
            // 1000, values run from 0 to 4999, so Normal drops to 2001 to 4999. With luck 9000,
            // values run from 0 to 999, and Green and Normal can no longer be rolled.
            int random = UnityEngine.Random.Range(0, (int)(10000 / ((myLuck / 1000.0f)+1)));
            
            eItemQuality ranMissionQuality = eItemQuality.Normal;

            if (random <= 0)
            {
                ranMissionQuality = eItemQuality.Red;
            }
            else if (random <=  10)
            {
                ranMissionQuality = eItemQuality.DarkGold;
            }
            else if (random <= 150)
            {
                ranMissionQuality = eItemQuality.Gold;
            }
            else if (random <= 500)
            {
                ranMissionQuality = eItemQuality.Purple;
            }
            else if (random <= 1500)
            {
                ranMissionQuality = eItemQuality.Blue;
            }
            else if (random <= 2000)
            {
                ranMissionQuality = eItemQuality.Green;
            }
            else
            {
                ranMissionQuality = eItemQuality.Normal;
            }

            missionIDList.Clear();
            foreach (KeyValuePair<int, MissionContent> mission in missionList)
            {
                // A mission is a candidate when the rolled quality falls between Mode[0] and
                // Mode[1], inclusive.
                if(mission.Value.Mode[0] <= (int)ranMissionQuality && mission.Value.Mode[1] >= (int)ranMissionQuality && !selectedMissionList.Contains(mission.Key))
                {
                    // Missions whose CompleteCondition is 1 are offered only if the battle named
                    // by CompleteArg[0] has Lock 0.
                    if (mission.Value.CompleteCondition == 1)
                    {
                        BattleData battle = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(mission.Value.CompleteArg[0]);
                        if (battle.Lock == 0)//解锁
                        {
                            missionIDList.Add(mission.Key);
                        }
                    }
                    else
                    {
                        missionIDList.Add(mission.Key);
                    }
                }
            }
            if (missionIDList.Count == 0)
            {
                continue;
            }
            // One candidate is picked uniformly from the mission IDs that fit the rolled quality.
            int finalRandom = UnityEngine.Random.Range(0, missionIDList.Count);
            // These entries hold only quality and ID until sorting; the stored missions are built
            // again below.
            MissionData missionData = new MissionData(string.Empty);
            missionData.Quality = (byte)ranMissionQuality;
            missionData.MissionID = missionIDList[finalRandom];
            selectedMissionList.Add(missionData.MissionID);
            resultList.Add(missionData);
        }

        // Missions are sorted by descending quality, so the best missions are added to the saved
        // list first.
        resultList.Sort((a, b) => (b.Quality.CompareTo(a.Quality)));

        foreach (var mission in resultList)
        {
            // Each stored mission is built from the Mission part of the saved game data string,
            // then given the rolled quality and ID.
            MissionData missionInfo = new MissionData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Mission));
            missionInfo.Quality = mission.Quality;
            missionInfo.MissionID = mission.MissionID;

            SingletonObject<AvatarDataManager>.GetInst().ForverData.AddMission(missionInfo, false);
        }
        // The whole new set is saved once, after all ten missions have been added.
        SingletonObject<AvatarDataManager>.GetInst().ForverData.SaveMission();
        //刷新任务界面
        if (SingletonObject<MissionMediator>.GetInst().IsOpen)
        {
            SingletonObject<MissionMediator>.GetInst().RefreshMission();
        }
    }

    public int GetMissionExp(MissionData data)
    {
        MissionContent missionContent = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);

        if (null == missionContent)
        {
            return 0;
        }
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
        byte quality = data.Quality;
        // Experience is AwardExp times level times quality squared. For example, AwardExp 10,
        // level 20 and quality 3 give 1800.
        int expMultiple = missionContent.AwardExp * level * quality * quality;

        int fuwenExpAdd = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MissionExpAdd);
        // The fuwen bonus is in units of 1/10000 and the result is truncated toward zero. For
        // example, a bonus of 500 turns 1800 into 1890.
        expMultiple = (int)(expMultiple*(1+fuwenExpAdd/10000.0f));
        return expMultiple;
    }

    public int GetMissionGold(MissionData data)
    {
        MissionContent missionContent = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);
        if (null == missionContent)
        {
            return 0;
        }
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
        byte quality = data.Quality;
        // Gold uses the same formula as experience but gets no fuwen bonus.
        int expMultiple = missionContent.AwardGold * level * quality * quality;
        return expMultiple;
    }

    public int GetMissionLotteryMoney(MissionData data)
    {
        MissionContent missionContent = HolderManager.m_MissionHolder.GetStaticInfo(data.MissionID);
        if (null == missionContent)
        {
            return 0;
        }
        byte quality = data.Quality;
        // Lottery points grow linearly with quality, not with its square, and do not depend on
        // level.
        int baseValue = missionContent.AwardPoint * quality;

        int fuwenExpAdd = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MissionLotteryMoneyAdd);
        // The fuwen effect here is a flat amount, not a percentage. For example, AwardPoint 5,
        // quality 4 and a bonus of 30 give 50.
        baseValue += fuwenExpAdd;
        return baseValue;
    }
}
