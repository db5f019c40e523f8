/*
 * Runs the battle skill bar. AddEvent builds three skill slots, the dodge button and the
 * normal-attack button from the panel, and must run before anything else. BindSkill orders the
 * player's active skills by unlock level and assigns each a usable, unlearned or locked state.
 * SetSkillCD and SetRollCD restart cooldowns, by skill ID or for the dodge. UpdateSkill, called
 * each frame, advances every cooldown while the owner is open and polls the J key for attacks.
 * SkillButtonComponent keeps each slot's timer, shade, countdown text, resource check and lock
 * display.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能栏（技能按钮、柔术按钮、普攻按钮）
/// </summary>
public class SkillBarMediator
{
	private BattleInfoMediator parentMediator;
	private SkillButtonComponent[] skillButton = null;
	private RollComponent rollBurron = null;//柔术按钮
	private CButton btn_attack;
    private Timer m_attackTimer;

	public SkillBarMediator()
	{
		
	}
    
	public void AddEvent(BattleInfoMediator mediator, CPanel panel)
	{
		parentMediator = mediator;

		skillButton = new SkillButtonComponent[3];
		for (int i = 0; i < skillButton.Length; i++)
		{
			// Slot i uses widgets suffixed i + 1, so index 0 is joystick_skill1.
			skillButton[i] = new SkillButtonComponent(panel, this, i + 1);
		}

		rollBurron = new RollComponent(panel, this);//初始化roll柔术按钮  
		//普攻按钮
		btn_attack = panel.GetElementBase("(Button)joystick_normalattack", true) as CButton;
		btn_attack.SetClickDelegate(OnClickAttack);//事件注册
		btn_attack.SetDurationPressDelegate(OnPressAttack);
		btn_attack.PressTime = 0.1f;
		btn_attack.IntervalTime = 0.1f;
	}

	//点击普攻
	private void OnClickAttack(CButton button)
	{
		if (SingletonObject<Avatar>.GetInst().IsNotCtrl())//黑屏后不能再点技能
		{
			return;
		}

		Avatar avatar = SingletonObject<Avatar>.GetInst();
		if (!avatar.NotInAction())
		{
			return;
		}
		// The timer is re-armed for 2 seconds on each issued attack; once it expires without a new
		// one, the old target is dropped so the nearest enemy is picked again.
		if (m_attackTimer != null && m_attackTimer.IsExpired(false))
		{
			avatar.CurrTarget = null;
		}
		eActionState state = avatar.GetStateMgr().GetCurrActState();
		// Attacks start only from idle, walking, running, attacking or turning; other action
		// states ignore the press.
		if (state != eActionState.Idle && state != eActionState.Run && state != eActionState.Walk && state != eActionState.Attack && state != eActionState.Turning)
		{
			return;
		}



		//目标不在攻击范围内时追击
		if (avatar.CurrTarget != null && !avatar.CurrTarget.IsDead() && !avatar.IsChangeTarget())
		{
			// A live kept target outside the normal attack's range, JudgeArgs[1], makes the avatar
			// run toward it instead of attacking.
			uint normalSkillID = avatar.attackID;
			SkillContent pContent = HolderManager.m_SkillHolder.GetStaticInfo(normalSkillID);
			if (pContent != null)
			{
				Vector3 pPosition = avatar.GetPosition();
				Vector3 pTargetPosition = avatar.CurrTarget.GetPosition();
				float fSkillRange = pContent.JudgeArgs[1];
				bool bInRange = CBaseNpc.InRange(fSkillRange, avatar, avatar.CurrTarget);
				if (!bInRange)
				{
					float fDistance = Common.Get2DVecter3Length(pPosition, pTargetPosition);
					// The run length stops short by both radii: 10 apart with radii 0.5 and 0.5
					// gives 9.
					Vector3 dir = Common.GetRayPosition(pPosition, pTargetPosition, fDistance - avatar.CurrTarget.CharacterRadius - avatar.CharacterRadius);
					avatar.Command(eCommandType.RunTo, new RunToCommandArg(dir,false));
					avatar.Chase = true;
					avatar.CountingNormalSkill();
					// Chasing returns before the timer is re-armed, so running does not extend the
					// 2-second window.
					return;
				}
			}
		}

		//没有目标时选取最近的敌人
		if (avatar.CurrTarget == null || avatar.CurrTarget.IsDead())
		{
			SkillContent pContent = HolderManager.m_SkillHolder.GetStaticInfo(avatar.attackID);
			if (pContent != null)
			{
				// Searches all 360 degrees within the attack range; if nothing is found, the
				// attack is still issued with no target.
				CBaseNpc nearNpc = SingletonObject<BattleScene>.GetInst().GetNearestNpc(avatar, eCheckNpcType.Emeny, pContent.JudgeArgs[1], 360, false);
				if (nearNpc != null)
				{
					Vector3 dir = nearNpc.GetPosition() - avatar.GetPosition();
					dir.y = 0;
					avatar.UpdateTurn(dir,true);
					avatar.CurrTarget = nearNpc;
				}
			}
		}
        
		if (m_attackTimer == null)
		{
			m_attackTimer = new Timer();
		}
		// Re-armed on every issued attack, so presses within 2 seconds of each other keep the same
		// target.
		m_attackTimer.SetTimer(2);

		avatar.Command(eCommandType.UseSkill, new UseSkillCommandArg(avatar.DefaultSkillID));
		
	}


	//按下普攻键后触发的逻辑
	void OnPressAttack(CButton button, bool pressed)
	{
		// Only pressed calls run the click path; the release call does nothing.
		if (pressed)
		{
			if (SingletonObject<Avatar>.GetInst().IsNotCtrl())//黑屏后不能再点技能
			{
				return;
			}
			OnClickAttack(button);     
		}
	}



	public void BindSkill(List<CInitiativeSkill> skillList)
	{
		if (skillButton == null)
		{
			return;
		}

		// Sorts the caller's list in place by NeedLevel ascending, so the lowest unlock level
		// takes the first slot.
		skillList.Sort(Compare);
		int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
		for (int i = 0, imax = skillButton.Length; i < imax; i++)
		{
			// Hidden slots also lose their skill, so clicks and SetSkillCD skip them.
			if (i >= skillList.Count)
			{
				skillButton[i].Show(false);
			}
			else
			{
				skillButton[i].Show(true);

				SkillData skillDat = SingletonObject<SkillManager>.GetInst().GetSkill((int)skillList[i].GetSkillUpID());
				// With no SkillData for the upgrade ID, the slot stays visible with its previous
				// binding.
				if (skillDat != null)
				{
					// State 0 is learned and usable, 2 is below NeedLevel and shows the unlock
					// level, 1 is level reached but not learned; e.g. level 8, NeedLevel 10, skill
					// level 0 gives 2.
					if (skillDat.Level > 0)
					{
						skillButton[i].BindSkill(skillList[i], 0);
						
						// Forcing CanFree here is temporary: an unfinished cooldown from pSkill.CD
						// switches back to CoolDowning on the next UpdateSkillState.
						skillButton[i].SetSkillState(SkillState.CanFree);
					}
					else if (level < skillList[i].GetSkillUpInfo().skilluploader.NeedLevel)
					{
						skillButton[i].BindSkill(skillList[i], 2);
					}
					else
					{
						skillButton[i].BindSkill(skillList[i], 1);
					}
				}
			}
		}
	}

	public void SetSkillCD(uint uiSkillID, float cd)
	{
		for (int i = 0, imax = skillButton.Length; i < imax; i++)
		{
			CInitiativeSkill skill = skillButton[i].GetSkill();
			// Only the first slot holding the ID is restarted, with cd as both time left and full
			// length so the shade starts full; an unknown ID changes nothing.
			if (skill != null && skill.GetSkillID() == uiSkillID)
			{
				//--技能CD状态切换
				skillButton[i].SetCountDown(cd, cd);
				break;
			}
		}
	}

	public void SetRollCD()
	{
		//--技能CD状态切换
		rollBurron.SetCountDown(20, 20);
	}

	int Compare(CInitiativeSkill a, CInitiativeSkill b)
	{
		return a.GetSkillUpInfo().skilluploader.NeedLevel.CompareTo(b.GetSkillUpInfo().skilluploader.NeedLevel);
	}
    
	public void UpdateSkill()
	{
		// Cooldowns advance only while the owner is open; the key poll below runs regardless.
		if (parentMediator.IsOpen)
		{
			for (int i = 0, imax = skillButton.Length; i < imax; i++)
			{
				skillButton[i].UpdateSkillState();
			}
			if (rollBurron != null)
			{
				//--柔术cd控制
				rollBurron.UpdateSkillState();
			}
		}
        
        //PC端的快捷键
		if (Input.GetKey(KeyCode.J))
		{
			// Runs every frame the key is held; null is fine because OnClickAttack never reads the
			// button.
			OnClickAttack(null);
		}
	}

	public void UpdatePanel()
	{
		// The dodge is shown and reset to ready only when the DoubleMiss extra argument equals 1.
		int exterValue = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.DoubleMiss);
		if (exterValue == 1)
		{
			//柔术技能初始化
			rollBurron.Show(true);
			rollBurron.BindRoll();
		}
		else
		{
			//隐藏柔术技能
			rollBurron.Show(false);
		}
	}
}




/// <summary>
/// One skill slot; m_state 0 is usable, 1 is grayed and unclickable, 2 is locked with "Lv.N" shown.
/// </summary>
public class SkillButtonComponent
{
	private CSprite spr_bg;
	private CLabel lab_unlock;
	protected CButton skillButton;
	protected CSprite CDShade;
	protected CUITexture m_cutSkill_Icon;
	protected CLabel cdCountDown;
	private CLabel mpCost;
	protected int m_state;
	protected Timer timeControl;

	protected CInitiativeSkill m_pSkill;
	protected SkillState skillState;
	protected float remainTime;
	protected float countDown;
	/// <summary>
	/// Remaining time at or below cooledDownTime counts as finished in SetCountDown and
	/// UpdateSkillState.
	/// </summary>
	protected float cooledDownTime;
	protected int iCountDown;

	/// <summary>
	/// Set only by the cost check in UpdateSkillState; while false, clicks show a red tip and do
	/// nothing.
	/// </summary>
	private bool m_bMpEnough;

	public SkillButtonComponent(CPanel panel, SkillBarMediator mediator, int index)
	{
		skillButton = panel.GetElementBase("(Button)joystick_skill" + index.ToString(), true) as CButton;
		skillButton.SetClickDelegate(OnSkillButton);

		CDShade = panel.GetElementBase("(Sprite)joystick_cd" + index.ToString(), true) as CSprite;
		CDShade.SetFillAmount(0f);

		m_cutSkill_Icon = panel.GetElementBase("(Texture)joystick_skillicon" + index.ToString(), true) as CUITexture;
		cdCountDown = panel.GetElementBase("(Label)joystick_cdtime" + index.ToString(), true) as CLabel;
		spr_bg = panel.GetElementBase("(Sprite)joystick_skillfloor" + index.ToString(), true) as CSprite;
		lab_unlock = panel.GetElementBase("(Label)unlock" + index.ToString(), true) as CLabel;
		mpCost = panel.GetElementBase("(Label)mp" + index.ToString(), true) as CLabel;
		timeControl = new Timer();
	}

	public CInitiativeSkill GetSkill()
	{
		return m_pSkill;
	}

	private void LoadShieldCompleted(string interim, Object asset)
	{
		m_cutSkill_Icon.MyTexture.material.SetTexture("_AlphaTex", asset as Texture);
	}


	public virtual void Show(bool bVisible)
	{
		skillButton.SetActive(bVisible);
		CDShade.SetActive(bVisible);
		m_cutSkill_Icon.SetActive(bVisible);
		// Hiding drops the bound skill and its particles, so a hidden slot ignores clicks and
		// SetSkillCD.
		if (!bVisible)
		{
			m_pSkill = null;
			skillButton.ReleaceParticle(eObjectDestroyType.Memory);
		}
	}

	public void SetSkillIcon(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName))
		{
			return;
		}
		if (m_cutSkill_Icon != null)
		{
			UITool.LoadShieldIcon(eResType.Skill, m_cutSkill_Icon, spriteName, eShieldHeadIconType.Round, null, true);
		}
		CheckGray();
	}

	public void CheckGray()
	{
		// Loss of control only grays the background; the click flag and unlock label keep their
		// last values.
		if (SingletonObject<Avatar>.GetInst().IsNotCtrl())//黑屏后不能再点技能
		{
			spr_bg.SetGrayscale(true);
		}
		else if (m_state == 0)
		{
			//可使用
			spr_bg.SetGrayscale(false);
			lab_unlock.Text = string.Empty;
			skillButton.EnabledEvent(true);
		}
		else if (m_state == 1)
		{
			//置灰不能使用
			spr_bg.SetGrayscale(true);
			skillButton.EnabledEvent(false);
			lab_unlock.Text = string.Empty;
		}
		else if (m_state == 2)
		{
			//lock
			spr_bg.SetGrayscale(true);
			skillButton.EnabledEvent(false);
			// Locked slots show the level needed, e.g. "Lv.10".
			if (m_pSkill != null)
				lab_unlock.Text = "Lv." + m_pSkill.GetSkillUpInfo().skilluploader.NeedLevel.ToString();
		}
	}

	public void BindSkill(CInitiativeSkill pSkill, int state)
	{
		m_pSkill = pSkill;
		m_state = state;
		if (m_pSkill != null)
		{
			///先取游戏用的静态数据
			SkillContent content = m_pSkill.GetSkillInfo();
			///取技能强化的静态数据
			CSkillupInfo skillup = m_pSkill.GetSkillUpInfo();

			if (skillup != null)
			{
				if (skillup.skilluploader != null)
				{
					// The upgrade icon wins; the base icon is used only when upgrade info is
					// absent, and no icon when upgrade info lacks a loader.
					SetSkillIcon(skillup.skilluploader.SkillIcon);
				}

			}
			else if (content != null)
			{
				///没有强化数据时用游戏静态数据的图标
				SetSkillIcon(content.Icon);
			}

			if (content != null)
			{
				// The skill's current CD is the time left and the static CD the full length, so 5
				// left of 10 resumes with the shade half full.
				SetCountDown(pSkill.CD, content.CD);
			}
		}
	}

	public void SetCountDown(float time, float maxTime)
	{
		if (timeControl == null)
		{
			return;
		}
		countDown = maxTime;
		remainTime = cooledDownTime;
		// At the threshold the slot is made ready at once, though the timer is still set to time
		// afterwards.
		if (time == cooledDownTime)
		{
			SetSkillState(SkillState.CooledDown);
		}
		timeControl.SetTimer(time);
	}

	public void SetSkillState(SkillState state)
	{
		skillState = state;
		// CooledDown is never kept: it clears the timer and shade, then recurses once into
		// CanFree, which stops the recursion.
		if (skillState == SkillState.CooledDown)
		{
			timeControl.SetTimer(0f);
			SetCDShade(0f);
			SetSkillState(SkillState.CanFree);
		}
	}

	public void SetCDShade(float fValue)
	{
		if (fValue < 0)
			fValue = 0;
		if (fValue > 1)
			fValue = 1;
		CDShade.SetFillAmount(fValue);
	}


	/// <summary>
	/// 战斗技能
	/// </summary>
	/// <param name="button"></param>
	protected void OnSkillButton(CButton button)
	{
		Avatar player = SingletonObject<Avatar>.GetInst();
		if (button == null)
		{
			return;
		}
		if (m_pSkill == null)
		{
			return;
		}

		if (SingletonObject<Avatar>.GetInst().IsNotCtrl())//黑屏后不能再点技能
		{
			return;
		}
		if (m_state == 1)
		{
			return;
		}
		else if (m_state == 2)
		{
			return;
		}

		// This check precedes the death and cooldown checks, so a dead player short of resource
		// still gets the tip.
		if (!m_bMpEnough)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600001), Color.red);
			return;
		}

		if (player.IsDead())
		{
			return;
		}

		if (skillState != SkillState.CanFree)
		{
			MyLog.Log("----------------------OnSkillButton---------------------" + button.ElementName + "   cd ing");
			return;
		}

		// No cooldown starts here; SetCountDown must be called separately to begin one.
		player.UseSkillManully(m_pSkill.GetSkillID(),Vector3.zero,false);
	}

	public void UpdateSkillState()
	{
		if (timeControl != null)
		{
			remainTime = timeControl.GetLeftTime();
			// Since the state always ends as CanFree, this runs every frame after expiry,
			// re-clearing the timer and shade.
			if (timeControl.IsExpired(false))
			{
				if (skillState != SkillState.CooledDown)
				{
					SetSkillState(SkillState.CooledDown);
				}
				if (cdCountDown != null)
				{
					cdCountDown.Text = string.Empty;
				}

			}
			else if (remainTime > cooledDownTime)
			{
				// The shade is redrawn only while more than cooledDownTime remains.
				if (skillState != SkillState.CoolDowning)
				{
					SetSkillState(SkillState.CoolDowning);
				}
				UpdateCDShade();
			}
			if (remainTime > 0)
			{
				// Rounds up for display: 2.3 seconds left shows "3".
				iCountDown = (int)remainTime + 1;
				if (iCountDown > 0 && cdCountDown != null)
				{
					cdCountDown.Text = iCountDown.ToString();
				}
			}
		}
		if (m_pSkill != null && m_pSkill.GetSkillUpInfo() != null)
		{
			// One flag serves both HP and MP costs; other cost types leave the flag, tint and
			// label unchanged.
			switch ((eSkillUpCostType)m_pSkill.GetSkillUpInfo().skilluploader.CostType)
			{
				case eSkillUpCostType.MpValue:
				case eSkillUpCostType.MaxMp:
					int mp = SingletonObject<Avatar>.GetInst().GetMp();
					int costMp = m_pSkill.GetSkillUpInfo().GetCostValue();
					// Equal amounts are enough: 30 mana against a cost of 30 keeps the icon white.
					if (mp >= costMp)
					{
						m_cutSkill_Icon.MyTexture.color = Color.white;
						m_bMpEnough = true;
						mpCost.Text = "[00c0ff]Mp:" + costMp + "[-]";
					}
					else
					{
						m_cutSkill_Icon.MyTexture.color = new Color(0.5f, 0.5f, 0.5f);
						m_bMpEnough = false;
						mpCost.Text = "[b6b6b6]Mp:" + costMp + "[-]";
					}
					break;
				case eSkillUpCostType.HpValue:
				case eSkillUpCostType.MaxHp:
					long hp = SingletonObject<Avatar>.GetInst().GetHp();
					int costHp = m_pSkill.GetSkillUpInfo().GetCostValue();
					if (hp >= costHp)
					{
						m_cutSkill_Icon.MyTexture.color = Color.white;
						m_bMpEnough = true;
						mpCost.Text = "[ff3c68]Hp:" + costHp + "[-]";
					}
					else
					{
						m_cutSkill_Icon.MyTexture.color = new Color(0.5f, 0.5f, 0.5f);
						m_bMpEnough = false;
						mpCost.Text = "[b6b6b6]Hp:" + costHp + "[-]";
					}
					break;
			}
		}
	}

	public void UpdateCDShade()
	{
		// e.g. 4 of 8 seconds left fills half the shade; SetCDShade clamps to 0..1.
		float percent = remainTime / countDown;
		SetCDShade(percent);
	}

}
