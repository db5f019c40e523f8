/*
 * Draws one mission row in the mission list. The constructor adds the row panel and finds its
 * labels, and SetItemInfo or SetMissionInfo fills in rewards, background, description and progress
 * from the mission's static data. Completion is judged per mission type: a complete mission turns
 * its progress green and shows the claim button until the reward is taken. Claiming grants exp,
 * gold and lottery money, removes the mission from MissionManager and asks MissionMediator to
 * refresh its awards.
 */
using UnityEngine;

public class MissionComponent
{
	private MissionMediator missionMediator;

	private CPanel missionPanel;

	private CButton missionButton;

	private CLabel missionContent;

	private CLabel missionProgress;

	private CLabel missionReward1;

	private CLabel missionReward2;

	private CLabel missionReward3;

	private CSprite spr_iconBg;

	private MissionData missionInfo;

	private UIDragScrollView dragScrollView;

	public MissionComponent(MissionMediator mediator, CPanel panel, MissionData stMission)
	{
		missionMediator = mediator;
		missionInfo = stMission;
		// The row is added to the mediator's MissionDynamic component, and its labels stay empty
		// until SetMissionInfo runs.
		missionPanel = missionMediator.MissionDynamic.AddItem("component_mission", true);
		missionButton = missionPanel.GetElementBase("(Button)getaward", true) as CButton;
		missionButton.SetClickDelegate(OnMissionButton, 0u, false, true);
		missionButton.Text = Common.GetText(3100000u);
		missionContent = missionPanel.GetElementBase("(Label)missioncontent", true) as CLabel;
		missionContent.SetAlpha = 1f;
		missionProgress = missionPanel.GetElementBase("(Label)process", true) as CLabel;
		missionReward1 = missionPanel.GetElementBase("(Label)awardnum1", true) as CLabel;
		missionReward2 = missionPanel.GetElementBase("(Label)awardnum2", true) as CLabel;
		missionReward3 = missionPanel.GetElementBase("(Label)awardnum3", true) as CLabel;
		Common.SetStaticLabel(missionPanel, "(Label)awawd", 2300002);
		spr_iconBg = missionPanel.GetElementBase("(Sprite)iconbg", true) as CSprite;
		// The drag component sits on the claim button; SetDragScrollViewEnable toggles it and does
		// nothing when it is missing.
		dragScrollView = missionButton.ElementObj.GetComponent<UIDragScrollView>();
	}

	public void SetItemInfo(MissionData stMission)
	{
		missionInfo = stMission;
		SetMissionInfo();
	}

	public void SetMissionInfo()
	{
		// A null mission, or one missing from the static table, returns early and leaves the row's
		// previous text.
		if (missionInfo == null)
		{
			return;
		}
		MissionContent staticInfo = HolderManager.m_MissionHolder.GetStaticInfo(missionInfo.MissionID);
		if (staticInfo == null)
		{
			return;
		}
		byte quality = missionInfo.Quality;
		// Rewards come from the same MissionManager getters that OnMissionButton uses to grant
		// them.
		int missionExp = SingletonObject<MissionManager>.GetInst().GetMissionExp(missionInfo);
		int missionGold = SingletonObject<MissionManager>.GetInst().GetMissionGold(missionInfo);
		int missionLotteryMoney = SingletonObject<MissionManager>.GetInst().GetMissionLotteryMoney(missionInfo);
		missionReward1.Text = missionExp.ToString();
		missionReward2.Text = missionGold.ToString();
		missionReward3.Text = missionLotteryMoney.ToString();
		// Quality picks the background sprite; a value outside these cases keeps the current
		// sprite.
		switch ((eItemQuality)quality)
		{
		case eItemQuality.Normal:
			spr_iconBg.spriteName = "floor_blackblue";
			break;
		case eItemQuality.Green:
			spr_iconBg.spriteName = "floor_green";
			break;
		case eItemQuality.Blue:
			spr_iconBg.spriteName = "floor_mission_btanchline";
			break;
		case eItemQuality.Purple:
			spr_iconBg.spriteName = "floor_mission_achievement";
			break;
		case eItemQuality.Gold:
			spr_iconBg.spriteName = "floor_orange";
			break;
		case eItemQuality.DarkGold:
			spr_iconBg.spriteName = "floor_mission_orange";
			break;
		case eItemQuality.Red:
			spr_iconBg.spriteName = "floor_mission_mainline";
			break;
		}
		// isComplete marks the mission as complete and decides the claim button and the progress color
		// below.
		bool isComplete = false;
		switch ((eMissionType)staticInfo.CompleteCondition)
		{
		case eMissionType.ClearMode:
		{
			// Clear missions have a fixed target of 1 and count as complete only when Process
			// equals 1; CompleteArg[0] names the challenge.
			missionProgress.Text = missionInfo.Process + " / 1";
			if (missionInfo.Process == 1)
			{
				isComplete = true;
			}
			ChallengeContent staticInfo3 = HolderManager.m_ChallengeHolder.GetStaticInfo(staticInfo.CompleteArg[0]);
			if (staticInfo3 != null)
			{
				switch ((eBattleType)staticInfo3.BattleType)
				{
				case eBattleType.Protect:
				{
					string mode1Suffix = Common.GetText(1800002u);
					string mode2Suffix = Common.GetText(1800003u);
					string mode3Suffix = Common.GetText(1800004u);
					// Modes 1 to 3 each add one of three suffix texts after the challenge name;
					// other modes leave the description unchanged, as do battle types other than
					// Protect and Tower.
					if (staticInfo3.Mode == 1)
					{
						missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, Common.GetText(staticInfo3.Name) + " " + mode1Suffix);
					}
					else if (staticInfo3.Mode == 2)
					{
						missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, Common.GetText(staticInfo3.Name) + " " + mode2Suffix);
					}
					else if (staticInfo3.Mode == 3)
					{
						missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, Common.GetText(staticInfo3.Name) + " " + mode3Suffix);
					}
					break;
				}
				case eBattleType.Tower:
					missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, Common.GetText(staticInfo3.Name) + " " + Common.GetTextS(1810004u, staticInfo3.Mode));
					break;
				}
			}
			break;
		}
		case eMissionType.KillBoss:
		{
			// Boss missions likewise target 1, and the description uses the boss named by
			// CompleteArg[0].
			missionProgress.Text = missionInfo.Process + " / 1";
			if (missionInfo.Process == 1)
			{
				isComplete = true;
			}
			MonsterContent staticInfo2 = HolderManager.m_MonsterHolder.GetStaticInfo(staticInfo.CompleteArg[0]);
			if (staticInfo2 != null)
			{
				missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, Common.GetText(staticInfo2.NpcName));
			}
			break;
		}
		case eMissionType.KillMonster:
			// The target scales with quality: CompleteArg[1] of 5 and Quality 3 give 15, so
			// Process 12 shows "12 / 15" in red, and 15 or more completes it.
			missionProgress.Text = missionInfo.Process + " / " + (staticInfo.CompleteArg[1] * missionInfo.Quality);
			if (missionInfo.Process >= staticInfo.CompleteArg[1] * missionInfo.Quality)
			{
				isComplete = true;
			}
			MonsterContent monsterInfo = HolderManager.m_MonsterHolder.GetStaticInfo(staticInfo.CompleteArg[0]);
			if (monsterInfo != null)
			{
				missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, staticInfo.CompleteArg[1] * missionInfo.Quality, Common.GetText(monsterInfo.NpcName));
			}
			break;
		case eMissionType.Collect:
			// Uses the same target as kill missions, but the format gets the item name first and
			// the count second.
			missionProgress.Text = missionInfo.Process + " / " + (staticInfo.CompleteArg[1] * missionInfo.Quality);
			if (missionInfo.Process >= staticInfo.CompleteArg[1] * missionInfo.Quality)
			{
				isComplete = true;
			}
			ItemContent staticInfo4 = HolderManager.m_ItemHolder.GetStaticInfo(staticInfo.CompleteArg[0]);
			if (staticInfo4 != null)
			{
				missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, Common.GetText(staticInfo4.Name), staticInfo.CompleteArg[1] * missionInfo.Quality);
			}
			break;
		default:
			// Other types use CompleteArg[0] as the per-quality count, e.g. 10 with Quality 2
			// needs 20.
			missionProgress.Text = missionInfo.Process + " / " + staticInfo.CompleteArg[0] * missionInfo.Quality;
			if (missionInfo.Process >= staticInfo.CompleteArg[0] * missionInfo.Quality)
			{
				isComplete = true;
			}
			missionContent.Text = Common.GetTextS((uint)staticInfo.Describe, staticInfo.CompleteArg[0] * missionInfo.Quality);
			break;
		}
		if (isComplete)
		{
			// A completed mission shows the claim button until its reward has been taken.
			if (missionInfo.IsGetAward)
			{
				missionButton.SetActive(false);
			}
			else
			{
				missionButton.SetActive(true);
			}
			missionProgress.SetColor(Color.green);
		}
		else
		{
			missionButton.SetActive(false);
			missionProgress.SetColor(Color.red);
		}
	}

	private void OnMissionButton(CButton button)
	{
		if (missionInfo == null)
		{
			return;
		}
		if (missionInfo.IsGetAward)
		{
			return;
		}
		MissionContent staticInfo = HolderManager.m_MissionHolder.GetStaticInfo(missionInfo.MissionID);
		if (staticInfo == null)
		{
			return;
		}
		// IsGetAward is set before any reward is granted, so a second click returns at the check
		// above.
		missionInfo.IsGetAward = true;
		int missionExp = SingletonObject<MissionManager>.GetInst().GetMissionExp(missionInfo);
		SingletonObject<AvatarDataManager>.GetInst().AddExp(missionExp, true);
		int missionGold = SingletonObject<MissionManager>.GetInst().GetMissionGold(missionInfo);
		SingletonObject<AvatarDataManager>.GetInst().AddGold(missionGold, true);
		int missionLotteryMoney = SingletonObject<MissionManager>.GetInst().GetMissionLotteryMoney(missionInfo);
		// Lottery money is added straight to the saved data, while exp and gold go through
		// AvatarDataManager.
		SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney += missionLotteryMoney;
		SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900105, 0, missionLotteryMoney);
		SingletonObject<MissionManager>.GetInst().RemoveMission(missionInfo);
		SingletonObject<MissionMediator>.GetInst().UpdateMissionAward();
	}

	public Transform GetTransform()
	{
		return missionPanel.ElementObj.transform;
	}

	public Vector3 GetPosition()
	{
		// Returns Vector3.zero when the row has no panel.
		if (missionPanel == null)
		{
			return Vector3.zero;
		}
		return missionPanel.ElementObj.transform.localPosition;
	}

	public void SetDragScrollViewEnable(bool benable)
	{
		if (dragScrollView != null)
		{
			dragScrollView.enabled = benable;
		}
	}
}
