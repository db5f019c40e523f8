/*
 * Drives the player information screen: HP and MP bars, level and experience text, a rotatable 3D
 * avatar preview, six equipment slots, and five mutually exclusive tabs (bag, skills, details,
 * runes, weapon). AddEvent finds the widgets and initializes the sub-panels once. UpdatePanel
 * fills everything when the screen opens, and Close unchecks every tab, closes the sub-panels and
 * releases the avatar. In battle, opening pauses avatar movement and the battle scene, and closing
 * resumes them. Equip, unequip and HP/MP changes are pushed in through the public methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	public class PlayerInfoMediator : ResourceMediator
	{
		private BagPanel m_itemInfoPanel;
		private SkillPanel m_skillInfoPanel;
		private PlayerDetailPanel m_detailPanel;
		private FuwenPanel m_fuwenPanel;
		private WeaponPanel m_weaponPanel;

		private Transform m_bagTrans;
		private Transform m_skillTrans;
		private Transform m_detailTrans;
		private Transform m_fuwenTrans;
		private Transform m_weaponTrans;

		private CLabel lab_avatarName;
		private CLabel lab_avatarLevel;
		private CLabel lab_avatarHp;
		private CLabel lab_avatarMp;
		private CProgressBar hpProgessBar;
		private CProgressBar mpProgessBar;
		private CUITexture tex_avatarIcon;
		private AvatarLoading avatarLoad;							//avatar模型加载类

		private CDynamicComponent m_equipComponent;
		private EquipComponent[] m_equipComponentArray;
		private Timer m_secondtimer = new Timer();

		private CCheckbox cb_item;
		private CCheckbox cb_skill;
		private CCheckbox cb_detail;
		private CCheckbox cb_fuwen;

		private CCheckbox cb_weapon;

		/// <summary>
		/// Passes the panel name, two flags and the names of the child components the base mediator
		/// is given for this panel.
		/// </summary>
		public PlayerInfoMediator () : base("panel_ui_playerinfo", true, true, new string[]{
			"(Button)equipcomponent",
			"component_item",
			"component_zhudong",
			"component_beidong",
			"(Button)detailattr",
			"component_fuwen_inlay",
			"component_xilian_material",
			"component_weapon_attr"
		}) { }

		CButton btn_back;
		/// <summary>
		/// Runs the base setup first, so panel is available for every lookup below. The bag panel
		/// is a new instance owned by this mediator, while the other four sub-panels are shared
		/// singletons.
		/// </summary>
		protected override void AddEvent ()
		{
			base.AddEvent ();
			m_itemInfoPanel = new BagPanel();
			m_itemInfoPanel.Init(this,panel,true);
			m_skillInfoPanel = SingletonObject<SkillPanel>.GetInst();
			m_skillInfoPanel.Init(this, panel);

			m_detailPanel = SingletonObject<PlayerDetailPanel>.GetInst();
			m_detailPanel.Init(this, panel);

			m_fuwenPanel = SingletonObject<FuwenPanel>.GetInst();
			m_fuwenPanel.Init(this, panel);

			m_weaponPanel = SingletonObject<WeaponPanel>.GetInst();
			m_weaponPanel.Init(this, panel);
			
			hpProgessBar = panel.GetElementBase("(ProgressBar)avatarblood", true) as CProgressBar;
			mpProgessBar = panel.GetElementBase("(ProgressBar)avatarvigor", true) as CProgressBar;
			lab_avatarHp = panel.GetElementBase("(Label)avatarhp",true) as CLabel;
			lab_avatarMp = panel.GetElementBase("(Label)avatarmp",true) as CLabel;
			lab_avatarName = panel.GetElementBase("(Label)playername",true) as CLabel;
			lab_avatarLevel = panel.GetElementBase("(Label)level",true) as CLabel;
			cb_item = panel.GetElementBase("(Toggle)items", true) as CCheckbox;
			// All five tabs join the same toggle group, so checking one unchecks the others, and
			// each callback shows or hides its own content.
			cb_item.SetStateChange(OnItemChange, eToggleGroup.PlayerInfo, 0);
			cb_skill = panel.GetElementBase("(Toggle)skills", true) as CCheckbox;
			cb_skill.SetStateChange(OnSkillChange, eToggleGroup.PlayerInfo, 0);
			cb_detail = panel.GetElementBase("(Toggle)detailed", true) as CCheckbox;
			cb_detail.SetStateChange(OnDetailChange, eToggleGroup.PlayerInfo, 0);
			cb_fuwen = panel.GetElementBase("(Toggle)fuwen", true) as CCheckbox;
			cb_fuwen.SetStateChange(OnFuwenChange, eToggleGroup.PlayerInfo, 0);

			cb_weapon = panel.GetElementBase("(Toggle)weapon", true) as CCheckbox;
			cb_weapon.SetStateChange(OnWeaponChange, eToggleGroup.PlayerInfo, 0);

            tex_avatarIcon = panel.GetElementBase("(Texture)avatar",true) as CUITexture;

			btn_back = panel.GetElementBase( "(Button)back", true ) as CButton;
			btn_back.SetClickDelegate( OnClickBack );

            m_equipComponent = panel.GetElementBase("(DynamicComponent)equipitem", true) as CDynamicComponent;
			m_equipComponentArray = new EquipComponent[6];
            // Slot i is created for equipment position i + 1, so positions run 1 to 6 and the two
            // Ring entries become positions 3 and 4. UpdatePanel relies on this mapping when it
            // indexes slots by position minus one.
            eEquipType[] tempEquiptype = new eEquipType[] { eEquipType.Head, eEquipType.Necklace, eEquipType.Ring, eEquipType.Ring, eEquipType.Foot, eEquipType.Hallows };
            for (int i = 0; i < 6; ++i)
			{
                m_equipComponentArray[i] = new EquipComponent(this, m_equipComponent, tempEquiptype[i], (eEquipPos)(i + 1));
			}
			m_equipComponent.RepositionNow();

			m_bagTrans = panel.ElementObj.transform.Find("center/pack");
			m_skillTrans = panel.ElementObj.transform.Find("center/skill");
			m_detailTrans = panel.ElementObj.transform.Find("center/detail");
			m_fuwenTrans = panel.ElementObj.transform.Find("center/fuwen");
			m_weaponTrans = panel.ElementObj.transform.Find("center/weapon");
			m_dragParent = panel.FindChild("center/drag").transform;
			m_secondtimer.SetTimer(1.0f);
		}

		/// <summary>
		/// Closes this screen and reopens the main screen for the current game state; in any state
		/// other than Battle or Home, nothing else is opened.
		/// </summary>
		void OnClickBack (CButton button)
		{
			Close();
			if(SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
			{
				SingletonObject<BattleInfoMediator>.GetInst().Open();
			}
			else if(SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
			{
				SingletonObject<HomeMainMediator>.GetInst().Open();
			}
		}

		/// <summary>
		/// The tab handlers share one pattern: show or hide the tab's content transform when it was
		/// found, then refresh the sub-panel on check or close it on uncheck.
		/// </summary>
		void OnItemChange(CCheckbox checkbox, bool state)
		{
			if (m_bagTrans)
			{
				m_bagTrans.gameObject.SetActive(state);
			}
			if (state) {
				m_itemInfoPanel.UpdatePanel ();
			} else {
				m_itemInfoPanel.Close ();
			}
		}

		void OnSkillChange(CCheckbox checkbox, bool state)
		{
			if (m_skillTrans)
			{
				m_skillTrans.gameObject.SetActive(state);
			}
			if(state) {
				m_skillInfoPanel.UpdatePanel();
			}
			else {
				m_skillInfoPanel.Close();
			}
		}

		void OnFuwenChange(CCheckbox checkbox, bool state)
		{
			if (m_fuwenTrans)
			{
				m_fuwenTrans.gameObject.SetActive(state);
			}
			if (state)
			{
				m_fuwenPanel.UpdatePanel();
			}
			else
			{
				m_fuwenPanel.Close();
			}
		}

		void OnWeaponChange(CCheckbox checkbox, bool state)
		{
			if (m_weaponTrans)
			{
				m_weaponTrans.gameObject.SetActive(state);
			}
			if (state)
			{
				m_weaponPanel.UpdatePanel();
			}
			else
			{
				m_weaponPanel.Close();
			}
		}

		void OnDetailChange(CCheckbox checkbox, bool state)
		{
			if (m_detailTrans)
			{
				m_detailTrans.gameObject.SetActive(state);
			}
			if (state)
			{
				// The detail panel is closed before UpdatePanel, so each time the tab is checked
				// it is rebuilt from a closed state.
				m_detailPanel.Close();
				m_detailPanel.UpdatePanel();
			}
			else
			{
				m_detailPanel.Close();
			}
		}

		/// <summary>
		/// Sub-panels relabel themselves first; then each tab caption is set only if its checkbox
		/// was found.
		/// </summary>
		protected override void ResetLabelLanguage()
		{
			base.ResetLabelLanguage();
			m_itemInfoPanel.ResetLabelLanguage();
			m_skillInfoPanel.ResetLabelLanguage();
			m_detailPanel.ResetLabelLanguage();
			m_fuwenPanel.ResetLabelLanguage();
			m_weaponPanel.ResetLabelLanguage();
			if(cb_item != null)
			{
				cb_item.Text = Common.GetText(2000041);
			}
			if(cb_skill != null)
			{
				cb_skill.Text = Common.GetText(2000042);
			}
			if(cb_detail != null)
			{
				cb_detail.Text = Common.GetText(2000043);
			}
			if (cb_fuwen != null)
			{
				cb_fuwen.Text = Common.GetText(5500003);
			}
			if (cb_weapon != null)
			{
				cb_weapon.Text = Common.GetText(5700011);
			}
		}

		/// <summary>
		/// Finds the slot whose position equals the item's position and stops at the first match,
		/// then fills that slot and plays its particle effect. An item with an unmatched position
		/// changes nothing.
		/// </summary>
		public void DoEquip(ItemData itemData)
		{
			for(int i=0;i < 6;++i)
			{
                if ((int)m_equipComponentArray[i].EquipPos == itemData.Pos)
				{
					m_equipComponentArray[i].SetEquipInfo(itemData);
					m_equipComponentArray[i].CreatreParticle();
					break;
				}
			}
		}

		/// <summary>
		/// After the matching slot is cleared, the detail panel is always closed and rebuilt, even
		/// when no slot matched.
		/// </summary>
		public void RemoveEquip(int nPos)
		{
			for(int i=0;i<6;++i)
			{
				if(((int)m_equipComponentArray[i].EquipPos) == nPos)
				{
					m_equipComponentArray[i].SetEquipInfo(null);
					break;
				}
			}
			m_detailPanel.Close();
			m_detailPanel.UpdatePanel();
		}

		/// <summary>
		/// Battle shows the live avatar's current and maximum values. Home shows the current
		/// character card's maximum HP and MP as both current and maximum, so the bars are full (a
		/// card with 1200 max HP shows "1200 / 1200"). Any other state leaves the bars unchanged.
		/// </summary>
		public void UpdateHpAndMp()
		{
			if(SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
			{
				Avatar my_avatar = SingletonObject<Avatar>.GetInst();
				long curHP = my_avatar.GetHp();
				long maxHP = my_avatar.GetMaxHp();
				int curEnergy = my_avatar.GetMp();
				int maxEnergy = my_avatar.GetMaxMp();
				SetHPValue(curHP, maxHP);
				SetEnergyValue(curEnergy, maxEnergy);
			}
			else if(SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
			{
				AvatarData mad = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
				int nLevel = mad.Level;
				int nPlayerID = mad.PlayerID;
				PlayerContent pc = HolderManager.m_PlayerHolder.GetStaticInfo(nPlayerID);
				// With no static info for the player, HP and MP are left as they were.
				if(pc == null) 
				{
					return;
				}
                stCharacterCard st = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
                long curHP = (long)st.GetAttr(EnumAttr.ATTR_MAXHP);
				long maxHP = curHP;
                int maxEnergy = (int)st.GetAttr(EnumAttr.ATTR_MAXMP);
				int curEnergy = maxEnergy;
				SetHPValue(curHP, maxHP);
				SetEnergyValue(curEnergy, maxEnergy);
			}
		}
		
		/// <summary>
		/// Only the bag panel is ticked each frame; the other sub-panels receive no per-frame
		/// update here.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if(null != m_itemInfoPanel)
			{
				m_itemInfoPanel.Update();
			}
		}
		
		/// <summary>
		/// If the player has no static info, the method returns right after the base update, and
		/// the name, avatar, equipment and tabs are left untouched.
		/// </summary>
		protected override void UpdatePanel()
		{
			base.UpdatePanel();
			
			AvatarData mad = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
			int nPlayerID = mad.PlayerID;
			PlayerContent pc = HolderManager.m_PlayerHolder.GetStaticInfo(nPlayerID);
			if(pc == null) return;
			UpdateHpAndMp();
			lab_avatarName.Text = Common.GetText(pc.NpcName);
			UpdateExp();

			CreateAvatar(nPlayerID);			//创建模型
			OpenEffect();

            List<ItemData> equipData = mad.EquipData;
			//装备
			for(int i=0;i<6;++i)
			{
				// Every slot is emptied first, so a slot whose item was removed while the screen
				// was closed does not keep its old item.
				m_equipComponentArray[i].SetEquipInfo(null);
			}
			for(int i=0;i<equipData.Count;++i)
			{
				int nPos = equipData[i].Pos;
				// Positions outside 1 to 6 are ignored; position 3 goes to index 2, the first Ring
				// slot.
				if(nPos >= 1 && nPos <= m_equipComponentArray.Length)
				{
					m_equipComponentArray[nPos-1].SetEquipInfo(equipData[i]);
				}
			}
			// With optionCanBeNone off, the group cannot end up with no tab checked; checking
			// items then makes the bag the default tab.
			cb_item.MyCheckBox.optionCanBeNone = false;
			cb_fuwen.MyCheckBox.optionCanBeNone = false;
			cb_skill.MyCheckBox.optionCanBeNone = false;
			cb_detail.MyCheckBox.optionCanBeNone = false;
			cb_weapon.MyCheckBox.optionCanBeNone = false;
			cb_item.IsChecked = true;
			// In battle, avatar movement and the battle scene stay paused while this screen is
			// open; Close releases both pauses.
			if(SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
			{
				SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
				SingletonObject<global::BattleScene>.GetInst().Pause(true, false);
			}
		}

		/// <summary>
		/// Adds a fast blur effect through the orthographic UI camera, and only when that camera
		/// exists; Close removes it by effect type.
		/// </summary>
		public override void OpenEffect ()
		{
			Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
			if(null != cam)
			{
				SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3, 0.25f), 8);
			}
		}
		
		#region 加血加蓝进度条
		/// <summary>
		/// 设置HP值
		/// </summary>
		/// <param name="curHP">Current HP.</param>
		/// <param name="maxHP">Max HP.</param>
		public void SetHPValue(long curHP, long maxHP)
		{
			if(!IsOpen)
			{
				return;
			}
            // The bar takes a 0 to 1 fraction: 300 of 1200 HP gives 0.25, and the label reads "300
            // / 1200". Both updates are skipped while the screen is closed.
            float val = curHP * 1.0f / maxHP * 1.0f;
            if (hpProgessBar != null)
			{
                hpProgessBar.SetValue(val);
			}
			if(lab_avatarHp != null)
			{
				lab_avatarHp.Text = curHP.ToString() + " / " + maxHP.ToString();
			}
		}

		/// <summary>
		/// 设置魔法值
		/// </summary>
		/// <param name="curEnergy">当前魔法值</param>
		/// <param name="maxEnergy">最大魔法值</param>
		public void SetEnergyValue(int curEnergy, int maxEnergy)
		{
			if(!IsOpen)
			{
				return;
			}
			float val = curEnergy* 1.0f / maxEnergy * 1.0f;
			if (mpProgessBar!= null)
			{
				mpProgessBar.SetValue(val);
			}
			if(lab_avatarMp != null)
			{
				lab_avatarMp.Text = curEnergy.ToString() + " / " + maxEnergy.ToString();
			}
		}
		#endregion

		/// <summary>
		/// Reads level and experience from the player's data, and the required experience for that
		/// level from the data manager; level 5 with 120 of 400 shows "Lv 5(EXP:120/400)".
		/// </summary>
		public void UpdateExp()
		{
			if(!IsOpen)
			{
				return;
			}
			AvatarData mad = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
			int curExp = mad.Exp;
			int maxExp = SingletonObject<AvatarDataManager>.GetInst().GetMaxExp(mad.Level);
			lab_avatarLevel.Text = ("Lv " + mad.Level.ToString() + "(EXP:" + curExp.ToString() + "/" + maxExp.ToString() + ")");
		}

		#region 创建和销毁Avatar的方法
		/// <summary>
		/// 创建玩家
		/// </summary>
		private void CreateAvatar(int uiPlayerID)
		{
			// Any previous loader is released first, so each call starts from a fresh loader.
			if(avatarLoad != null)
			{
				avatarLoad.Release(eObjectDestroyType.Memory);
				avatarLoad = null;
			}
			if(avatarLoad == null)
			{
				avatarLoad = new AvatarLoading(true, false);
			}
			avatarLoad.Init();
			// The completion callback is assigned before CreatPartner starts loading the player
			// model.
			avatarLoad.loadComplete = AvatarLoadComplete;
			avatarLoad.CameraTrans.localPosition = new Vector3(0.94f,0f,1.74f);
			avatarLoad.CreatPartner(uiPlayerID);
			avatarLoad.SetUITexture = tex_avatarIcon;
			avatarLoad.Depth = 18;
			// Bitmask of layers 9, 11 and 17, that is 512 + 2048 + 131072 = 133632, so the preview
			// camera renders only objects on those layers.
			avatarLoad.GetCamera.cullingMask = 1 << 9 | 1 << 11 | 1 << 17;
		}
		
		///avator加载完成
		private void AvatarLoadComplete()
		{
			// Returns early if the loader was released or produced no object. Otherwise the model
			// gets a mouse-drag spinner driven by the preview camera; an existing spinner is
			// re-enabled instead of being added again.
			if (avatarLoad == null || avatarLoad.avatarObj == null)
			{
				return;
			}
			MuoseSpin ms = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
			if (ms == null)
			{
				ms = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
				ms.speed = 10.0f;
				ms.mCamera = avatarLoad.GetCamera;
			}
			else
			{
				ms.enabled = true;
			}
			avatarLoad.avatarObj.transform.localPosition = new Vector3(0f, -0.77f, 5.34f);
			avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f,160f,0f));
            CharacterController cc = avatarLoad.avatarObj.GetComponent<CharacterController>();
            if (cc != null)
            {
                cc.enabled = false;
				// The character controller is turned off, and its height picks the preview scale:
				// a height of 3.0 gives 0.6, and 2.0 gives 0.8. A model without a controller keeps
				// its scale.
				if(cc.height >= 2.5f)
				{
					avatarLoad.avatarObj.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
				}
				else
				{
					avatarLoad.avatarObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
            }
			if (ms != null)
			{
				ms.enabled = true;
			}

			// The collider spans local heights 0 to 3 (center 1.5, height 3) and is 2 units wide
			// and deep, giving the model a body-sized box.
			BoxCollider bc = avatarLoad.avatarObj.AddComponent<BoxCollider>();
			bc.center = new Vector3( 0, 1.5f, 0 );
			bc.size = new Vector3( 2, 3f, 2 );
		}

		/// <summary>
		/// Destroys the collider added in AvatarLoadComplete before releasing the loader; if no
		/// model object exists, the loader is kept.
		/// </summary>
		void ReleaseAvatar()
		{
			if (avatarLoad == null || avatarLoad.avatarObj == null)
			{
				return;
			}
			BoxCollider bc = avatarLoad.avatarObj.GetComponent<BoxCollider>();
			if( bc != null )
				GameObject.Destroy( bc );

			avatarLoad.Release(eObjectDestroyType.Memory);
			avatarLoad = null;
		}
		#endregion

		public override void Close(CButton source=null)
		{
			base.Close(source);
			// optionCanBeNone is turned back on before unchecking; otherwise the group would keep
			// one tab checked.
			cb_item.MyCheckBox.optionCanBeNone = true;
			cb_fuwen.MyCheckBox.optionCanBeNone = true;
			cb_skill.MyCheckBox.optionCanBeNone = true;
			cb_detail.MyCheckBox.optionCanBeNone = true;
			cb_weapon.MyCheckBox.optionCanBeNone = true;
			cb_weapon.IsChecked = false;
			cb_fuwen.IsChecked = false;
			cb_skill.IsChecked = false;
			cb_detail.IsChecked = false;
			cb_item.IsChecked = false;
			m_itemInfoPanel.Close();
			m_skillInfoPanel.Close();
			m_detailPanel.Close();
			m_fuwenPanel.Close();
			ReleaseAvatar();
			SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
			// Undoes the battle pauses applied in UpdatePanel.
			if(SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
			{
				SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
				SingletonObject<global::BattleScene>.GetInst().Pause(false, false);
			}
		}
		
		/// <summary>
		/// Returns the bag panel created in AddEvent, or null before AddEvent has run.
		/// </summary>
		public BagPanel MyBagPanel{get{return m_itemInfoPanel;}}
	}
