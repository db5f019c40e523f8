/*
 * Drives the pause panel, which has three pages chosen by m_state: main settings (music, sound,
 * language, exit, gift code button), battle settings (auto skill, fly words, summon, continue on
 * failure, auto sell or split and which item qualities they cover) and a gift code page. AddEvent
 * looks up each widget by name and binds its handler. UpdatePanel then pauses the battle when in
 * Battle and shows the main page, and Close undoes that pause. Handlers write straight to
 * CGameConfig, CMusicManager or AvatarDataManager, and ChangeToState reads those stores back into
 * the widgets whenever a page is shown.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PauseGameMediator : BaseMediator
{
	/// <summary>
	/// Music and sound are tab buttons whose toggle value mirrors the CMusicManager state; their
	/// labels show the name followed by an on or off word.
	/// </summary>
	private CTabButton musicBtn;
    private CLabel musicLabel;
	private CTabButton soundBtn;
    private CLabel soundLabel;
    private CButton existBtn;
    private CButton closeBtn;

    private CButton settingBtn;
    private CCheckbox cb_chinese;
    private CCheckbox cb_english;

    private CLabel lab_activateChinese;
    private CLabel lab_deactivateChinese;
    private CLabel lab_activateEnglish;
    private CLabel lab_deactivateEnglish;

    /// <summary>
    /// Root objects of the three pages; ChangeToState activates exactly one of them.
    /// </summary>
    private GameObject m_gameSettingObj;
    private GameObject m_battleSettingObj;
    private GameObject m_cdkObj;

    private CButton backBtn;

    private CButton btn_cdk;

    /// <summary>
    /// Current page; OnClickBack and OnCloseClick both branch on it, and it is only assigned inside
    /// ChangeToState.
    /// </summary>
    ePauseGameState m_state;

    private CCheckbox checkBox_autoSkill;
    private CCheckbox checkBox_showFlyword;
    private CCheckbox checkBox_forbidSummon;
    private CCheckbox checkbox_failContinue;

    /// <summary>
    /// The quality toggles each carry one bit of CGameConfig.AutoSellQuality in their Index,
    /// assigned in AddEvent.
    /// </summary>
    private CCheckbox checkBox_autoSell;
    private CCheckbox checkbox_autoSplit;
    private CCheckbox cb_normal;
    private CCheckbox cb_green;
    private CCheckbox cb_blue;
    private CCheckbox cb_purple;
    private CCheckbox cb_gold;
    private CCheckbox cb_drakgold;
    private CCheckbox cb_red;
    private CCheckbox cb_fruit;

    private CLabel lab_normal;
    private CLabel lab_green;
    private CLabel lab_blue;
    private CLabel lab_purple;
    private CLabel lab_gold;
    private CLabel lab_darkgold;
    private CLabel lab_red;
    private CLabel lab_fruit;

    /// <summary>
    /// The gift code entry; OnClickExchange matches its text against the gift table.
    /// </summary>
    private CInput input_cdk;
    private CButton btn_exchange;

        public PauseGameMediator():base("panel_ui_pause", null)
	{ 
	}

    protected override void AddEvent()
	{
		// Base setup runs first so that panel is ready for the lookups below. If an element is of
		// another type, the as-cast yields null and the call on the next line throws a
		// NullReferenceException.
		base.AddEvent();
		musicBtn = panel.GetElementBase("(TabButton)01music", true) as CTabButton;
        musicBtn.SetStateChange(OnMusicStateChange);
        musicLabel = panel.GetElementBase("(Label)music", true) as CLabel;

		soundBtn = panel.GetElementBase("(TabButton)02musicXX", true) as CTabButton;
        soundBtn.SetStateChange(OnSoundStateChange);
        soundLabel = panel.GetElementBase("(Label)sound", true) as CLabel;

        existBtn = panel.GetElementBase("(Button)09exit", true) as CButton;
        existBtn.SetClickDelegate(OnExitClick);

        closeBtn = panel.GetElementBase("(Button)screenClick", true) as CButton;
        closeBtn.SetClickDelegate(OnCloseClick);

        btn_cdk = panel.GetElementBase("(Button)cdk", true) as CButton;
        btn_cdk.SetClickDelegate(OnClickCDK);

        cb_chinese = panel.GetElementBase("(Toggle)chinese", true) as CCheckbox;
        cb_chinese.SetClickDelegate(OnChineseClick);
        // Both language toggles are hidden here, and no method of this class activates them again;
        // ChangeToState still sets which one is checked.
        cb_chinese.SetActive(false);

        cb_english = panel.GetElementBase("(Toggle)english", true) as CCheckbox;
        cb_english.SetClickDelegate(OnEnglishClick);
        cb_english.SetActive(false);

        // Language names are fixed text on both label states rather than localized lookups, so
        // each option reads the same whatever language is active.
        lab_activateChinese = panel.GetElementBase("(Label)activatechinese", true) as CLabel;
        lab_activateChinese.Text = "简体中文";
        lab_deactivateChinese = panel.GetElementBase("(Label)deactivatechinese", true) as CLabel;
        lab_deactivateChinese.Text = "简体中文";

        lab_activateEnglish = panel.GetElementBase("(Label)activateenglish", true) as CLabel;
        lab_activateEnglish.Text = "English";
        lab_deactivateEnglish = panel.GetElementBase("(Label)deactivateenglish", true) as CLabel;
        lab_deactivateEnglish.Text = "English";

        settingBtn = panel.GetElementBase("(Button)battlesetting", true) as CButton;
        settingBtn.SetClickDelegate(OnClickSetting);

        m_gameSettingObj = panel.FindChild("gamesetting");
        m_battleSettingObj = panel.FindChild("battlesetting");
        m_cdkObj = panel.FindChild("cdk");

        checkBox_autoSkill = panel.GetElementBase("(Toggle)autoskill", true) as CCheckbox;
        checkBox_autoSkill.SetStateChange(OnAutoStateChange);

        checkBox_showFlyword = panel.GetElementBase("(Toggle)showflyword", true) as CCheckbox;
        checkBox_showFlyword.SetStateChange(OnShowFlyWordChange);

        // The summon toggle has both a state-change handler, which stores the value, and a click
        // handler that shows a notice during battle.
        checkBox_forbidSummon = panel.GetElementBase("(Toggle)alllowsummon", true) as CCheckbox;
        checkBox_forbidSummon.SetStateChange(OnForbidSummon);
        checkBox_forbidSummon.SetClickDelegate(OnClickForbid);

        checkbox_failContinue = panel.GetElementBase("(Toggle)autocontinue", true) as CCheckbox;
        checkbox_failContinue.SetStateChange(OnFailContinueChange);

        checkBox_autoSell = panel.GetElementBase("(Toggle)autosell", true) as CCheckbox;
        // Auto sell and auto split share the AutoSellOrSplit toggle group, and each writes its own
        // code into CGameConfig.AutoSell when it becomes checked.
        checkBox_autoSell.SetStateChange(OnAutoSellChange, eToggleGroup.AutoSellOrSplit);

        checkbox_autoSplit = panel.GetElementBase("(Toggle)autosplit", true) as CCheckbox;
        checkbox_autoSplit.SetStateChange(OnAutoSplitChange, eToggleGroup.AutoSellOrSplit);

        cb_normal = panel.GetElementBase("(Toggle)normal", true) as CCheckbox;
        // Index holds the toggle's bit as a string: 1, 2, 4, 8, 16, 32, 64, 128 for normal through
        // fruit. OnQualityStateChange parses it back and ChangeToState tests the same bits. Each
        // label takes the colour Common.GetQualityColor gives for its QualityType.
        cb_normal.Index = "1";
        cb_normal.SetStateChange(OnQualityStateChange);
        lab_normal = panel.GetElementBase("(Label)normal", true) as CLabel;
        lab_normal.SetColor(Common.GetQualityColor((int)QualityType.Normal));

        cb_green = panel.GetElementBase("(Toggle)green", true) as CCheckbox;
        cb_green.Index = "2";
        cb_green.SetStateChange(OnQualityStateChange);
        lab_green = panel.GetElementBase("(Label)green", true) as CLabel;
        lab_green.SetColor(Common.GetQualityColor((int)QualityType.Green));

        cb_blue = panel.GetElementBase("(Toggle)blue", true) as CCheckbox;
        cb_blue.Index = "4";
        cb_blue.SetStateChange(OnQualityStateChange);
        lab_blue = panel.GetElementBase("(Label)blue", true) as CLabel;
        lab_blue.SetColor(Common.GetQualityColor((int)QualityType.Blue));

        cb_purple = panel.GetElementBase("(Toggle)purple", true) as CCheckbox;
        cb_purple.Index = "8";
        cb_purple.SetStateChange(OnQualityStateChange);
        lab_purple = panel.GetElementBase("(Label)purple", true) as CLabel;
        lab_purple.SetColor(Common.GetQualityColor((int)QualityType.Purple));

        cb_gold = panel.GetElementBase("(Toggle)gold", true) as CCheckbox;
        cb_gold.Index = "16";
        cb_gold.SetStateChange(OnQualityStateChange);
        lab_gold = panel.GetElementBase("(Label)gold", true) as CLabel;
        lab_gold.SetColor(Common.GetQualityColor((int)QualityType.Gold));

        cb_drakgold = panel.GetElementBase("(Toggle)darkgold", true) as CCheckbox;
        cb_drakgold.Index = "32";
        cb_drakgold.SetStateChange(OnQualityStateChange);
        lab_darkgold = panel.GetElementBase("(Label)darkgold", true) as CLabel;
        lab_darkgold.SetColor(Common.GetQualityColor((int)QualityType.DarkGold));

        cb_red = panel.GetElementBase("(Toggle)red", true) as CCheckbox;
        cb_red.Index = "64";
        cb_red.SetStateChange(OnQualityStateChange);
        lab_red = panel.GetElementBase("(Label)red", true) as CLabel;
        lab_red.SetColor(Common.GetQualityColor((int)QualityType.Red));

        cb_fruit = panel.GetElementBase("(Toggle)fruit", true) as CCheckbox;
        cb_fruit.Index = "128";
        cb_fruit.SetStateChange(OnQualityStateChange);
        lab_fruit = panel.GetElementBase("(Label)fruit", true) as CLabel;
        lab_fruit.SetColor(Common.GetQualityColor((int)QualityType.Fruit));

        backBtn = panel.GetElementBase("(Button)back", true) as CButton;
        backBtn.SetClickDelegate(OnClickBack);

        btn_exchange = panel.GetElementBase("(Button)duihuan", true) as CButton;
        btn_exchange.SetClickDelegate(OnClickExchange);

        input_cdk = panel.GetElementBase("(Input)cdkey", true) as CInput;
	}

    /// <summary>
    /// Refreshes localized texts through Common.GetText; labels that have no field here are set by
    /// element name through Common.SetStaticLabel.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        settingBtn.Text = Common.GetText((int)eLanguageType.Chinese_Chat);
        Common.SetStaticLabel(panel, "(Label)autoskill", (int)eLanguageType.Chinese_AutoSkill);
        Common.SetStaticLabel(panel, "(Label)showflyword", (int)eLanguageType.Chinese_ShowFlyWord);
        Common.SetStaticLabel(panel, "(Label)alllowsummon", (int)eLanguageType.Chinese_AllowSummon);
        Common.SetStaticLabel(panel, "(Label)autocontinue", (int)eLanguageType.Chinese_Continue);
        Common.SetStaticLabel(panel, "(Label)autosell", (int)eLanguageType.Chinese_AutoSell);
        Common.SetStaticLabel(panel, "(Label)autosplit", (int)eLanguageType.Chinese_AutoSplit);

        Common.SetStaticLabel(panel, "(Label)cdktip", (int)eLanguageType.Chinese_CDKTip);

        lab_normal.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel0);
        lab_green.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel1);
        lab_blue.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel2);
        lab_purple.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel3);
        lab_gold.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel4);
        lab_darkgold.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel5);
        lab_red.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel6);
        lab_fruit.Text = Common.GetText((int)eLanguageType.Chinese_ItemLevel7);

        btn_exchange.Text = Common.GetText((int)eLanguageType.Chinese_Exchange);
    }

    /// <summary>
    /// Both language clicks go to ChangeLanguage, which ignores a click on the language already in
    /// use.
    /// </summary>
    private void OnChineseClick(CCheckbox checkbox)
    {
        ChangeLanguage(eLanguageType.SimpleChinese);
    }

    private void OnEnglishClick(CCheckbox checkbox)
    {
        ChangeLanguage(eLanguageType.English);
    }

    /// <summary>
    /// These only switch pages; the target page loads its widget values in ChangeToState.
    /// </summary>
    private void OnClickSetting(CButton button)
    {
        ChangeToState(ePauseGameState.BattleSetting);
    }

    private void OnClickCDK(CButton button)
    {
        ChangeToState(ePauseGameState.CDK);
    }

    /// <summary>
    /// Asks for confirmation before switching. On OK it stores the new language, releases the Home
    /// or Battle scene, whichever is current, and sets the game state to Login, so play resumes
    /// from the login screen. On cancel it re-checks the toggle of the language still in use so the
    /// widgets match CGameConfig again; for example, clicking English while in Chinese and
    /// cancelling checks cb_chinese.
    /// </summary>
    private void ChangeLanguage(eLanguageType type)
    {
        if(type == CGameConfig.GetInst().LanguageType)
        {
            return;
        }
        string strTip = Common.GetText((int)eLanguageType.Chinese_ChangeLanguageTip);

        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, strTip, (PopFrameMediator.ClickType clickType) =>
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                //切换语言 重新从指定场景进入登录界面，释放所有缓存
                CGameConfig.GetInst().ChangeLanguage(type);
                if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                {
                    HomeScene.GetInst().Release();
                }
                else if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                {
                    BattleScene.GetInst().Release();
                }
                ClientMain.GetInst().SetGameState(eGameState.Login);
            }
            else
            {
                if (type == eLanguageType.English)
                {
                    cb_chinese.IsChecked = true;
                }
                else if (type == eLanguageType.SimpleChinese)
                {
                    cb_english.IsChecked = true;
                }
            }
        });
    }

    //ON or OFF
    private void OnMusicStateChange(CTabButton tabButton,bool state)
	{
		// Turning music on also calls panel.InitSound when a panel exists; turning it off only
		// updates the manager. The label is refreshed in both cases.
		if(true == state)
		{
            CMusicManager.GetInst().SetMusicState(true);
            if (null != panel)
            {
                panel.InitSound();
            }
		}
		else
		{
            CMusicManager.GetInst().SetMusicState(false);
		}
        SetMusiclabel(state);
	}
	/// <summary>
	/// Same pattern as the music toggle, applied to the sound state.
	/// </summary>
	private void OnSoundStateChange(CTabButton tabButton,bool state)
	{
		if(true == state)
		{
            CMusicManager.GetInst().SetSoundState(true);
            if (null != panel)
            {
                panel.InitSound();
            }
		}
		else
		{
            CMusicManager.GetInst().SetSoundState(false);
		}
        SetSoundlabel(state);
	}

    //退出
    private void OnExitClick(CButton button)
	{
        // Closing first also unpauses a battle. From a battle it releases BattleScene and calls
        // CLoadingManager.JumpTo to go Home, entering the home scene in the callback; when
        // CurrChallengeID is 5001 it asks for confirmation first, and on cancel the battle
        // continues with the panel already closed. From Home it releases HomeScene and returns to
        // Login. In any other state only the close happens.
        Close();
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            if (AvatarDataManager.GetInst().CurrChallengeID == 5001)
            {
                string tips = Common.GetText((int)eLanguageType.Chinese_Tip34);
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, tips, (PopFrameMediator.ClickType clickType) =>
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        BattleScene.GetInst().Release();
                        CLoadingManager.GetInst().JumpTo(eGameState.Battle, eGameState.Home, () =>
                        {
                            CHomeLoading.GetInst().EnterScene((uint)StageMediator.eHomeSceneType.Home, true);
                        }, true, "0");
                    }
                });
            }
            else
            {
                BattleScene.GetInst().Release();
                CLoadingManager.GetInst().JumpTo(eGameState.Battle, eGameState.Home, () =>
                {
                    CHomeLoading.GetInst().EnterScene((uint)StageMediator.eHomeSceneType.Home, true);
                }, true, "0");
            }
        }
        else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
        {
            HomeScene.GetInst().Release();
            ClientMain.GetInst().SetGameState(eGameState.Login);
        }
	}

    /// <summary>
    /// The full-screen click closes the panel only from the main page; on the sub-pages it is
    /// ignored and the back button leads out. In battle it resumes avatar movement and the scene
    /// before closing.
    /// </summary>
    private void OnCloseClick(CButton button)
    {
        if (m_state == ePauseGameState.Main)
        {
            if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
            {
                SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
                BattleScene.GetInst().Pause(false);
            }
            
            Close();
        }
    }

    /// <summary>
    /// Stores the choice as 1 or 0 in ForverData, and in battle also switches the avatar AI at once
    /// so it applies without leaving the fight.
    /// </summary>
    private void OnAutoStateChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            AvatarDataManager.GetInst().ForverData.AutoSkill = 1;
        }
        else
        {
            AvatarDataManager.GetInst().ForverData.AutoSkill = 0;
        }

        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().ChangeAI(state);
        }
    }

    private void OnShowFlyWordChange(CCheckbox checkbox, bool state)
    {
        CGameConfig.GetInst().ShowFlyWord = state;
    }

    private void OnForbidSummon(CCheckbox checkbox, bool state)
    {
        CGameConfig.GetInst().ForbidSummon = state;
    }

    /// <summary>
    /// The notice uses text Chinese_Tip29 with a single OK button and no callback; outside battle a
    /// click shows nothing.
    /// </summary>
    private void OnClickForbid(CCheckbox checkbox)
    {
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText((int)eLanguageType.Chinese_Tip29), null);
        }
    }

    /// <summary>
    /// Code 1 is written by the auto-sell toggle and 2 by the auto-split toggle, as ChangeToState
    /// reads them back. Only a change to checked writes; unchecking leaves AutoSell as it was.
    /// </summary>
    private void OnAutoSellChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            CGameConfig.GetInst().AutoSell = 1;
        }
    }

    private void OnAutoSplitChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            CGameConfig.GetInst().AutoSell = 2;
        }
    }

    private void OnFailContinueChange(CCheckbox checkbox, bool state)
    {
        CGameConfig.GetInst().FailContinue = state;
    }

    /// <summary>
    /// Sets or clears one bit of AutoSellQuality. Example: starting from 5 (normal and blue),
    /// unchecking blue (4) gives 5 &amp; ~4 = 1, then checking purple (8) gives 1 | 8 = 9. Setting
    /// a bit already set or clearing one already clear leaves the value unchanged.
    /// </summary>
    private void OnQualityStateChange(CCheckbox checkbox, bool state)
    {
        int val = MyConvert_Convert.ToInt32(checkbox.Index);

        int autoSellQuality = CGameConfig.GetInst().AutoSellQuality;

        if (state)
        {
            autoSellQuality = autoSellQuality | val;
        }
        else
        {
            autoSellQuality = autoSellQuality & ~val;
        }

        CGameConfig.GetInst().AutoSellQuality = autoSellQuality;
    }

    /// <summary>
    /// Back returns to the main page from either sub-page; on the main page it does nothing, and
    /// ChangeToState hides the button there.
    /// </summary>
    private void OnClickBack(CButton button)
    {
        switch (m_state)
        {
            case ePauseGameState.BattleSetting:
            case ePauseGameState.CDK:
                ChangeToState(ePauseGameState.Main);
                break;
        }
    }

    /// <summary>
    /// Redeems a code in order: reject empty text, find the gift whose Content equals the text,
    /// reject a gift whose key is already in ForverData.GiftList, then record the key, show the
    /// success tip, clear the input and grant the rewards. Each failure shows its own tip and
    /// returns before anything changes.
    /// </summary>
    private void OnClickExchange(CButton button)
    {
        //检查CDK
        if (string.IsNullOrEmpty(input_cdk.Text))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText((int)eLanguageType.Chinese_Tip55), Color.white);
            return ;
        }

        GiftContent content = null;
        Dictionary<int, GiftContent> giftDict = HolderManager.m_GiftHolder.GetDict();
        // Linear scan over the gift table; the first match wins, so if two gifts share the same
        // Content only the one enumerated first can be redeemed.
        foreach (var v in giftDict)
        {
            if (v.Value.Content.Equals(input_cdk.Text))
            {
                content = v.Value;
                break;
            }
        }

        if(content == null)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText((int)eLanguageType.Chinese_Tip57), Color.white);
            return;
        }

        //检查列表中是否已存在
        List<int> giftList = AvatarDataManager.GetInst().ForverData.GiftList;

        // A gift key can be redeemed only once per player data, because AddGift stores the key
        // before any reward is granted.
        if (giftList.Contains(content.Key))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText((int)eLanguageType.Chinese_Tip56), Color.white);
            return;
        }

        AvatarDataManager.GetInst().ForverData.AddGift(content.Key, true);

        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText((int)eLanguageType.Chinese_Tip58), Color.green);
        input_cdk.Text = string.Empty;

        //给奖励
        for (int i = 0; i < content.ItemList.Count; ++i)
        {
            // Each ItemList entry is read as [itemID, count]; entries with fewer than two values
            // are skipped, and IDs matching none of the branches below grant nothing.
            if(content.ItemList[i].list.Count < 2)
            {
                continue;
            }
            int itemID = content.ItemList[i].list[0];
            int itemCount = content.ItemList[i].list[1];

            // Gold, diamonds and player experience go straight to AvatarDataManager and show no
            // award popup.
            if (itemID == (int)AddItemType.ADD_ITEM_GOLD)
            {
                ItemData gold = new ItemData();
                gold.ItemID = itemID;
                gold.Num = itemCount;
                AvatarDataManager.GetInst().AddGold(itemCount, true);
            }
            else if (itemID == (int)AddItemType.ADD_ITEM_DIAMOND)
            {
                ItemData stone = new ItemData();
                stone.ItemID = itemID;
                stone.Num = itemCount;
                AvatarDataManager.GetInst().AddDiamond(itemCount, true);
            }
            //角色经验
            else if (itemID == (int)AddItemType.ADD_ITEM_PLAYEREXP)
            {
                ItemData exp = new ItemData();
                exp.ItemID = itemID;
                exp.Num = itemCount;
                AvatarDataManager.GetInst().AddExp(itemCount, true);
            }
            //装备
            else if (itemID / 10000000 == (int)COMPONT_CHAR.EQUIP)
            {
                // Items are classed by itemID / 10000000; any ID from 30000000 to 39999999, for
                // example, gives 3, which is compared with the COMPONT_CHAR values. For equipment
                // the entry's second value goes to CreateEquip cast to byte, so values above 255
                // wrap, along with the player's level; one piece is created, shown with its
                // quality and added to the inventory.
                ItemData equipData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)itemCount, itemID, AvatarDataManager.GetInst().MyAvatarData.Level, false);
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(equipData.ItemID, equipData.Quality, 1);
                SingletonObject<ItemManager>.GetInst().AddEquip(equipData);
            }
            //物品
            else if (itemID / 10000000 == (int)COMPONT_CHAR.PROPS)
            {
                ItemData itemData = new ItemData();
                itemData.ItemID = itemID;
                itemData.Num = itemCount;
                // Props are shown with quality 0 and the full count, then added by ID and count.
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, 0, itemCount);
                SingletonObject<ItemManager>.GetInst().AddItem(itemID, itemCount);
            }
        }
    }

    /// <summary>
    /// Opens the panel and, in the open callback, shows the exit button only when bShowExit is
    /// true.
    /// </summary>
    public void Open(bool bShowExit)
    {
        Open((() =>
        {
            if (bShowExit)
            {
                existBtn.SetActive(true);
            }
            else
            {
                existBtn.SetActive(false);
            }
        }));
    }


    /// <summary>
    /// When in Battle it pauses avatar movement and the battle scene, which Close later resumes;
    /// the page is then always reset to the main page.
    /// </summary>
    protected override void UpdatePanel()
	{        
        base.UpdatePanel();
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
            BattleScene.GetInst().Pause(true);
        }

        //进游戏固定为游戏主界面
        ChangeToState(ePauseGameState.Main);
	}

    /// <summary>
    /// Sets m_state, shows that page's root and refreshes its widgets from stored settings, so they
    /// reflect saved values rather than earlier clicks.
    /// </summary>
    private void ChangeToState(ePauseGameState state)
    {
        m_state = state;

        switch (m_state)
        {
            case ePauseGameState.Main:
                {
                    m_gameSettingObj.SetActive(true);
                    m_battleSettingObj.SetActive(false);
                    m_cdkObj.SetActive(false);

                    backBtn.SetActive(false);

                    // Toggle values come from CMusicManager and the labels follow them.
                    musicBtn.ToggleValue = CMusicManager.GetInst().GetMusicState();
                    soundBtn.ToggleValue = CMusicManager.GetInst().GetSoundState();

                    SetMusiclabel(musicBtn.ToggleValue);
                    SetSoundlabel(soundBtn.ToggleValue);

                    // 退出按钮
                    if (null != existBtn)
                    {
                        // The exit button reads as a return to the city in battle and a return to
                        // login at Home; in other states its text is left unchanged.
                        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                        {
                            existBtn.Text = Common.GetText((int)eLanguageType.Chinese_ChangeToCity);
                        }
                        else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                        {
                            existBtn.Text = Common.GetText((int)eLanguageType.Chinese_BackToLogin);
                        }
                    }

                    // The gift code button is shown in Battle and Home and hidden in any other
                    // state.
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        btn_cdk.SetActive(true);

                    }
                    else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        btn_cdk.SetActive(true);
                    }
                    else
                    {
                        btn_cdk.SetActive(false);
                    }

                    //语言选择
                    if (CGameConfig.GetInst().LanguageType == eLanguageType.SimpleChinese)
                    {
                        // Only the toggle of the current language is checked; any language other
                        // than SimpleChinese checks English.
                        cb_chinese.IsChecked = true;
                    }
                    else
                    {
                        cb_english.IsChecked = true;
                    }
                    break;
                }
            case ePauseGameState.BattleSetting:
                {
                    m_gameSettingObj.SetActive(false);
                    m_battleSettingObj.SetActive(true);
                    m_cdkObj.SetActive(false);

                    backBtn.SetActive(true);

                    checkBox_autoSkill.IsChecked = AvatarDataManager.GetInst().ForverData.AutoSkill == 1;
                    checkBox_showFlyword.IsChecked = CGameConfig.GetInst().ShowFlyWord;
                    checkBox_forbidSummon.IsChecked = CGameConfig.GetInst().ForbidSummon;
                    checkbox_failContinue.IsChecked = CGameConfig.GetInst().FailContinue;
                    // The auto-split toggle is shown only when OpenManager reports the equipment
                    // split feature open; its checked state below is set either way.
                    if (OpenManager.GetInst().IsOpen((int)OpenType.eOT_Equip_Split))
                    {
                        checkbox_autoSplit.SetActive(true);
                    }
                    else
                    {
                        checkbox_autoSplit.SetActive(false);
                    }
                    // AutoSell 1 checks auto sell, 2 checks auto split, and any other value
                    // unchecks both.
                    byte autoSell = CGameConfig.GetInst().AutoSell;
                    if (autoSell == 1)
                    {
                        checkBox_autoSell.IsChecked = true;
                    }
                    else if (autoSell == 2)
                    {
                        checkbox_autoSplit.IsChecked = true;
                    }
                    else
                    {
                        checkBox_autoSell.IsChecked = false;
                        checkbox_autoSplit.IsChecked = false;
                    }

                    // Each quality toggle is checked when its bit is set; for example, 9 checks
                    // normal (1) and purple (8) and leaves the rest unchecked.
                    int autoSellQuality = CGameConfig.GetInst().AutoSellQuality;
                    cb_normal.IsChecked = ((autoSellQuality & 1) == 1);
                    cb_green.IsChecked = ((autoSellQuality & 2) == 2);
                    cb_blue.IsChecked = ((autoSellQuality & 4) == 4);
                    cb_purple.IsChecked = ((autoSellQuality & 8) == 8);
                    cb_gold.IsChecked = ((autoSellQuality & 16) == 16);
                    cb_drakgold.IsChecked = ((autoSellQuality & 32) == 32);
                    cb_red.IsChecked = ((autoSellQuality & 64) == 64);
                    cb_fruit.IsChecked = ((autoSellQuality & 128) == 128);
                    break;
                }
            case ePauseGameState.CDK:
                {
                    m_gameSettingObj.SetActive(false);
                    m_battleSettingObj.SetActive(false);
                    m_cdkObj.SetActive(true);

                    backBtn.SetActive(true);

                    // The code input is cleared each time this page is entered.
                    input_cdk.Text = string.Empty;
                    break;
                }
        }
    }

    /// <summary>
    /// Closes through the base mediator and, in battle, resumes avatar movement and the battle
    /// scene, matching the pause in UpdatePanel.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
            BattleScene.GetInst().Pause(false);
        }
    }

    /// <summary>
    /// The label text is the localized music word followed directly by the on or off word, with no
    /// separator.
    /// </summary>
    private void SetMusiclabel(bool bOn)
    {
        if (bOn)
        {
            musicLabel.Text = Common.GetText((int)eLanguageType.Chinese_Music) + Common.GetText((int)eLanguageType.Chinese_On);
        }
        else
        {
            musicLabel.Text = Common.GetText((int)eLanguageType.Chinese_Music) + Common.GetText((int)eLanguageType.Chinese_Off);
        }
    }

    /// <summary>
    /// Same composition for the sound label.
    /// </summary>
    private void SetSoundlabel(bool bOn)
    {
        if(bOn)
        {
            soundLabel.Text = Common.GetText((int)eLanguageType.Chinese_Sound) + Common.GetText((int)eLanguageType.Chinese_On);
        }
        else
        {
            soundLabel.Text = Common.GetText((int)eLanguageType.Chinese_Sound) + Common.GetText((int)eLanguageType.Chinese_Off);
        }
    }
}
