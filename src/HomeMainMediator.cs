/*
 * Runs the home screen panel. AddEvent finds each button and badge sprite on the panel by name,
 * wires clicks to handlers and attaches a joystick to the bottom-left child. On each panel
 * refresh, UpdatePanel updates the shared role view and asks OpenManager to recompute unlocks. It
 * then shows or hides feature buttons by unlock state and recomputes the red-dot badges from the
 * avatar's saved data. Update runs every frame to show the ad cooldown and its badge. Most click
 * handlers close this panel before opening another singleton mediator. AddEvent must run before
 * the refresh and click paths, because most of them use the looked-up fields without null checks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeMainMediator : ResourceMediator
{
    #region 成员变量

    /// <summary>
    /// Shared HomeRoleMediator singleton. AddEvent hooks it to this panel, and UpdatePanel
    /// refreshes it before anything else.
    /// </summary>
    private HomeRoleMediator roleBattleInfo;

    private CButton pauseButton;
    private CButton achieveButton;
    private CButton missionButton;          //每日任务
    private CButton mercenaryButton;        //佣兵
    private CButton godRoadButton;          //仙路
    private CButton collectButton;          //图鉴
    private CButton reliceButton;           //遗物
    private CButton tarotButton;            //牌技
    private CButton crystalsButton;         //光晶
    private CButton tanxianButton;          //探险
    private CButton firstRechargeButton;    //首冲 
    private CButton signButton;             //签到
    private CButton extraDropButton;        //额外掉落
    private CButton giftButton;             //礼包
    private CButton advertisingButton;      //广告视频
    

    /// <summary>
    /// Badge sprites, each looked up by name in AddEvent. The CheckRedPoint helpers and
    /// CheckAdvertisingState show or hide them.
    /// </summary>
    private CSprite spr_missionNew;
    private CSprite spr_tarotNew;
    private CSprite spr_achieveNew;
    private CSprite spr_mercenaryNew;
    private CSprite spr_godRoadNew;
    private CSprite spr_reliceNew;
    private CSprite spr_signNew;
    private CSprite spr_collectNew;
    private CSprite spr_shareNew;
    private CSprite spr_advertisingNew;      

    /// <summary>
    /// The UIGrid that holds the sign button. After buttons are shown or hidden, CheckOpen
    /// repositions it so the visible buttons are laid out again.
    /// </summary>
    private UIGrid m_activityGrid;

    private CSprite spr_joyStick_area;
    private CSprite spr_joyStick_touch;
    /// <summary>
    /// A Joystick component added at runtime in AddEvent. UpdatePanel clears its IsHolding flag on
    /// each refresh.
    /// </summary>
    private Joystick m_joyStick;

    #endregion 成员变量

    #region 重载函数

    public HomeMainMediator()
        : base("panel_ui_home", true, true, null)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        roleBattleInfo = SingletonObject<HomeRoleMediator>.GetInst();
        // The shared role view is given this mediator and its panel, so its own elements are wired
        // inside the home panel.
        roleBattleInfo.AddEvent(this, panel);

        // The `as` cast yields null if the element is not a CButton, and the following
        // SetClickDelegate would then throw. The same holds for every lookup below.
        pauseButton = panel.GetElementBase("(Button)pause", true) as  CButton;
        pauseButton.SetClickDelegate(new ClickDelegate(OnClickPause));

        achieveButton = panel.GetElementBase("(Button)achieve", true) as CButton;
        achieveButton.SetClickDelegate(new ClickDelegate(OnClickAchieve));

        tarotButton = panel.GetElementBase("(Button)tarot", true) as CButton;
        tarotButton.SetClickDelegate(new ClickDelegate(OnClickTarot));

        missionButton = panel.GetElementBase("(Button)mission", true) as CButton;
        missionButton.SetClickDelegate(new ClickDelegate(OnClickMission));

        mercenaryButton = panel.GetElementBase("(Button)mercenary", true) as CButton;
        mercenaryButton.SetClickDelegate(new ClickDelegate(OnClickMercenary));

        godRoadButton = panel.GetElementBase("(Button)godroad", true) as CButton;
        godRoadButton.SetClickDelegate(new ClickDelegate(OnClickGodRoad));

        reliceButton = panel.GetElementBase("(Button)shenqi", true) as CButton;
        reliceButton.SetClickDelegate(new ClickDelegate(OnClickRelice));

        crystalsButton = panel.GetElementBase("(Button)crystals", true) as CButton;
        crystalsButton.SetClickDelegate(new ClickDelegate(OnClickCrystals));

        tanxianButton = panel.GetElementBase("(Button)tanxian", true) as CButton;
        tanxianButton.SetClickDelegate(new ClickDelegate(OnClickTanxian));

        firstRechargeButton = panel.GetElementBase("(Button)firstrecharge", true) as CButton;
        firstRechargeButton.SetClickDelegate(new ClickDelegate(OnClickFirstRecharge));

        extraDropButton = panel.GetElementBase("(Button)extradrop", true) as CButton;
        extraDropButton.SetClickDelegate(new ClickDelegate(OnClickExtraDrop));

        signButton = panel.GetElementBase("(Button)sign", true) as CButton;
        signButton.SetClickDelegate(new ClickDelegate(OnClickSign));

        giftButton = panel.GetElementBase("(Button)gift", true) as CButton;
        giftButton.SetClickDelegate(new ClickDelegate(OnClickGift));

        collectButton = panel.GetElementBase("(Button)collect", true) as CButton;
        collectButton.SetClickDelegate(new ClickDelegate(OnClickCollect));
        
        advertisingButton = panel.GetElementBase("(Button)advertising", true) as CButton;
        advertisingButton.SetClickDelegate(new ClickDelegate(OnClickAdvertising));
        // The advertising button starts hidden, and CheckOpen hides it again on every refresh.
        // Update still rewrites its caption each frame.
        advertisingButton.SetActive(false);


        spr_missionNew          = panel.GetElementBase("(Sprite)missionnew", true) as CSprite;
        spr_tarotNew            = panel.GetElementBase("(Sprite)tarotnew", true) as CSprite;
        spr_achieveNew          = panel.GetElementBase("(Sprite)achievenew", true) as CSprite;
        spr_mercenaryNew        = panel.GetElementBase("(Sprite)mercenarynew", true) as CSprite;
        spr_godRoadNew          = panel.GetElementBase("(Sprite)godroadnew", true) as CSprite;
        spr_reliceNew           = panel.GetElementBase("(Sprite)shenqinew", true) as CSprite;
        spr_signNew             = panel.GetElementBase("(Sprite)signnew", true) as CSprite;
        spr_collectNew          = panel.GetElementBase("(Sprite)collectnew", true) as CSprite;
        spr_advertisingNew      = panel.GetElementBase("(Sprite)advertisingnew", true) as CSprite;
       
        // The grid is found through the hierarchy, as a UIGrid on the sign button's parent object.
        // If that object has none, m_activityGrid stays null and CheckOpen skips repositioning.
        m_activityGrid = signButton.ElementObj.transform.parent.gameObject.GetComponent<UIGrid>();

        // The joystick object is activated and given a new Joystick component each time AddEvent
        // runs. Its background and thumb come from the area and touch sprites.
        GameObject joyStick = panel.FindChild("bottomleft/NguiJoystick");
        joyStick.SetActive(true);

        spr_joyStick_area = panel.GetElementBase("(Sprite)area", true) as CSprite;
        spr_joyStick_touch = panel.GetElementBase("(Sprite)touch", true) as CSprite;

        m_joyStick = joyStick.AddComponent<Joystick>();
        m_joyStick.MinAlpha = 1f;
        m_joyStick.Bg = spr_joyStick_area.MySprite;
        m_joyStick.Thumb = spr_joyStick_touch.MySprite;
        m_joyStick.Radius = 65;
    }

    /// <summary>
    /// Reapplies captions from text IDs. Every button is null-checked, so this does nothing harmful
    /// if it runs before AddEvent has filled the fields. Gift and advertising captions are set
    /// elsewhere, in CheckGiftState and Update.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (achieveButton != null)
        {
            achieveButton.Text = Common.GetText(2300001);
        }

        if (tarotButton != null)
        {
            tarotButton.Text = Common.GetText(2500001);
        }
        
        if (missionButton != null)
        {
            missionButton.Text = Common.GetText(3100001);
        }

        if (mercenaryButton != null)
        {
            mercenaryButton.Text = Common.GetText(3800008);
        }

        if (godRoadButton != null)
        {
            godRoadButton.Text = Common.GetText(4200014);
        }

        if (reliceButton != null)
        {
            reliceButton.Text = Common.GetText(4400012);
        }

        if (crystalsButton != null)
        {
            crystalsButton.Text = Common.GetText(2930001);
        }

        if (tanxianButton != null)
        {
            tanxianButton.Text = Common.GetText(4800001);
        }

        if (firstRechargeButton != null)
        {
            firstRechargeButton.Text = Common.GetText(4900001);
        }

        if (signButton != null)
        {
            signButton.Text = Common.GetText(5000001);
        }

       if (extraDropButton != null)
       {
           extraDropButton.Text = Common.GetText(4900007);
       }

       if (collectButton != null)
       {
           collectButton.Text = Common.GetText(5200003);
       }
    }

    

    #endregion 重载函数

    #region 点击事件

    /// <summary>
    /// Pause opens on top of the home panel without closing it. Gift and advertising also leave the
    /// panel open; the other handlers close it first.
    /// </summary>
    private void OnClickPause(CButton button = null)
    {
        SingletonObject<PauseGameMediator>.GetInst().Open(true);
    }

    /// <summary>
    /// Close runs before the target's Open, so the home panel is hidden by the time the other
    /// screen opens. Every closing handler below follows this pattern.
    /// </summary>
    private void OnClickAchieve(CButton button = null)
    {
        Close();
        SingletonObject<AchieveMediator>.GetInst().Open();
    }

    private void OnClickMission(CButton button = null)
    {
        Close();
        SingletonObject<MissionMediator>.GetInst().Open();
    }

    private void OnClickTarot(CButton button = null)
    {
        Close();
        SingletonObject<TarotMediator>.GetInst().Open();
    }

    private void OnClickMercenary(CButton button = null)
    {
        Close();
        // FromShop is reset to false before Open, so an earlier caller that set it true does not
        // carry over into this open.
        SingletonObject<MercenaryMediator>.GetInst().FromShop = false;
        SingletonObject<MercenaryMediator>.GetInst().Open();
    }

    private void OnClickGodRoad(CButton button = null)
    {
        Close();
        SingletonObject<GodRoadMediator>.GetInst().Open();
    }

    private void OnClickRelice(CButton button = null)
    {
        Close();
        SingletonObject<RelicsMediator>.GetInst().Open();
    }

    private void OnClickCrystals(CButton button = null)
    {
        Close();
        SingletonObject<ProtectUpMediator>.GetInst().Open();
    }

    private void OnClickTanxian(CButton button = null)
    {
        Close();
        SingletonObject<TanxianMediator>.GetInst().Open();

    }

    private void OnClickFirstRecharge(CButton button = null)
    {
        Close();
        SingletonObject<FirstRechargeMediator>.GetInst().Open(eRechargeType.FirstRecharge);
    }

    private void OnClickExtraDrop(CButton button = null)
    {
        Close();
        // A TotalPayState of 2 opens the recharge screen in FateFruit mode. Any other value, such
        // as 0 or 1, opens it in TotalPay mode.
        byte totalPayState =  SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState;
        if (totalPayState == 2)             
        {
            SingletonObject<FirstRechargeMediator>.GetInst().Open(eRechargeType.FateFruit);
        }
        else
        {
            SingletonObject<FirstRechargeMediator>.GetInst().Open(eRechargeType.TotalPay);
        }       
    }

    private void OnClickSign(CButton button = null)
    {
        Close();
        SingletonObject<SignInMediator>.GetInst().Open();
    }

    /// <summary>
    /// Unlike the other handlers, the button parameter has no default, and the home panel stays
    /// open.
    /// </summary>
    private void OnClickGift(CButton button)
    {
        SingletonObject<GiftMediator>.GetInst().Open();
    }

    private void OnClickCollect(CButton button = null)
    {
        Close();
        SingletonObject<CollectMediator>.GetInst().Open();
    }
	
	/// <summary>
	/// There are two gates. First, a remaining ad count of zero or less shows a red tip and
	/// returns. Second, a cooldown still above zero makes the click do nothing. When both pass, the
	/// video is requested, the saved count is decremented and the cooldown is set to 60. For
	/// example, count 3 with cooldown 0 becomes count 2 with cooldown 60.
	/// </summary>
	private void OnClickAdvertising(CButton button = null)
	{
        // 广告次数不足
        int num = SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum;
        if (num <= 0)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000076), Color.red);
            return;
        }
        // 广告冷却时间
        int time = SingletonObject<CTimerManager>.GetInst().GetAdTime();
        if (time <= 0)
        {
            SingletonObject<SDKManager>.GetInst().ShowVideoAd(); 
            --num;
            SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum = num;

            SingletonObject<CTimerManager>.GetInst().SetAdTime(60);
        }
	}

    //红点
	private void CheckAdvertisingState()
    {
        bool isNew = false;

        // 广告次数
        int num = SingletonObject<AvatarDataManager>.GetInst().ForverData.LeftAdvertisingNum;
        if (num > 0)
        {
            // 冷却时间
            int time = SingletonObject<CTimerManager>.GetInst().GetAdTime();
            if (time <= 0)
            {
                isNew = true;
            }
        }            

        spr_advertisingNew.SetActive(isNew);
    }

    #endregion 点击事件

    #region 更新

    public override void Update()
    {
        base.Update();

        // A cooldown above zero is shown as a formatted countdown. At zero or below, a fixed
        // caption is shown instead.
        int time = SingletonObject<CTimerManager>.GetInst().GetAdTime();
        if (time > 0)
        {
            advertisingButton.Text = Common.TimeToString(time);
        }
        else
        {
            advertisingButton.Text = Common.GetText(9000075);
        }

        // The badge is recomputed every frame, so it appears as soon as the cooldown runs out,
        // without waiting for a panel refresh.
        CheckAdvertisingState();
    }
    #endregion 更新

    #region 开启条件

    /// <summary>
    /// The refresh runs in this order: role view, global unlock check, local button visibility,
    /// then badges.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        roleBattleInfo.UpdatePanel(true);

        // The manager's CheckOpen is called before the local CheckOpen queries IsOpen, so those
        // queries see whatever state it has just updated.
        SingletonObject<OpenManager>.GetInst().CheckOpen();
        CheckOpen();
        CheckRedPoint();

        if (m_joyStick != null)
        {
            // Clearing IsHolding means a hold that was active before the refresh is not carried
            // into the refreshed panel.
            m_joyStick.IsHolding = false;
        }
    }
    /// <summary>
    /// Each gated feature button is visible exactly when OpenManager reports its ID open. The
    /// method then sets the recharge, gift and advertising buttons and relays out the grid.
    /// </summary>
    private void CheckOpen()
    {
        if (SingletonObject<OpenManager>.GetInst().IsOpen(1006))
        {
            godRoadButton.SetActive(true);
        }
        else
        {
            godRoadButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen(1001))
        {
            tarotButton.SetActive(true);
        }
        else
        {
            tarotButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen(1003))
        {
            mercenaryButton.SetActive(true);
        }
        else
        {
            mercenaryButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen(1012))
        {
            tanxianButton.SetActive(true);
        }
        else
        {
            tanxianButton.SetActive(false);
        }

        if (SingletonObject<OpenManager>.GetInst().IsOpen(1017))
        {
            collectButton.SetActive(true);
        }
        else
        {
            collectButton.SetActive(false);
        }

        // The first-recharge particle is released before that button is hidden.
        firstRechargeButton.ReleaceParticle(eObjectDestroyType.Memory);

        // The net result of these three calls is that the extra-drop button is shown and the
        // first-recharge button is hidden.
        extraDropButton.SetActive(false);
        firstRechargeButton.SetActive(false);
        extraDropButton.SetActive(true);

        CheckGiftState();
        // Plain assignment replaces any earlier callback, so calling this on every refresh keeps a
        // single registration pointing at this panel.
        SingletonObject<GiftMediator>.GetInst().BuyGiftCallback = BuyGiftCallback;

        advertisingButton.SetActive(false);
        
        // repositionNow is set and Reposition is also called directly, so the layout updates
        // immediately after the visibility changes above.
        if (m_activityGrid != null)
        {
            m_activityGrid.repositionNow = true;
            m_activityGrid.Reposition();
        }
    }


    /// <summary>
    /// A BuyGift value of 0 or 2 shows the gift button, each with its own caption. Any other value
    /// hides it.
    /// </summary>
    private void CheckGiftState()
    {
        byte buyGift = SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift;
        if (buyGift == 0)
        {
            giftButton.SetActive(true);
            giftButton.Text = Common.GetText(4900023);
        }
        else if (buyGift == 2)
        {
            giftButton.SetActive(true);
            giftButton.Text = Common.GetText(4900016);
        }
        else
        {
            giftButton.SetActive(false);
        }
    }

    /// <summary>
    /// The gift ID is ignored. Any purchase simply re-reads BuyGift from saved data.
    /// </summary>
    private void BuyGiftCallback(int giftID)
    {
        CheckGiftState();
    }
    #endregion 开启条件

    #region 动画特效

    /// <summary>
    /// Once the first-recharge effect object exists, this gives it a UIParticleRenderQuquq, adding
    /// one if missing, and scales it to 0.8. Each link in the chain is null-checked first.
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
         if(firstRechargeButton != null && firstRechargeButton.EffectObj != null)  
         {  
             if( firstRechargeButton.EffectObj.EffectObj != null)  
             {  
                 UIParticleRenderQuquq renderQuque = firstRechargeButton.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();  
                 if(renderQuque == null)  
                 {  
                     renderQuque = firstRechargeButton.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();  
                 }  
                 // The depth is one below the button's, so a button at depth 10 puts the particles
                 // at 9.
                 renderQuque.Depth = firstRechargeButton.Depth - 1;  
                 renderQuque.enabled = true;  
                 
                 firstRechargeButton.EffectObj.EffectObj.transform.localScale = Vector3.one * 0.8f;
             }  
         }
    }
    

    #endregion 动画特效

    #region 红点

    /// <summary>
    /// Each helper sets only its own badge; ReliceRed also shows or hides the relic button. As a
    /// result, the call order does not change the outcome.
    /// </summary>
    private void CheckRedPoint()
    {
        MissionRed();
        TarotRed();
        AchieveRed();
        MercenaryRed();
        GodRoadRed();
        ReliceRed();
        SignRed();
        CollectRed();
    }

    /// <summary>
    /// The badge is cleared first, then shown for the first mission that is completed but not yet
    /// claimed. The loop stops at that match. An empty list leaves the badge hidden.
    /// </summary>
    private void MissionRed()
    {
        List<MissionData> missionList = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        spr_missionNew.SetActive(false);
        foreach (var item in missionList)
        {
            // 红点
            if (item.IsGetAward == false &&
                SingletonObject<MissionManager>.GetInst().IsMissionCompleted(item.MissionID))
            {
                spr_missionNew.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Shown when any tarot entry has IsOpen equal to 0. Otherwise it stays hidden.
    /// </summary>
    private void TarotRed()
    {
        spr_tarotNew.SetActive(false);
        List<TarotData> tarotList = SingletonObject<AvatarDataManager>.GetInst().ForverData.TarotData;
        foreach (var item in tarotList)
        {
            // 红点
            if (item.IsOpen == 0)
            {
                spr_tarotNew.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Uses the same rule as MissionRed: shown for the first completed, unclaimed achievement.
    /// </summary>
    private void AchieveRed()
    {
        spr_achieveNew.SetActive(false);
        List<AchieveData> achieveList = SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList;
        foreach (var item in achieveList)
        {
            // 红点
            if (item.IsGetAward == false &&
                SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(item.AchieveID))
            {
                spr_achieveNew.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Clears the badge without checking any data. GodRoadRed below does the same for its badge.
    /// </summary>
    private void MercenaryRed()
    {
        spr_mercenaryNew.SetActive(false);
    }

    private void GodRoadRed()
    {
        spr_godRoadNew.SetActive(false);
    }

    /// <summary>
    /// A nonzero extra argument shows the relic button, and zero hides it. The value is then used
    /// as the static-info key.
    /// </summary>
    private void ReliceRed()
    {
        int sortindex = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        if (sortindex != 0)
        {
            reliceButton.SetActive(true);
        }
        else
        {
            reliceButton.SetActive(false);
        }

        // The lookup runs even when sortindex is 0. A null result skips straight to hiding the
        // badge.
        ReliceContent content = HolderManager.m_ReliceHolder.GetStaticInfo(sortindex);
        if (content != null)
        {
            int redlevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceRedLevel;
            // The three tiers are checked in order, and the first that passes shows the badge and
            // returns. A tier passes when its level mod 100 is not 10 and its cost item is held.
            // For example, a level of 110 gives 10 and the tier is skipped, while 105 gives 5 and
            // the item count is checked.
            if (redlevel % 100 != 10 &&
                SingletonObject<ItemManager>.GetInst().GetItemNum(content.nFirstCostItem) > 0)
            {
                spr_reliceNew.SetActive(true);
                return;
            }
            int greenlevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceGreenLevel;
            if (greenlevel == 0 || greenlevel % 100 != 10)
            {
                if (SingletonObject<ItemManager>.GetInst().GetItemNum(content.nSecondCostItem) > 0)
                {
                    spr_reliceNew.SetActive(true);
                    return;
                }
            }
            int yellowlevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ReliceYellowLevel;
            if (yellowlevel == 0 || yellowlevel % 100 != 10)
            {
                if (SingletonObject<ItemManager>.GetInst().GetItemNum(content.nThirdCostItem) > 0)
                {
                    spr_reliceNew.SetActive(true);
                    return;
                }
            }
        }

        // Reached when there is no static info or no tier qualified.
        spr_reliceNew.SetActive(false);
    }

    private void SignRed()
    {
        // A HasSignIn value of 1 hides the badge. Any other value shows it.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn == 1)
        {
            spr_signNew.SetActive(false);
        }
        else
        {
            spr_signNew.SetActive(true);
        }
    }

    private void CollectRed()
    {
        bool show = SingletonObject<CollectManager>.GetInst().ShowRedPoint(0);
        spr_collectNew.SetActive(show);
    }

    #endregion 红点

    #region FTE
    /// <summary>
    /// Returns the panel element with that name without casting it, so callers receive the
    /// CElementBase as-is.
    /// </summary>
    public CElementBase GetButton(string name)
    {
        CElementBase button = panel.GetElementBase(name, true);
        return button;
    }

    public void ResetAdvertising()
    {
    }

    #endregion FTE
}
