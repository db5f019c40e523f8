/*
 * Drives the companion management screen. UpdatePanel resets the selection, forces the skill tab
 * on and calls InitData, which builds one list entry per owned companion. Building the entry at
 * m_selectIndex checks its toggle, and that toggle's handler calls InitMercenaryInfo.
 * InitMercenaryInfo fills the name, rates, level, stars, action buttons and the open tab, then
 * loads the 3D model through NpcLoading. The evolve, fight and fire handlers change data through
 * MercenaryManager or AvatarDataManager, then rebuild the list so the selected entry redraws
 * itself. Opening during battle pauses the avatar and battle scene, and Close undoes that, clears
 * every dynamic list, removes the blur and releases the model.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

public class MercenaryMediator : ResourceMediator
{
	/// <summary>
	/// The template names passed to the base include component_mercenary_select and
	/// component_mercenary_star, which MercenaryComponent and MercenaryStarComponent later
	/// instantiate through AddItem.
	/// </summary>
	public MercenaryMediator() : base("panel_ui_mercenary",true,false,new string[]{"component_mercenary_select","component_mercenary_star","(Button)detailattr","component_mercenary_zhudong","component_mercenary_beidong"})
	{

	}

    /// <summary>
    /// Must be set before the panel opens: UpdatePanel, InitData, InitMercenaryInfo,
    /// OnAttrStateChange and OnClickClose all branch on it.
    /// </summary>
    public bool FromShop
    {
        set
        {
            m_bFromShop = value;
        }
    }

    /// <summary>
    /// Written by a list entry when its toggle turns on, so InitData can re-check the same entry
    /// after the list is rebuilt.
    /// </summary>
    public int SelectIndex
    {
        set
        {
            m_selectIndex = value;
        }
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        // Each element is looked up by its typed name in the panel and cast; a misspelled name
        // gives null, and the following delegate call would then throw.
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(this.OnClickClose);

        btn_evolve = panel.GetElementBase("(Button)evolve") as CButton;
        btn_evolve.SetClickDelegate(this.OnClickEvolve);

        btn_promotion = panel.GetElementBase("(Button)promotion") as CButton;
        btn_promotion.SetClickDelegate(this.OnClickPromotion);

        btn_fight = panel.GetElementBase("(Button)fight") as CButton;
        btn_fight.SetClickDelegate(this.OnClickFight);

        btn_fire = panel.GetElementBase("(Button)fire") as CButton;
        btn_fire.SetClickDelegate(this.OnClickFire);

        btn_tianfu = panel.GetElementBase("(Button)tianfu") as CButton;
        // The talent button uses a press-and-hold delegate rather than a click, so the tip shows
        // while held and closes on release (see OnTianfuPress).
        btn_tianfu.SetDurationPressDelegate(this.OnTianfuPress);
        btn_tianfu.IntervalTime = 10000;
        btn_tianfu.PressTime = 0.2f;

        btn_refreshskill = panel.GetElementBase("(Button)refreshskill") as CButton;
        btn_refreshskill.SetClickDelegate(this.OnClickRefreshSkill);

        lab_mercenaryNum = panel.GetElementBase("(Label)mercenarynum") as CLabel;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_phyle = panel.GetElementBase("(Label)phyle") as CLabel;
        lab_level = panel.GetElementBase("(Label)level") as CLabel;
        lab_exp = panel.GetElementBase("(Label)exp") as CLabel;
        progress_exp = panel.GetElementBase("(ProgressBar)exp") as CProgressBar;

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        tex_model = panel.GetElementBase("(Texture)model") as CUITexture;
        tex_tianfu = panel.GetElementBase("(Texture)tianfu") as CUITexture;

        m_mercenaryComponent = panel.GetElementBase("(DynamicComponent)mercenarycomponent") as CDynamicComponent;
        m_starComponent = panel.GetElementBase("(DynamicComponent)mercenarystar") as CDynamicComponent;
        m_attrComponent = panel.GetElementBase("(DynamicComponent)detailgrid") as CDynamicComponent;
        m_zhudongSkillComponent = panel.GetElementBase("(DynamicComponent)zhudongskill") as CDynamicComponent;
        m_beidongSkillComponent = panel.GetElementBase("(DynamicComponent)beidongskill") as CDynamicComponent;
        // The attribute grid's parent carries the UIScrollView; it is handed to every
        // DetailComponent built in AddAttr.
        m_attrScrollView = m_attrComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
        check_attr = panel.GetElementBase("(Toggle)attr") as CCheckbox;
        // Both tabs share the eToggleGroup.Mercenary group, so checking one unchecks the other and
        // at most one of obj_attr or obj_skill is shown.
        check_attr.SetStateChange(this.OnAttrStateChange,eToggleGroup.Mercenary);
        check_skill = panel.GetElementBase("(Toggle)skill") as CCheckbox;
        check_skill.SetStateChange(this.OnSkillStateChange,eToggleGroup.Mercenary);

        m_leftObj = panel.FindChild("left");
        m_centerObj = panel.FindChild("center");
        m_rightObj = panel.FindChild("right");
        obj_attr = m_rightObj.transform.Find("detail").gameObject;
        obj_skill = m_rightObj.transform.Find("skill").gameObject;
        spr_hpRate = panel.GetElementBase("(Sprite)hprate") as CSprite;
        spr_attackRate = panel.GetElementBase("(Sprite)attackrate") as CSprite;
        spr_defenceRate = panel.GetElementBase("(Sprite)defencerate") as CSprite;  
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)mercenarylist", 3800007);
        Common.SetStaticLabel(panel, "(Label)choiceequip", 3800008);
        btn_evolve.Text = Common.GetText(3800010);
        Common.SetStaticLabel(panel, "(Label)activateattr", 3800011);
        // Both the on and off states of the attribute tab show the same text id, and likewise for
        // the skill tab.
        Common.SetStaticLabel(panel, "(Label)deactivateattr", 3800011);
        Common.SetStaticLabel(panel, "(Label)activateskill", 1090009);
        Common.SetStaticLabel(panel, "(Label)deactivateskill", 1090009);
        Common.SetStaticLabel(panel, "(Label)tianfu", 2000084);
        Common.SetStaticLabel(panel, "(Label)skill_zhudong", 1090009);
        Common.SetStaticLabel(panel, "(Label)skill_beidong", 2000081);
        Common.SetStaticLabel(panel, "(Label)hprate", 3900107);
        Common.SetStaticLabel(panel, "(Label)attackrate", 3900108);
        Common.SetStaticLabel(panel, "(Label)defencerate", 3900109);
        btn_fire.Text = Common.GetText(3800014);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();       
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        // Every open starts on the first companion, whatever entry was selected when the panel was
        // last closed.
        m_selectIndex = 0;
        OpenEffect();
        // The gold button is hidden only when the screen is opened from the shop.
        if (m_bFromShop)
        {
            btn_gold.SetActive(false);
        }
        else
        {
            btn_gold.SetActive(true);
        }
        // With optionCanBeNone on, the group lets the skill toggle be switched off even if it is
        // the only one checked. Turning it off and on again forces a real false-to-true change, so
        // OnSkillStateChange fires on every open, not just the first.
        check_skill.MyCheckBox.optionCanBeNone = true;
        check_skill.IsChecked = false;
        check_skill.MyCheckBox.optionCanBeNone = false;
        check_skill.IsChecked = true;
        // Runs after the tab is forced on, so the InitMercenaryInfo call triggered by the selected
        // entry finds check_skill checked and draws the skill tab.
        InitData();

        // Pausing here is paired with the unpause at the end of Close; both check the same game
        // state.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(true); 
            SingletonObject<BattleScene>.GetInst().Pause(true);
        }
    }

    /// <summary>
    /// Rebuilds the companion list from scratch in the order of MyMercenaryData, and hides the
    /// center and right panels until a selection redraws them. Callers rely on this side effect:
    /// the entry at m_selectIndex re-checks itself and calls InitMercenaryInfo.
    /// </summary>
    void InitData()
    {
        List<MercenaryData> mercenaryDatas = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
        m_mercenaryComponent.ClearItem();
        m_mercenaryList.Clear();
        m_centerObj.SetActive(false);
        m_rightObj.SetActive(false);
        // In shop mode no entries are built, so nothing here selects a companion, and the detail
        // panels stay hidden until InitMercenaryInfo is called.
        if (m_bFromShop)
        {
            m_leftObj.SetActive(false);
            btn_refreshskill.SetActive(false);
        }
        else
        {
            m_leftObj.SetActive(true);
            btn_refreshskill.SetActive(true);
            int index = 0;
            foreach (MercenaryData item in mercenaryDatas)
            {
                // The constructor adds the UI item and, when index equals m_selectIndex, checks
                // it. That immediately shows that companion's details.
                MercenaryComponent com = new MercenaryComponent(m_mercenaryComponent, item ,index,m_selectIndex);
                index++;
                m_mercenaryList.Add(com);
            }
            m_mercenaryComponent.RepositionNow(true);
            // The denominator is fixed at 10 and does not come from the data.
            lab_mercenaryNum.Text = mercenaryDatas.Count.ToString() + " / " + 10; 
        }
    }

    /// <summary>
    /// Adds a fast blur on the orthographic UI camera. Close removes it with CloseEffect, and
    /// nothing is added when the camera is missing.
    /// </summary>
    public override void OpenEffect()
    {
		Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
		if (null != cam)
		{
			SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam,1,3.0f,0.25f),(int)eImageEffect.FastBlur);
		}
    }

    /// <summary>
    /// Load callback from NpcLoading. The guards drop a completion that arrives after the model was
    /// released or the selection cleared.
    /// </summary>
    void NpcLoadComplete()
    {
        if (m_avatarLoading == null || m_avatarLoading.avatarObj == null || this.m_currData == null)
            return;
        MercenaryContent herocontent = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
        if (herocontent == null)
            return;
        // An existing MuoseSpin on the model is re-enabled rather than a second one added.
        MuoseSpin _monsterEntityViewRotate = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
        if (_monsterEntityViewRotate == null)
        {
            _monsterEntityViewRotate = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
        }
        else
        {
            _monsterEntityViewRotate.enabled = true;
        }
        _monsterEntityViewRotate.speed = 10f;
        _monsterEntityViewRotate.mCamera = m_avatarLoading.GetCamera;
        // Scale comes from the static Size of the companion; the position and the 180 degree turn
        // around Y are fixed for every model.
        m_avatarLoading.avatarObj.transform.localScale = Vector3.one * herocontent.Size;
        m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-0.56f, -1.67f, 9f);
        m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    }

    /// <summary>
    /// Central redraw for one companion. It is called by list entries, after evolve and fire, and
    /// externally; isEvolve only makes the newest full star play its particle and sound. A null
    /// data hides the detail panels and releases the model.
    /// </summary>
    public void InitMercenaryInfo(MercenaryData data, bool isEvolve)
    {
        m_currData = data;
        if (data == null)
        {
            m_centerObj.SetActive(false);
            m_rightObj.SetActive(false);
            if (m_avatarLoading != null)
            {
                m_avatarLoading.Release(eObjectDestroyType.Memory);
            }
            return;
        }
        MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        // Unknown static data returns early and leaves the previous companion's widgets showing.
        if (mercenary == null)
        {
            return;
        }
        m_centerObj.SetActive(true);
        m_rightObj.SetActive(true);
        lab_name.Text = Common.GetText(mercenary.Name);
        lab_name.SetColor(Common.GetQualityColor(mercenary.Quality));
        lab_phyle.Text = Common.GetText(3800009)+":"+Common.GetPhyleString((ePhyleType)mercenary.PhyleType);
        // Each rate sprite compares the companion's rolled rate with the second element of the
        // matching static Hp, Attack or Defence array.
        spr_hpRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(data.HpRate,mercenary.Hp[1]);
        spr_attackRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(data.AttackRate,mercenary.Attack[1]);
        spr_defenceRate.spriteName = SingletonObject<MercenaryManager>.GetInst().GetRateSprite(data.DefenceRate,mercenary.Defence[1]);

        int showLv = SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data);
        int exp = data.Exp;
        int maxExp = SingletonObject<MercenaryManager>.GetInst().GetMaxExp(data.Level);
        lab_level.Text = "Lv." + showLv.ToString();
        lab_exp.Text = exp.ToString() + "/" + maxExp;
        // The bar fills with the ratio of current to maximum experience for the stored level; for
        // example, 150 of 600 gives 0.25.
        progress_exp.SetValue(exp / (float)maxExp);
        //处理进化
        int star = (data.Level - 1) / 30;
        int maxStar = SingletonObject<MercenaryManager>.GetInst().GetMaxStar();
        if (m_bFromShop)
        {
            btn_evolve.SetActive(false);
            btn_fight.SetActive(false);
            btn_fire.SetActive(false);
            btn_promotion.SetActive(false);
        }
        else
        {
            // Evolve appears only at a shown level of 30 or more, with full experience and a star
            // count below maximum. Otherwise (the last star reached) promotion shows only for the
            // top quality (red), the one the trial takes.
            if (showLv >= 30)
            {
                if (SingletonObject<MercenaryManager>.GetInst().IsExpMax(m_currData) && star < maxStar)
                {
                    btn_evolve.SetActive(true);
                    btn_promotion.SetActive(false);
                }
                else
                {
                    btn_evolve.SetActive(false);
                    btn_promotion.SetActive(false);
                    if (mercenary.Quality == (uint)eItemQuality.Red)
                    {
                        btn_promotion.SetActive(true);
                    }
                }
            }
            else
            {
                btn_evolve.SetActive(false);
                btn_promotion.SetActive(false);
            }
            btn_fight.SetActive(true);
            btn_fire.SetActive(true);
            // The fight button reads as the withdraw text (3800013) when this companion's Pos is
            // the deployed slot, and as the deploy text (3800012) otherwise.
            if (data.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
            {
                btn_fight.Text = Common.GetText(3800013);
            }
            else
            {
                btn_fight.Text = Common.GetText(3800012);
            }
        }
        
        m_starComponent.ClearItem();
        // With star 2 and maxStar 5, the first star is plain full, the second is full with the
        // evolve effect when isEvolve is set, and the loop below adds three empty stars. With star
        // 0 only empty stars are drawn.
        for (int i = 0; i < star; i++)
        {
            if (i == star - 1)
            {
                MercenaryStarComponent component = new MercenaryStarComponent(m_starComponent, isEvolve, false);
            }
            else
            {
                MercenaryStarComponent component = new MercenaryStarComponent(m_starComponent, false, false);
            }
        }
        for(int i = star;i<maxStar;i++)
        {
            MercenaryStarComponent component = new MercenaryStarComponent(m_starComponent, false, true);
        }
        m_starComponent.RepositionNow(true);
        // Redraws whichever tab is open so it shows the newly selected companion.
        if (check_skill.IsChecked)
        {
            OnSkillStateChange(check_skill,true);
        }
        else if(check_attr.IsChecked)
        {
            OnAttrStateChange(check_attr, true);
        }
        CreateNpc();
    }

    /// <summary>
    /// Releases any previous model before creating a new one. The completion callback is attached
    /// before CreatNpc starts loading, so NpcLoadComplete positions the model once it exists.
    /// </summary>
    void CreateNpc()
    {
        if (m_currData == null)
            return;
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }
        m_avatarLoading = new NpcLoading(true);
        m_avatarLoading.Init();
        m_avatarLoading.loadComplete = this.NpcLoadComplete;
        m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
        m_avatarLoading.CreatNpc((uint)m_currData.MercenaryID, 1);
        m_avatarLoading.SetUITexture = this.tex_model;
        m_avatarLoading.Depth = 18;       
    }

    //关闭按钮
    void OnClickClose(CButton button = null)
    {
        // Close runs first, so the model is released before the NPC and weapon factories drop
        // their cached memory.
        Close();
        SingletonObject<NpcFactory>.GetInst().ClearAllMemory ();
        SingletonObject<WeaponFactory>.GetInst().ClearAllMemory ();
        // Returns to where the screen came from: to the battle info panel or the shop in shop
        // mode, otherwise to the home panel.
        if (m_bFromShop)
        {
            if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
            {
                SingletonObject<BattleInfoMediator>.GetInst().Open();
            }
            else
            {
                SingletonObject<MercenaryShopMediator>.GetInst().OpenDirect();
            }
        }
        else
        {
            SingletonObject<HomeMainMediator>.GetInst().Open();
        }
    }

    public override void Close(CButton source = null)
    {
        // Repeated calls are ignored, so the battle unpause and the releases below run at most
        // once per open.
        if (mediatorState == eBaseMediatorState.Close)
        {
            return;
        }
        base.Close(source);
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        if (m_mercenaryComponent != null)
        {
            m_mercenaryComponent.ClearItem();
        }
        if (m_starComponent != null)
        {
            m_starComponent.ClearItem();
        }
        if (m_zhudongSkillComponent != null)
        {
            m_zhudongSkillComponent.ClearItem();
        }
        if (m_beidongSkillComponent != null)
        {
            m_beidongSkillComponent.ClearItem();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
        }
        // The entry objects are dropped here because their UI items were cleared just above.
        m_mercenaryList.Clear();

        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
            SingletonObject<BattleScene>.GetInst().Pause(false);
        }
    }
    //进化
    void OnClickEvolve(CButton button = null)
    {
        if (m_currData == null)
            return;
        MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(this.m_currData.MercenaryID);
        if (mercenary == null)
            return;

        int costType = mercenary.Cost[0];
        int costNum = mercenary.Cost[1];
        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(costType);
        if (itemContent == null)
            return;
        Color color = Common.GetQualityColor(mercenary.Quality);
        string name = "[" + Common.GetColorString(color) + "]" + Common.GetText(mercenary.Name) + "[-]";
        int evolveGold =SingletonObject<MercenaryManager>.GetInst().GetEvolvePrice(m_currData);
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(3800015, name, costNum, Common.GetText(itemContent.Name),evolveGold), delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                int errorCode =SingletonObject<MercenaryManager>.GetInst().EvolveMercenary(m_currData);
                if (errorCode == 0) //进化
                {
                    //更新面板数据
                    InitData();
                    InitMercenaryInfo(this.m_currData, true);

                    // The deployed model in the home scene is reloaded only in the Home state.
                    if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        SingletonObject<CPlayer>.GetInst().ReloadMercenary(m_currData);
                    }

                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800017), Color.green);
                }
                else if (errorCode == -2) //道具不足
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800020), Color.red);
                }
                else if (errorCode == -3) //前置条件不足
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800016), Color.red);
                }
                else if (errorCode == -4)
                {
                    // Error -4 passes the negative evolve price to CheckGold together with this
                    // mediator.
                    SingletonObject<AvatarDataManager>.GetInst().CheckGold(-evolveGold, this);
                }
            }            
        }, true);
    }

    /// <summary>
    /// Confirms and then asks MercenaryManager to join the trial for the current companion; only a
    /// -2 result shows a tip here.
    /// </summary>
    void OnClickPromotion(CButton button = null)
    {
        if (m_currData == null)
            return;
        MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(this.m_currData.MercenaryID);
        if (mercenary == null)
            return;
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(3800021), delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                int state = SingletonObject<MercenaryManager>.GetInst().JoinMercenaryTrial(m_currData);
                if (state == -2)
                {
                    //任务未完成
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800023), Color.red);
                }
            }
        }, true);
    }

    //出战
    void OnClickFight(CButton button = null)
    {
        if (m_currData.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = byte.MaxValue;
            SingletonObject<CPlayer>.GetInst().ReloadMercenary(null);
        }
        else
        {
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos = m_currData.Pos;
            SingletonObject<CPlayer>.GetInst().ReloadMercenary(m_currData);
        }
        // Rebuilding the list moves the deployed marker, and re-selecting the current entry
        // updates the fight button text.
        InitData();
    }

    //解雇
    void OnClickFire(CButton button = null)
    {
        if (m_currData == null)
            return;
        MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(this.m_currData.MercenaryID);
        if (mercenary == null)
            return;
        Color color = Common.GetQualityColor(mercenary.Quality);
        string name ="["+ Common.GetColorString(color)+"]"+ Common.GetText(mercenary.Name)+"[-]";
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(3800018, name), delegate(PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                // Whether the fired companion is the deployed one is recorded before
                // FireMercenary, while its Pos still matches the current fight companion.
                bool isClearFight = false;
                MercenaryData fightMercenaryData = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
                if (fightMercenaryData != null && m_currData.Pos == fightMercenaryData.Pos)
                {
                    isClearFight = true;
                }
               
                if(SingletonObject<MercenaryManager>.GetInst().FireMercenary(m_currData))
                {
                    InitData();
                    // After firing, the first remaining companion is selected, or the panels are
                    // cleared when none remain.
                    if (m_mercenaryList.Count > 0)
                    {
                        m_mercenaryList[0].SetSelect(true);
                        InitMercenaryInfo(m_mercenaryList[0].Data, false);
                    }
                    else
                    {
                        InitMercenaryInfo(null, false);
                    }
                    if (isClearFight)
                    {
                        SingletonObject<CPlayer>.GetInst().ReloadMercenary(null);
                    }

                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(3800019, name), Color.white);
                }
            }
        }, true);
    }

    //刷新技能
    void OnClickRefreshSkill(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(3900104), delegate(PopFrameMediator.ClickType clickType)
        {
            if(clickType == PopFrameMediator.ClickType.clickOk)
            {
                int result = SingletonObject<MercenaryManager>.GetInst().RefreshSkill(m_currData);
                if (result==-1)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3900105),Color.red);
                }
                else if (result == 0)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3900106), Color.green);
                    SetUnactiveSkill();
                }
            }
        },true);
    }

    /// <summary>
    /// 天赋技能
    /// </summary>
    /// <param name="button"></param>
    void OnTianfuPress(CButton button, bool pressed)
    {
        // A press shows the tip for the talent skill named by the companion's static PhyleSkill; a
        // release closes it.
        if (pressed)
        {
            MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
            if (mercenary == null)
                return;
            SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(mercenary.PhyleSkill);
            if (skillContent != null)
            {
                SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillContent, 1, (byte)eSkillUpBarType.Mercenary);
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// 属性状态改变
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="state"></param>
    void OnAttrStateChange(CCheckbox checkbox, bool state)
    {
        // Only the switch-on event rebuilds the grid; switching off does nothing, because the
        // group shows the skill tab instead.
        if (state)
        {
            obj_attr.SetActive(true);
            obj_skill.SetActive(false);
            m_attrComponent.ClearItem();
            bool isBattle = SingletonBehaviour<ClientMain>.GetInst().GetCurrentState()==eGameState.Battle;
            // The card type is 2 in battle, 0 when opened from the shop and 1 otherwise; battle
            // takes priority over shop mode.
            byte type = isBattle?(byte)2:m_bFromShop ? (byte)0 : (byte)1;
            stCharacterCard avatarCard = SingletonObject<MercenaryManager>.GetInst().GetCard(m_currData,type);
            // Rows appear in the order of these calls. Passing a raw value gives the same row as
            // passing the card, since both overloads read GetAttr.
            AddAttr(EnumAttr.ATTR_MAXHP, avatarCard);
			AddAttr(EnumAttr.ATTR_ATTACK, avatarCard);
			AddAttr(EnumAttr.ATTR_DEFENSE, avatarCard);
			AddAttr(EnumAttr.ATTR_CRITRATE, avatarCard);
			AddAttr(EnumAttr.ATTR_CRITHURT, avatarCard);
			AddAttr(EnumAttr.ATTR_DODGERATE, avatarCard);
			AddAttr(EnumAttr.ATTR_SPEED, avatarCard.GetAttr(EnumAttr.ATTR_SPEED));
			AddAttr(EnumAttr.ATTR_ATTACKSPEED, avatarCard);
			double value = avatarCard.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE);
			AddAttr(EnumAttr.ATTR_HPRECOVER_VALUE, value);
			AddAttr(EnumAttr.ATTR_HURTREDUCE, avatarCard);
			AddAttr(EnumAttr.ATTR_HURTADD, avatarCard.GetAttr(EnumAttr.ATTR_HURTADD));
			AddAttr(EnumAttr.ATTR_DAMAGERETURN, avatarCard);
			AddAttr(EnumAttr.ATTR_SUCKBLOOD, avatarCard);
			AddAttr(EnumAttr.ATTR_GETEXP, avatarCard);
            m_attrComponent.RepositionNow(true);
        }
    }

    /// <summary>
    /// 技能状态改变
    /// </summary>
    /// <param name="checkbox"></param>
    /// <param name="state"></param>
    void OnSkillStateChange(CCheckbox checkbox, bool state)
    {
        // Active skills come from the companion's static ActiveSkillList, and ids with no
        // SkillContent are skipped. The talent icon is loaded only when its SkillUpContent exists.
        if (state)
        {
            if (m_currData == null)
                return;
            MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(m_currData.MercenaryID);
            if (mercenary == null)
                return;
            obj_attr.SetActive(false);
            obj_skill.SetActive(true);
            SkillUpContent tianfuSkillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(mercenary.PhyleSkill);
            if (tianfuSkillContent != null)
            {
                UITool.LoadShieldIcon(eResType.Skill, tex_tianfu, tianfuSkillContent.SkillIcon, eShieldHeadIconType.Round);
            }
            List<int> activeSkills = mercenary.ActiveSkillList;
            m_zhudongSkillComponent.ClearItem();
            for (int i = 0, imax = activeSkills.Count; i < imax; i++)
            {
                SkillContent skillContent = HolderManager.m_SkillHolder.GetStaticInfo(activeSkills[i]);
                if (skillContent == null)
                    continue;
                MercenaryZhudongSkill com = new MercenaryZhudongSkill(m_zhudongSkillComponent);
                com.SetSkill(skillContent);
            }
            m_zhudongSkillComponent.RepositionNow(true);
            SetUnactiveSkill();
        }
    }

    /// <summary>
    /// Rebuilds the passive list from the companion's own UnActiveSkill ids, looked up in the
    /// SkillUp table, not the Skill table. Ids that are not found are skipped.
    /// </summary>
    void SetUnactiveSkill()
    {
        //------被动技能初始化-------
        List<int> unActiveSkills = m_currData.UnActiveSkill();
        m_beidongSkillComponent.ClearItem();
        for (int i = 0, imax = unActiveSkills.Count; i < imax; i++)
        {
            SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(unActiveSkills[i]);
            if (skillContent == null)
                continue;
            MercenaryBeidongSkill com = new MercenaryBeidongSkill(m_beidongSkillComponent);
            com.SetSkillData(skillContent);
        }
        m_beidongSkillComponent.RepositionNow(true);
    }

    /// <summary>
    /// Both overloads add one row at 0.9 scale to the attribute grid inside m_attrScrollView.
    /// </summary>
    void AddAttr(EnumAttr attrType, stCharacterCard avatarCard)
	{
		DetailComponent com = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, avatarCard.GetAttr(attrType));
        com.SetScale(0.9f);
	}	

	void AddAttr(EnumAttr attrType, double value)
	{
		DetailComponent com = new DetailComponent(m_attrScrollView, m_attrComponent, attrType, value);
        com.SetScale(0.9f);
	}

    //定格组件
    CButton btn_back;
    //进化
    CButton btn_evolve;
    //转职
    CButton btn_promotion;
    //出战
    CButton btn_fight;
    //解雇
    CButton btn_fire;
    //天赋
    CButton btn_tianfu;
    //刷新
    CButton btn_refreshskill;
    //雇佣兵数量
    CLabel lab_mercenaryNum;
    CLabel lab_name;
    CLabel lab_phyle;
    CLabel lab_level;
    CLabel lab_exp;
    CProgressBar progress_exp;
    CUITexture tex_bg;
    CUITexture tex_model;
    CUITexture tex_tianfu;
    //hp加成
    CSprite spr_hpRate;
    //攻击加成
    CSprite spr_attackRate;
    //防御加成
    CSprite spr_defenceRate;
    //雇佣兵列表
    CDynamicComponent m_mercenaryComponent;
    //星星
    CDynamicComponent m_starComponent;
    /// <summary>
    /// Attribute rows shown on the detail tab.
    /// </summary>
    CDynamicComponent m_attrComponent;
    //主动技能
    CDynamicComponent m_zhudongSkillComponent;
    //被动技能
    CDynamicComponent m_beidongSkillComponent;
    /// <summary>
    /// Scroll view that holds m_attrComponent; passed to every attribute row.
    /// </summary>
    UIScrollView m_attrScrollView;

    /// <summary>
    /// Tab toggles; at most one is checked because they share a toggle group.
    /// </summary>
    CCheckbox check_attr;
    CCheckbox check_skill;

    //雇佣兵更换
    NpcLoading m_avatarLoading;
    /// <summary>
    /// Left list, center model area and right detail area; InitData hides the center and right
    /// until a companion is shown.
    /// </summary>
    GameObject m_leftObj;
    GameObject m_centerObj;
    GameObject m_rightObj;
    GameObject obj_attr;
    GameObject obj_skill;

    /// <summary>
    /// One entry per companion, in MyMercenaryData order. Index 0 is the target when the screen
    /// falls back to the first companion.
    /// </summary>
    List<MercenaryComponent> m_mercenaryList = new List<MercenaryComponent>();

    /// <summary>
    /// Companion currently shown, or null when none is shown. Most handlers return early on null.
    /// </summary>
    MercenaryData m_currData;
    bool m_bFromShop;
    int m_selectIndex;
}

/// <summary>
/// One row in the companion list. It holds its data and list index, and reports selection back to
/// the mediator.
/// </summary>
public class MercenaryComponent
{
    public MercenaryComponent(CDynamicComponent parent, MercenaryData data, int index, int selectIndex)
    {
        CPanel panel = parent.AddItem("component_mercenary_select");
        this.m_index = index;
        this.m_data = data;
        checkbox_select = panel.GetElementBase("(Toggle)select") as CCheckbox;
        checkbox_select.SetStateChange(OnStateChange, eToggleGroup.MercenarySelect);
        // The same off-then-on trick as for the skill tab: it forces OnStateChange to fire for the
        // entry at selectIndex even if its toggle was already on. optionCanBeNone is turned off
        // again so the MercenarySelect group always keeps one entry checked.
        checkbox_select.MyCheckBox.optionCanBeNone = true;
        if (selectIndex == index)
        {           
            checkbox_select.IsChecked = false;
            checkbox_select.IsChecked = true;            
        }
        else
        {
            checkbox_select.IsChecked = false;
        }
        checkbox_select.MyCheckBox.optionCanBeNone = false;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        spr_state = panel.GetElementBase("(Sprite)state") as CSprite;
        SetInfo(data);
    }

    public MercenaryData Data 
    { 
        get 
        { 
            return m_data; 
        } 
    }

    public void SetSelect(bool selected)
    {
        checkbox_select.IsChecked = true;
    }

    /// <summary>
    /// Only the switch-on event acts: it records this index in the mediator and shows this
    /// companion with no evolve effect.
    /// </summary>
    void OnStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            SingletonObject<MercenaryMediator>.GetInst().SelectIndex = m_index;
            SingletonObject<MercenaryMediator>.GetInst().InitMercenaryInfo(m_data, false);
        }
    }

    public void SetInfo(MercenaryData data)
    {
        MercenaryContent mercenary = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (mercenary == null)
        {         
            return;
        }
        Color nameColor = Common.GetQualityColor(mercenary.Quality);
        // The name is wrapped in NGUI color markup for its quality, and the shown level is
        // appended.
        lab_name.Text = "[" + Common.GetColorString(nameColor) + "]" + Common.GetText(mercenary.Name) + "[-] Lv." + SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data).ToString();
        // The state sprite marks the companion whose Pos equals the deployed slot.
        if (data.Pos == SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryFightPos)
        {
            spr_state.SetActive(true);
        }
        else
        {
            spr_state.SetActive(false);
        }
    }
    /// <summary>
    /// 选择按钮
    /// </summary>
    CCheckbox checkbox_select;

    CLabel lab_name;
    CSprite spr_state;
    MercenaryData m_data;
    int m_index;
}

/// <summary>
/// One star in the star row, full or empty. When created for an evolve, it also loads a particle
/// and plays a UI sound.
/// </summary>
public class MercenaryStarComponent
{
    public MercenaryStarComponent(CDynamicComponent parent, bool isEvolve, bool isEmpty)
    {
        CPanel panel = parent.AddItem("component_mercenary_star");
        spr_star = panel.GetElementBase("(Sprite)star") as CSprite;
        if (isEmpty)
        {
            spr_star.spriteName = "star_empty";
        }
        else
        {
            spr_star.spriteName = "star_full";
        }
        if (isEvolve)
        {
            spr_star.CreateParticle(10002701, OnLoadCompleted);
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1183);
        }
    }

    /// <summary>
    /// Particle load callback. It checks the whole chain because the star may have been cleared
    /// before loading finished. The effect is placed at a fixed offset and gets a renderer at the
    /// star sprite's depth plus one, so it draws above the star.
    /// </summary>
    void OnLoadCompleted(params object[] args)
    {
        if(spr_star != null && spr_star.EffectObj != null && spr_star.EffectObj.EffectObj != null)
        {
            spr_star.EffectObj.EffectObj.transform.localPosition = new Vector3(301.4f, 190.4f, 0f);
            UIParticleRenderQuquq particleRender = spr_star.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particleRender==null)
            {
                particleRender = spr_star.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            particleRender.Depth = spr_star.Depth + 1;
            particleRender.enabled = true;
        }
    }

    CSprite spr_star;
}
