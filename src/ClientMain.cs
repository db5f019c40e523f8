/*
 * Root object of the client. Start wires up platform interfaces, managers and startup loading. A
 * coroutine ticks LoadHelp, and Update ticks the shared managers every frame plus extra ones
 * chosen by m_eCurrentState. m_eCurrentState changes only in SetGameState, which closes windows,
 * releases loading resources when leaving LOADING, resets time scales and opens the new state's
 * UI. On Login and Home it installs KTPlay reward handlers that write items, currency or progress
 * into ForverData. Entering Home also refreshes daily sign-in and the ad count, using NetTime,
 * which only moves forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClientMain : SingletonBehaviour<ClientMain>
{ 
	public string Version = "0.0.1";
    public bool BrushMonster = true;
    public bool UseLocalStaticdata = false;
    public bool QuickReliceUp = false;
    public bool QuickUse = false;

	/// <summary>
	/// On the Appstore type Start skips the device address request; every other type asks for it.
	/// </summary>
	public eSDKType SdkType = eSDKType.Appstore;

    private DateTime m_netTime = DateTime.MinValue;
    /// <summary>
    /// The setter ignores any value earlier than the stored one. For example, 10:00 followed by
    /// 09:00 keeps 10:00. There is no getter; UpdateAdvertising reads m_netTime directly.
    /// </summary>
    public DateTime NetTime { set { if (value < m_netTime) { return; } m_netTime = value; } }

    private eGameState m_eCurrentState;
    /// <summary>
    /// Makes the SDK login happen only on the first entry into Login, not on later returns to it.
    /// </summary>
    private bool m_sdkLogin = false;
	
	void Start()
	{
		GameObject go = base.gameObject;

        LoadHelp.m_bUsePersistentDataPath = false;

        // ExternalInterface must exist before LoginInit is added below, because LoginInit's Awake
        // reads the device ID from it.
        ExternalInterface ei = go.AddComponent<ExternalInterface>();
		if(SdkType != eSDKType.Appstore)
		{
        	ei.GetMacAddress();
		}
        SingletonObject<CGameConfig>.GetInst().InitLanguage();
        SingletonObject<SDKManager>.GetInst().Init();

        // AddComponent runs LoginInit.Awake right away, so the keys and device ID check are done
        // before the managers below initialize.
        go.AddComponent<LoginInit>();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		//限制帧率，安卓手机一般要产生20度左右的温升
		Application.targetFrameRate = 30;
		
        // These managers are initialized after the SDK and language setup and before the notice
        // request and the loading chain.
        SingletonObject<UIManager>.GetInst().Init();
        BaseFactory.Init();
		SingletonObject<CStoryManage>.GetInst().Init();
		SingletonObject<CMusicManager>.GetInst().Init();
        SingletonObject<CCamera>.GetInst().Init();
        
        // 客户端主公告
        CDNData.GetInst().RequestNotice();
        
        // Keeps this object and every component added to it across scene loads.
        DontDestroyOnLoad(go);
        
        // Runs UpdateLoadInfo for the object's lifetime. Only StopAllCoroutines in
        // OnApplicationQuit ends it.
        StartCoroutine("UpdateLoadInfo");

        // 闪屏 -> 加载静态数据 -> 登录
        SingletonObject<CClientInitLoading>.GetInst().Init();
	}

    public IEnumerator UpdateLoadInfo()
    {
        while (true)
        {
            LoadHelp.Update();
            // WaitForSeconds resumes on a frame, so at the 30 fps target LoadHelp ticks about once
            // per frame rather than 50 times a second.
            yield return new WaitForSeconds(0.02f);
        }
    }
    
    public void QuitGame()
    {
        // Only Android and iPhone actually quit. Windows, OSX and the Windows web player do
        // nothing, and the OSX web player asks the page to run RefreshWebPlayer.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
                break;
            case RuntimePlatform.OSXPlayer:
                break;
            case RuntimePlatform.Android:
                Application.Quit();
                break;
            case RuntimePlatform.IPhonePlayer:
                Application.Quit();
                break;
            case RuntimePlatform.WindowsWebPlayer:
                break;
            case RuntimePlatform.OSXWebPlayer:
                Application.ExternalCall("RefreshWebPlayer", string.Empty);
                break;
            default:
                break;
        }
    }

    public void SetGameState(eGameState state)
    {
        // The close call gets true only when the new state is LOADING.
        SingletonObject<UIManager>.GetInst().CloseAllWnd(state == eGameState.LOADING);

        // Loading resources are released once, on the move out of LOADING. Staying in LOADING
        // keeps them.
        if (m_eCurrentState == eGameState.LOADING && state != eGameState.LOADING)
        {
            SingletonObject<CLoadingManager>.GetInst().Release();
        }
        m_eCurrentState = state;
        // Every state change resets both time scales to 1, so a slowed or paused battle does not
        // carry its speed into the next state.
        Common.BaseTimeScale = 1f;
        Common.TimeScale = 1f;
        // NGUI 点击锁死 false 表示可以点击
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);

        switch (state)
        { 
            case eGameState.LOADING:
                // LOADING opens the main UI with the main menu hidden, while Login opens it with
                // the menu shown.
                SingletonObject<MainMediator>.GetInst().Open(delegate
                    {
                        SingletonObject<MainMediator>.GetInst().ShowMainMenu(false);
                    });
                break;
            case eGameState.Login:
                // Login resets the home scene's last position before the main UI opens.
                SingletonObject<HomeScene>.GetInst().ResetLastPosition();
                SingletonObject<MainMediator>.GetInst().Open(delegate
                    {
                        SingletonObject<MainMediator>.GetInst().ShowMainMenu(true);
                    });
                // The m_sdkLogin flag keeps later returns to Login from calling the SDK login
                // again.
                if (!m_sdkLogin)
                {
                    // 客户端直接登录sdk
                    SingletonObject<SDKManager>.GetInst().Login();
                    m_sdkLogin = true;
                }
                //装备符文信息
                SingletonObject<CGameConfig>.GetInst().Init();

                //清空角色数据，防止炫光面板闪一下
                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData = null;

                // 更新主公告
                SingletonObject<SystemNoticeMediator>.GetInst().UpdateNotice(CDNData.GetNotice());

				//预加载选人界面
				CLoadingCommon.PreloadUIScene(100004);

                // The Login handler reacts only to the two whitelist IDs; '$' entries and every
                // other ID are ignored. Entering Home sets a fuller handler through the same call.
                if (KTPlay.IsEnabled())
                {
                    KTPlay.SetDidDispatchRewardsDelegate(delegate(KTPlayReward reward)
                    {
                        //填写天啦兑换后,游戏获取到并发放道具功能函数
                        for (int i = 0; i < reward.items.Count; i++)
                        {
                            // Each reward entry is handled on its own, so a reward with several
                            // items applies all of them in order.
                            KTPlayRewardsItem kitem = (KTPlayRewardsItem)reward.items[i];
                            //typeID 为道具ID，value为道具数量
                            if (kitem.typeId.Contains("$"))    //表示装备或者佣兵
                            {
                            }
                            else 
                            {
                                int itemID1 = MyConvert_Convert.ToInt32(kitem.typeId);
                                if (itemID1 == 92000001)    //白名单成员
                                { 
                                    SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount = 1;
                                    Debug.Log("Set whiteAccount =======" + 1);
                                }
                                else if (itemID1 == 92000002)    //白名单非成员
                                { 
                                    SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount = 0;
                                    Debug.Log("Set whiteAccount =======" + 0);
                                }
                            }
                        }
                    });
                }
                break;
            //英雄选择界面
            case eGameState.ChooseRole:
                //加载场景及界面       
                SingletonObject<SelectRoleMediator>.GetInst().Open();
                break;
            //主场景界面
            case eGameState.Home:
                // Pending orders are checked and ads shown first. NPCs are created next, then the
                // ad count and sign-in are refreshed before the story check decides what opens.
                SingletonObject<SDKManager>.GetInst().DelayCheckOrder();
				SingletonObject<SDKManager>.GetInst().ShowAd();
                SingletonObject<CHomeNpc>.GetInst().CreateHomeNpc();
                UpdateAdvertising();
                UpdateEveryday();

                // If CheckMainStory returns false, StoryOver(false) runs at once. Otherwise
                // StoryOver has been handed over as the story callback with its own argument.
                if (!SingletonObject<MainStoryManager>.GetInst().CheckMainStory(0, StoryOver))
                {
                    StoryOver(false);
                }

                if (KTPlay.IsEnabled())
                {
                    KTPlay.SetDidDispatchRewardsDelegate(delegate(KTPlayReward reward)
                    {
                        //填写天啦兑换后,游戏获取到并发放道具功能函数
                        for (int i = 0; i < reward.items.Count; i++)
                        {
                            KTPlayRewardsItem kitem = (KTPlayRewardsItem)reward.items[i];
                            //typeID 为道具ID，value为道具数量
                            if (kitem.typeId.Contains("$"))    //表示装备或者佣兵
                            {
                                //比如：道具ID=装备和volume=1时， 则 typeID=“$装备ID$装备品阶$生长类型（0.sporadic/1.increasing）$基础属性$词条ID”
                                //比如： 白色穿透剑为 “$10500801$0$1013$100$+100%伤害,+800穿甲“
                                //比如：道具ID=装佣兵和volume=1时，则typeID=“$佣兵ID$基础属性ID列表$属性ID列表2$属性ID列表3”
                                if (kitem.name.Contains("装备ID"))
                                {
                                    SingletonObject<FuwenManager>.GetInst().ForceActiveEquipFuwen();
                                    // The leading '$' is trimmed so that fields[0] is the first
                                    // value. For the sample above this gives equipID 10500801,
                                    // quality 0, level 1013 and extraSkill 100, with the remaining
                                    // text in fields[4].
                                    string[] fields = kitem.typeId.TrimStart('$').Split('$');
                                    int equipID= MyConvert_Convert.ToInt32(fields[0]);
                                    byte quality = MyConvert_Convert.ToByte(fields[1]);
                                    int level = MyConvert_Convert.ToInt32(fields[2]);
                                    int extraSkill = MyConvert_Convert.ToInt32(fields[3]);
                                    // fields[4] is a '~'-separated list of attribute type bytes.
                                    // For example, "3~5" gives {3, 5}.
                                    string[] attrTypeTexts = MyConvert_Convert.ToString(fields[4]).Split('~');
                                    byte[] attrTypes = new byte[attrTypeTexts.Length];
                                    for (int j = 0; j < attrTypeTexts.Length; j++)
                                    {
                                        attrTypes[j] = MyConvert_Convert.ToByte(attrTypeTexts[j]);
                                    }
                                    // The equipment is built with the parsed values and then added
                                    // to the inventory.
                                    ItemData equipData = SingletonObject<ItemManager>.GetInst().CreateSpecifiedEquip(equipID, quality, level, extraSkill, attrTypes);
                                    SingletonObject<ItemManager>.GetInst().AddEquip(equipData);
                                }
                                else if (kitem.name.Contains("佣兵ID"))
                                {
                                    // For a mercenary, fields[0] is the ID and fields[1] is a
                                    // '~'-separated skill list. For example, "$2001$5~6" gives ID
                                    // 2001 and skills [5, 6].
                                    string[] fields = kitem.typeId.TrimStart('$').Split('$');
                                    //baseID
                                    int mercenaryID = MyConvert_Convert.ToInt32(fields[0]);
                                    string[] skillTexts = MyConvert_Convert.ToString(fields[1]).Split('~');
                                    List<int> skillList = new List<int>();
                                    foreach (string infostr in skillTexts)
                                    {
                                        skillList.Add(MyConvert_Convert.ToInt32(infostr));
                                    }
                                    SingletonObject<MercenaryManager>.GetInst().SpecialMercenary(mercenaryID, skillList);
                                }
                            }
                            else 
                            {
                                int itemID1 = MyConvert_Convert.ToInt32(kitem.typeId);
                                Debug.Log("Set itemiD =======" + itemID1);
                                // Each branch handles one reward ID. IDs that match none fall to
                                // the final else and are added as items, with kitem.value as the
                                // count.
                                if (itemID1 == 41900102)    //直购10元
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond((int)kitem.value,true);
                                    ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
                                    // TotalPay accumulates these grants. The first time it reaches
                                    // 1000 while TotalPayState is 0, the state becomes 1. For
                                    // example, 600 and then 500 give 1100 and set it.
                                    data.TotalPay += (int)kitem.value;
                                    if (data.TotalPay >= 1000 && data.TotalPayState == 0)
                                    {
                                        data.TotalPayState = 1;
                                    }
                                }
                                else if (itemID1 == 41900103)    //直购25元
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond((int)kitem.value, true);
                                }
                                else if (itemID1 == 41900101)    //直购6元
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().AddGold((int)kitem.value, true); 
                                }
                                else if (itemID1 == 41900108)    //直购648
                                {
                                    // This ID sets TotalPayState directly and adds no currency.
                                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState = 1;    //激活vip

                                }
                                else if (itemID1 == 41900106)    //直购25 - 首充
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().ForverData.FirstRecharge = 2;    //激活首充
                                }
                                else if (itemID1 == 90000001)    //黑石赠送所有黑色武器
                                {
                                    // Adds one of every item in the item table whose Sort is 2.
                                    var tempItem = HolderManager.m_ItemHolder.GetDict();
                                    foreach (var item in tempItem)
                                    {
                                        if (item.Value.Sort == 2)
                                        {
                                            SingletonObject<ItemManager>.GetInst().AddItem(item.Key, 1, string.Empty);
                                        }
                                    }
                                }
                                else if (itemID1 == 90000002)    //黑石赠送所有符文
                                {
                                    // Each rune entry yields one red, one green and one blue item.
                                    var tempItem = HolderManager.m_FuwenHolder.GetDict();
                                    foreach (var item in tempItem)
                                    {
                                        SingletonObject<ItemManager>.GetInst().AddItem(item.Value.RedItemID, 1, string.Empty);
                                        SingletonObject<ItemManager>.GetInst().AddItem(item.Value.GreenItemID, 1, string.Empty);
                                        SingletonObject<ItemManager>.GetInst().AddItem(item.Value.BlueItemID, 1, string.Empty);
                                    }
                                }
                                else if (itemID1 == 90000003)    //升级武器到血影 
                                {
                                    // Weapon exp is reset before the quality changes, then the
                                    // active skill and the avatar card are refreshed to match the
                                    // new quality.
                                    SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp = 0;
                                    SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality = 7;  //1.白 2.绿 3.蓝 4.紫 5.无想 6.神话 7.血影
                                    SingletonObject<WeaponManager>.GetInst().ReplaceActiveSkill();
                                    SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();  
                                }
                                else if (itemID1 == 90000004)    //赠送所有红蓝材料
                                {
                                    // Fixed amounts of four material item IDs are added: 500 of
                                    // the first and 90000 of each of the others.
                                    SingletonObject<ItemManager>.GetInst().AddItem(49000007, 500, string.Empty);
                                    SingletonObject<ItemManager>.GetInst().AddItem(49000008, 90000, string.Empty);
                                    SingletonObject<ItemManager>.GetInst().AddItem(49000009, 90000, string.Empty);
                                    SingletonObject<ItemManager>.GetInst().AddItem(49000010, 90000, string.Empty);
                                }
                                else if (itemID1 == 90000005)    //升级英雄
                                {
                                    // The avatar card is refreshed after the level change so the
                                    // shown stats follow it.
                                    SingletonObject<AvatarDataManager>.GetInst().LevelUp(400);
                                    SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
                                }
                                else if (itemID1 == 91000001)    //通用礼包一   
                                {
                                    // These gift IDs go through PayCallBack with a shop ID, the
                                    // same path a completed purchase takes. 91000003 maps to 4002
                                    // and 91000002 maps to 4003.
                                    SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4001);
                                    SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift = 1;
                                }
                                else if (itemID1 == 91000003)    //通用礼包三
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4002);
                                }
                                else if (itemID1 == 91000002)    //通用礼包二
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4003);
                                }
                                else if (itemID1 == 91000004)    //体力礼包一
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4005);
                                }
                                else if (itemID1 == 91000005)    //体力礼包二
                                {
                                    SingletonObject<AvatarDataManager>.GetInst().PayCallBack(4004);
                                }
                                else if (itemID1 == 93000001)    //合剂兑换--直通霸天塔 30层
                                {
                                    // Every challenge in the table is marked as succeeded, then
                                    // TowerFloor is set to 29.
                                    var tempItem = HolderManager.m_ChallengeHolder.GetDict();
                                    foreach (KeyValuePair<int, ChallengeContent> item in tempItem)
                                    {
                                        SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(item.Key);
                                    }
                                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor = 29; 
                                }
                                else
                                {
                                    SingletonObject<ItemManager>.GetInst().AddItem(itemID1, (int)kitem.value, string.Empty);
                                }
                            }
                        }
                    });
                }
                break;
            //战斗界面
            case eGameState.Battle:
                // BattleInfoMediator is marked initialized before it opens, and triggers start
                // only after all battle overlays are open.
                SingletonObject<FlywordMediator>.GetInst().Open();
                SingletonObject<HpFrameMediator>.GetInst().Open();
                SingletonObject<BattleInfoMediator>.GetInst().IsInit = true;
                SingletonObject<BattleInfoMediator>.GetInst().Open();
                SingletonObject<TriggerManager>.GetInst().StartBattle();
                break;
        }
    }

    // 每日签到刷新
    private void UpdateEveryday()
    {
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        // SignDay holds only the day of the month, so the early return compares now.Day against
        // it.
        byte lastDay = data.SignDay;
        DateTime now = DateTime.Now;

        if (now.Day == lastDay)
        {
            return;
        }

        // SignInDay advances only if the player is within days 1 to 6 and has claimed the current
        // day (HasSignIn 1), or if sign-in has never started (0). For example, day 3 claimed
        // becomes day 4 unclaimed. Day 7, or an unclaimed day, leaves everything unchanged,
        // including SignDay.
        if (( data.SignInDay < 7 && data.SignInDay >= 1 &&  data.HasSignIn == 1) ||data.SignInDay == 0)
        {
            data.SignInDay++;
            data.HasSignIn = 0;
            data.SignDay = (byte)now.Day;
        }
    }

    // 更新广告次数
    private void UpdateAdvertising()
    {
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        string time = data.LastNetTime;
        if (string.IsNullOrEmpty(time))
        {
            return;
        }

        // LastNetTime holds DateTime ticks as text. Dates are compared by calendar day. For
        // example, stored 23:59 yesterday and net time 00:01 today give 1 day and reset the count
        // to 10. While m_netTime is still MinValue the difference is negative and nothing resets.
        long tickStart = Convert.ToInt64(time);
        DateTime oldTime = new DateTime(tickStart);
        double dayCount = (m_netTime.Date - oldTime.Date).TotalDays;
        if (dayCount > 0)
        {
            data.LeftAdvertisingNum = 10;
        }
    }

    /// <summary>
    /// Takes params object[] so it can serve as the story callback. args[0] must be a bool.
    /// </summary>
    private void StoryOver(params object[] args)
    {
        bool needRelive = (bool)args[0];
        //打开pvp界面即主界面
        SingletonObject<HomeMainMediator>.GetInst().Open();
		SingletonObject<CHomeNpc>.GetInst().InitNpcName();
        SingletonObject<MercenaryNameMediator>.GetInst().Open();

        if (needRelive)
        {
            // After a relive, a finished guide (1) opens the gift dialog and an unfinished one (0)
            // resumes the guide. Any other value opens nothing.
            byte isGuideFished = SingletonObject<AvatarDataManager>.GetInst().ForverData.IsGuideFished;
            if (isGuideFished == 1)
            {
                OpenItemGiftDialog();
            }
            else if (isGuideFished == 0)
            {
                SingletonObject<GuideManager>.GetInst().CheckGuide();
            }
        }
        else
        {
            OpenItemGiftDialog();
        }
    }

    private void OpenItemGiftDialog()
    {
        // The gift dialog is shown only to players whose BuyGift is not 1. For the two SDK types
        // checked here it also waits until the app has run for 3600 real seconds.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift != 1)
        {
            if (SingletonObject<SDKManager>.GetInst().SDKType == eSDKType.Huawei ||
                SingletonObject<SDKManager>.GetInst().SDKType == eSDKType.Oppo)
            {
                if (Time.realtimeSinceStartup >= 3600)
                {
                    SingletonObject<GiftMediator>.GetInst().Open();
                }
            }
            else
            {
                SingletonObject<GiftMediator>.GetInst().Open();
            }
        }
    }
    
    public eGameState GetCurrentState()
    {
        return m_eCurrentState;
    }

    void Update()
    {
        TimerEx.UpdateTimeFrame();
        // (update 放第一位) 引导这边逻辑中 destory(self)，会把gameobject控制器一起删掉 所以 放第一位 
        SingletonObject<ImageEffectManager>.GetInst().Update();
        SingletonObject<TouchEffect2>.GetInst().ForUpdate();
        SingletonObject<UIManager>.GetInst().Update();
        SingletonObject<CLoadingManager>.GetInst().Update();
        SingletonObject<CMusicManager>.GetInst().Update();
        SingletonObject<CParticleManager>.GetInst().Update();
        SingletonObject<RenderAvatarMgr>.GetInst().Update();
        SingletonObject<UnityCallBackManager>.GetInst().Update();
        SingletonObject<SkillManager>.GetInst().Update();
        GameDataManager.Update();
        SingletonObject<CStoryManage>.GetInst().Update();
        
        // Only Battle and Home drive the camera and CTimerManager. Login and ChooseRole only
        // preload flying-word objects, and LOADING adds nothing.
        if (m_eCurrentState == eGameState.Battle)
            {
                SingletonObject<BattleScene>.GetInst().Update();
                SingletonObject<CCamera>.GetInst().Update();
                SingletonObject<CTimerManager>.GetInst().Update();
            }
        else if (m_eCurrentState == eGameState.ChooseRole)
        {
            SingletonObject<FlywordFactory>.GetInst().Preload();
        }
        else if (m_eCurrentState == eGameState.Login)
        {
            SingletonObject<FlywordFactory>.GetInst().Preload();
        }
        else if (m_eCurrentState == eGameState.Home)
        {
            SingletonObject<CCamera>.GetInst().Update();
            SingletonObject<HomeScene>.GetInst().Update();
            SingletonObject<CHomeNpc>.GetInst().Update();
            SingletonObject<FlywordFactory>.GetInst().Preload();
            SingletonObject<CTimerManager>.GetInst().Update();
            SingletonObject<GuideManager>.GetInst().Update();
        }


        // Escape, which is the Android back key, is ignored while loading. In every other state
        // the SDK manager handles quitting.
        if (m_eCurrentState != eGameState.LOADING && Input.GetKeyDown(KeyCode.Escape))
        {
            //主场景开平台退出界面
            SingletonObject<SDKManager>.GetInst().QuitGame();
        }	
	}

    void LateUpdate()
    {
        //引导那边逻辑中 destory(self) 导致空指针 所以update 放最上面
        SingletonObject<UIManager>.GetInst().LateUpdate();
    }

    void OnApplicationQuit()
    {
        // Stops the LoadHelp coroutine along with any other coroutine on this object.
        StopAllCoroutines();
        MyLog.Log("------------------------OnApplicationQuit()");

    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Going to the background during an unfinished battle opens the pause window with input
        // unlocked. Coming back only unlocks input.
        if (pauseStatus)
        {
            // If the SDK reports an exit press, the pause handling is skipped entirely.
            if (SingletonObject<SDKManager>.GetInst().CheckPressExit())
            {
                return;
            }

			// 进入后台
			// 游戏界面弹出暂停界面
			if(GetCurrentState() == eGameState.Battle && !SingletonObject<BattleScene>.GetInst().IsGameOver())
			{
                // NGUI 点击锁死 false 表示可以点击
                SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
				SingletonObject<PauseGameMediator>.GetInst().Open(true);
			}
        }
        else
        {
            // NGUI 点击锁死 false 表示可以点击
            SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
        }
    }

}
