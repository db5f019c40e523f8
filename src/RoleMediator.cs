/*
 * Fills the player portrait panel. AddEvent must run first: it binds the health and mana bars,
 * labels, portrait, experience sprite and info button by widget name, and records the owning
 * mediator. UpdatePanel then takes live avatar values in battle, or the current character card's
 * maxima at home. It also sets the name and portrait and refreshes experience and level through
 * UpdateExp. SetHPValue and SetEnergyValue can also be called on their own to push new values, but
 * they do nothing until an owner is recorded and open.
 */
using UnityEngine;

public class RoleMediator
{
	private BaseMediator parentMediator;

	private CButton btn_playerInfo;

	private CProgressBar hpProgessBar;
	private CProgressBar mpProgessBar;

	private CLabel lab_avatarHp;//血量值
	private CLabel lab_avatarMp;//蓝量值
	private CLabel lab_level;//等级
	private CLabel lab_name;//角色名称

	private CUITexture tex_icon;//头像
	private CSprite tex_exp;//经验条

	private bool m_bInHome = false;

	public RoleMediator()
	{

	}

	/// <summary>
	/// The info button gets its click delegate at once with no null check, so the panel must
	/// contain "(Button)playerinfo".
	/// </summary>
	public virtual void AddEvent(BaseMediator mediator, CPanel panel)
	{
		parentMediator = mediator;

		hpProgessBar = panel.GetElementBase("(ProgressBar)avatarblood", true) as CProgressBar;
		mpProgessBar = panel.GetElementBase("(ProgressBar)avatarvigor", true) as CProgressBar;

		lab_level = panel.GetElementBase("(Label)level", true) as CLabel;
		lab_name = panel.GetElementBase("(Label)playername", true) as CLabel;

		tex_icon = panel.GetElementBase("(Texture)headicon", true) as CUITexture;
		tex_exp = panel.GetElementBase("(Sprite)exp", true) as CSprite;

		lab_avatarHp = panel.GetElementBase("(Label)avatarhp", true) as CLabel;
		lab_avatarMp = panel.GetElementBase("(Label)avatarmp", true) as CLabel;

		btn_playerInfo = panel.GetElementBase("(Button)playerinfo", true) as CButton;
		btn_playerInfo.SetClickDelegate(OnClickPlayerInfo);


	}
	private void OnClickPlayerInfo(CButton button)
	{
		// With an owner recorded it is closed before the player info screen opens; without one,
		// the info screen only opens.
		if (parentMediator != null) { parentMediator.Close(); }

		SingletonObject<PlayerInfoMediator>.GetInst().Open();
	}

	//血量、蓝量、名称、头像与经验条初始化
	public void UpdatePanel(bool bInHome)
	{
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);



		//房间战斗时的逻辑
		if(!bInHome)
		{
			
			Avatar avatar = SingletonObject<Avatar>.GetInst();

			long hp = avatar.GetHp();
			long maxHp = avatar.GetMaxHp();
			int mp = avatar.GetMp();
			int maxMp = avatar.GetMaxMp();

			SetHPValue(hp, maxHp);								//显示hp数值及进度条
			SetEnergyValue(mp, maxMp);							//显示mp数值及进度条
		}
		else
		{
			// At home the card's max attributes are passed as both current and maximum, so both
			// bars show full, e.g. 500 / 500.
			stCharacterCard currCharacterCard = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
			long max_hp = (long)currCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP);
			SetHPValue(max_hp, max_hp);

			int max_mp = (int)currCharacterCard.GetAttr(EnumAttr.ATTR_MAXMP);
			SetEnergyValue(max_mp, max_mp);
		}

		// With no static entry for the player ID, the name and portrait keep their previous
		// contents.
		if (playerContent != null)
		{
			lab_name.Text = Common.GetText(playerContent.NpcName);//角色名称

			//头像
			UITool.LoadIconTexture(tex_icon, playerContent.Icon, eResType.HeadIcon);
		}

		//经验条
		UpdateExp();

	}

	//更新经验条与等级
	public void UpdateExp()
	{
		AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
		int curr_exp = avatarData.Exp;
		int max_exp = SingletonObject<AvatarDataManager>.GetInst().GetMaxExp(avatarData.Level);
		// Fill is the share of this level's requirement already earned, e.g. 120 of 400 gives 0.3.
		tex_exp.MySprite.fillAmount = curr_exp / (float)max_exp;
		lab_level.Text = avatarData.Level.ToString();
	}


	public void SetHPValue(long curHP, long maxHP)
	{
		// Both setters drop values sent before AddEvent or while the owner is closed; the next
		// UpdatePanel redraws them.
		if (parentMediator == null)
        {
            return;
        }
            
		if (parentMediator.IsOpen == false)
        {
            return;
        }
           

		// e.g. 350 of 500 gives a 0.7 bar and the text "350 / 500".
		float percent = (curHP * 1f / maxHP * 1f);
		if (hpProgessBar != null)
			hpProgessBar.SetValue(percent);
		if (lab_avatarHp != null)
		{
			lab_avatarHp.Text = curHP.ToString() + " / " + maxHP.ToString();
		}
            
	}

	public void SetEnergyValue(int curEnergy, int maxEnergy)
	{
		if (parentMediator == null)
        {
            return;
        }
			
		if (parentMediator.IsOpen == false)
        {
            return;
        }
			

		// Same rule as health: 40 of 160 gives a 0.25 bar and "40 / 160".
		float percent = (curEnergy * 1f / maxEnergy * 1f);
		if (mpProgessBar != null)
			mpProgessBar.SetValue(percent);
		if (lab_avatarMp != null)
        {
            lab_avatarMp.Text = curEnergy.ToString() + " / " + maxEnergy.ToString();
        }
			
	}

	public void Update()
	{
	}
}
