/*
 * Runs the victory panel. When shown, it plays a delayed win effect and applies the battle outcome
 * by battle type: challenge progress, tower floor and attempts, difficulty, missions and
 * achievements. It then grants the first awards and slides the panel in. InitItem credits every
 * reward into m_itemList but builds only as many cards as fit the screen. After the spread tween,
 * OnPositionFinsih re-enables scrolling, and each scroll move runs ItemOnCenter through
 * SettleScrollView to recycle and restyle the cards. Retry and next reload a battle or, when tower
 * attempts are gone, offer attempts bought with diamonds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BattleResultWinMediator : BaseMediator
{
    /// <summary>
    /// Countdown length handed to m_continueTimer for the auto-retry after protect wins; Update
    /// shows the remaining whole value on the retry button.
    /// </summary>
    private const int CONTINUE_TIME = 30;

    /// <summary>
    /// Pooled card components, never more than the screen-based limit from InitItem; ItemOnCenter
    /// re-sorts them by x and rebinds them to other entries of m_itemList as they scroll off.
    /// </summary>
    private List<BattleResultComponent> mBattleResultComponent = new List<BattleResultComponent>();

    private GameObject m_winObj;
    private GameObject m_moveObj;
    private CLabel lab_tips;
    private CButton btn_exit;
    private CButton btn_refight;
    private CButton btn_next;

    private uint particleID;
    private CUIEffectLoading effectLoad;

    /// <summary>
    /// Every reward credited by InitItem, in grant order; a card's x position is turned into an
    /// index into this list.
    /// </summary>
    private List<ItemData> m_itemList = new List<ItemData>();

    private CDynamicComponent victoryitemgrid;
    private SettleScrollView mSettleScrollView;
    private UICenterOnChild mCenterScrollView;
    private UIPanel mVictoryUiPanel;
    private UITweenControl<TweenPosition> positionChildPanel;
    private UITweenControl<TweenScale> scaleChildPanel;

    private Transform tf;
    /// <summary>
    /// Scratch values for ItemOnCenter's per-card pass: mMove is a card's distance from the view
    /// center in card widths, and lastTf and currentTf are the previous and current distances in
    /// pixels.
    /// </summary>
    private float mMove;
    private float lastTf = float.MaxValue;
    private float currentTf;
    /// <summary>
    /// Set in OnPositionFinsih; only its x is used, added to a card's x before dividing by the 175
    /// card width to get an index into m_itemList.
    /// </summary>
    private Vector3 offsetInde;

    /// <summary>
    /// Started only for protect wins when the config allows continuing; Update polls it every
    /// frame.
    /// </summary>
    private Timer m_continueTimer;   

	public BattleResultWinMediator()
		: base("panel_ui_battleresult_win", new string[] { "component_battleresultitem" })
    {
        m_continueTimer = new Timer();
    }

    /// <summary>
    /// Looks up the panel parts once. The scroll view and center-on-child components are added when
    /// the prefab lacks them, so later code uses them without null checks. The scroll callback
    /// hooks ItemOnCenter into every drag and spring step.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        m_winObj = panel.ElementObj.transform.Find("win/victory").gameObject;
        m_moveObj = panel.ElementObj.transform.Find("win").gameObject;

        lab_tips = panel.GetElementBase("(Label)tips", true) as CLabel;
        btn_exit = panel.GetElementBase("(Button)exit", true) as CButton;
        btn_exit.SetClickDelegate(OnClickExit);

        btn_refight = panel.GetElementBase("(Button)again", true) as CButton;
        btn_refight.SetClickDelegate(OnClickRefight);

        btn_next = panel.GetElementBase("(Button)next", true) as CButton;
        btn_next.SetClickDelegate(OnClickNext);

        victoryitemgrid = panel.GetElementBase("(DynamicComponent)victoryitemgrid", true) as CDynamicComponent;

        positionChildPanel = new UITweenControl<TweenPosition>();
        scaleChildPanel = new UITweenControl<TweenScale>();

        GameObject sv = panel.FindChild("win/gridparent/itemgrid");
        mSettleScrollView = sv.GetComponent<SettleScrollView>();
        if (null == mSettleScrollView)
        {
            mSettleScrollView = sv.AddComponent<SettleScrollView>();
        }

        mCenterScrollView = victoryitemgrid.ElementObj.GetComponent<UICenterOnChild>();
        if (mCenterScrollView == null)
        {
            mCenterScrollView = victoryitemgrid.ElementObj.AddComponent<UICenterOnChild>();
        }

        // Clip panel of the scroll view; InitItem resets its clip before the cards spread out.
        mVictoryUiPanel = sv.GetComponent<UIPanel>();

        mSettleScrollView.mMovePanelCallBack = ItemOnCenter;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (btn_exit != null)
        {
            btn_exit.Text = Common.GetText(2000036);
        }
        if (btn_next != null)
        {
            btn_next.Text = Common.GetText(2600013);
        }
    }

    /// <summary>
    /// Runs when the panel is shown. The battle type decides which progress is written, which
    /// buttons show and whether rewards are granted. The mission update before the branches and the
    /// achievement update after them apply to every type.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        if (btn_refight != null)
        {
            btn_refight.Text = Common.GetText(2600006);
        }

        // Cards are cleared on every show; InitItem clears them again only for types that grant
        // rewards, so other types show an empty carousel.
        victoryitemgrid.ClearItem();

        // 创建特效需要延时
        UnityCallBackManager.GetInst().AddCallBack(0.2f, delegate(object[] args)
        {
            CreateParticle(10001501u, m_winObj);
        }, null);

	    eBattleType BattleType = BattleScene.GetInst().BattleType;
        int id = AvatarDataManager.GetInst().CurrChallengeID;
        MissionManager.GetInst().UpdateMission(eMissionType.ClearMode, id);
        if (BattleType == eBattleType.Protect)
        {
            ChallengeContent data = HolderManager.m_ChallengeHolder.GetStaticInfo(id);
            if (data != null)
            {
                string s = string.Empty;
                // Mode picks the text shown in brackets after the challenge name; any other mode
                // leaves the brackets empty.
                if (data.Mode == 1)
			    {
				    s = Common.GetText(1800002);
			    }
                else if (data.Mode == 2)
			    {
				    s = Common.GetText(1800003);
			    }
                else if (data.Mode == 3)
			    {
				    s = Common.GetText(1800004);
                }
                lab_tips.Text = Common.GetTextS(2600007, "[22ff22] " + Common.GetText(data.Name) + " [-](" + s + ")");
	        }

            // Rewards are granted only when the stored battle data exists and its First flag is 1;
            // the flag is read here, before SetChallengeSuccess records this win.
            BattleData battleData = AvatarDataManager.GetInst().ForverData.GetBattleData(id);
            if (null != battleData && battleData.First == 1)
            {
                InitItem();
            }
	        // Protect wins offer retry but not next.
	        btn_refight.SetActive(true);
	        btn_next.SetActive(false);
            AvatarDataManager.GetInst().ForverData.SetChallengeSuccess(id);
	        // The auto-retry countdown starts only here, so only protect wins retry by themselves.
	        if(CGameConfig.GetInst().FailContinue)
			{
				m_continueTimer.SetTimer(CONTINUE_TIME);
			}
        }
        else if (BattleType == eBattleType.Tower)
        {
            ChallengeContent data = HolderManager.m_ChallengeHolder.GetStaticInfo(id);
            if (data != null)
            {
                // The floor number shown is the id's offset from 2001 plus one, e.g. id 2005 shows
                // 5.
                lab_tips.Text = Common.GetTextS(2600011, Common.GetText(data.Name), id - 2001 + 1);
            }
            int floorcount = AvatarDataManager.GetInst().ForverData.TowerFloor;
            // TowerFloor advances by one only when this win is at or past the current top floor
            // and the floor after the new one exists. E.g. TowerFloor 3 and id 2004 sets it to 4
            // if id 2005 is defined; replaying a lower floor leaves it unchanged.
            if ((id >= (2001 + floorcount)) && (HolderManager.m_ChallengeHolder.GetStaticInfo(2001 + floorcount + 1) != null))
            {
                AvatarDataManager.GetInst().ForverData.TowerFloor = floorcount + 1;
            }

            btn_refight.SetActive(true);
            btn_next.SetActive(true);

            // Tower rewards are granted on every win, with no First check as in protect.
            InitItem();
			// 推塔减次数
            AvatarDataManager.GetInst().ForverData.TowerNum--;
            AvatarDataManager.GetInst().ForverData.SetChallengeSuccess(id);
        }
	    else if (BattleType == eBattleType.Forver)
	    {
	        // This branch and the next hide both retry and next.
	        lab_tips.Text = string.Empty;
            btn_next.SetActive(false);
            btn_refight.SetActive(false);
            InitItem();
            // A Forver win resets ForverFloor to 0 and reports 1000 to its achievement.
            AvatarDataManager.GetInst().ForverData.ForverFloor = 0;
            AchieveManager.GetInst().UpdateAchieve(eAchieveType.Forver,1000);
	    }
        else if (BattleType == eBattleType.Challenge || BattleType == eBattleType.Destiny || BattleType == eBattleType.PhypleMap)
        {
            lab_tips.Text = string.Empty;
            btn_next.SetActive(false);
            btn_refight.SetActive(false);
            InitItem();
            // The current TanxianData entry is removed from the avatar data once this battle is
            // won.
            TanxianData data = TanxianManager.GetInst().m_currTanxianData;
            AvatarDataManager.GetInst().MyAvatarData.RemoveTanxianItem(data);
            if (BattleType == eBattleType.Destiny)
            {
                AvatarDataManager.GetInst().ForverData.ForverDifficulty++;
                lab_tips.Text = Common.GetText(2600017);
            }
            WeaponManager.GetInst().CheckChallengeSuccess(id);
        }

        AchieveManager.GetInst().UpdateAchieve(eAchieveType.ClearMode, id);

        // Slides the whole win group from 1050 units above down to its resting place over half a
        // second.
        positionChildPanel.Begin(m_moveObj, new Vector3(0f, 1050f, 0f), new Vector3(0f, 0f, 0f), 0.5f,
            0f, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.EaseInOut);
    }

    // 自动继续刷
    public override void Update()
    {
        base.Update();
        // While the countdown runs, the retry label is rebuilt each frame with the remaining time
        // truncated to a whole number. On expiry it acts as a retry click, passing null because
        // OnClickRefight ignores its button argument.
        if(m_continueTimer != null && m_continueTimer.IsStart())
        {
            if(btn_refight != null)
            {
                btn_refight.Text = Common.GetText(2600006) + "[ffaa00]" + (int)(m_continueTimer.GetLeftTime()) + "[-]";
            }
            if(m_continueTimer.IsExpired())
            {
                OnClickRefight(null);
            }
        }
    }

    protected override void Release()
    {
        base.Release();
        m_continueTimer.Release();
    }

    /// <summary>
    /// Stores the effect id and loads it under parent. The first call creates the loader; later
    /// calls reload only when the loader is neither invalid nor finished, so a completed effect is
    /// not loaded twice. An id of 0 loads nothing.
    /// </summary>
    private void CreateParticle(uint id, GameObject parent)
    {
        particleID = id;
        if (particleID == 0)
        {
            return;
        }
        if (this.effectLoad == null)
        {
            effectLoad = new CUIEffectLoading(particleID, parent, SetParticleRenderQueue);
            effectLoad.LoadUIEffect();
        }
        else
        {
            if (effectLoad.EffectStage == CUIEffectLoading.EffectType.Invalid || effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadComplete)
            {
                return;
            }
            else
            {
                effectLoad.LoadUIEffect();
            }
        }
    }

    /// <summary>
    /// Load callback: adds 10000 to each effect renderer's queue so the particles render after
    /// materials with lower queues.
    /// </summary>
    private void SetParticleRenderQueue(params object[] args)
    {
        if (null != effectLoad.EffectObj)
        {
            UIEffectRendererQueueManage[] queueControls = effectLoad.EffectObj.GetComponentsInChildren<UIEffectRendererQueueManage>();
            for (int i = 0, iMax = queueControls.Length; i < iMax; i++)
            {
                queueControls[i].RendererQueue = 10000 + queueControls[i].RendererQueue;
            }
        }
    }

    /// <summary>
    /// Releases the battle scene before the state jump, then enters the home scene from the loader
    /// callback.
    /// </summary>
    private void OnClickExit(CButton button)
    {
        BattleScene.GetInst().Release();

        CLoadingManager.GetInst().JumpTo(eGameState.Battle, eGameState.Home, delegate()
        {
            CHomeLoading.GetInst().EnterScene(1000u, true);
        }, true, "0");
		
    }

    private void OnClickRefight(CButton button)
    {
        // 如果推塔次数为0，直接跳购买钻石购买次数UI
        eBattleType BattleType = BattleScene.GetInst().BattleType;
        // With no tower attempts left, retry becomes a purchase offer. The price rises by 20 for
        // each attempt already bought, e.g. 2 bought gives 20 * 3 = 60. Buying only adds an
        // attempt, so the player must press retry again to fight.
        if (BattleType == eBattleType.Tower && AvatarDataManager.GetInst().ForverData.TowerNum <= 0)
        {
            int alreadybuynum = AvatarDataManager.GetInst().ForverData.TowerBuyNum;
            int price = 20 * (alreadybuynum + 1);
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810008, price), new ButtonClickCallBack(delegate(PopFrameMediator.ClickType mClickType)
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk)
                {
                    // CheckDiamond gets the negative price and gates the purchase. Only when it
                    // passes do the attempt and buy counters change and AddDiamond deducts the
                    // price.
                    if(AvatarDataManager.GetInst().CheckDiamond(-price, this))
                    {
                        AvatarDataManager.GetInst().ForverData.TowerNum++;
                        AvatarDataManager.GetInst().ForverData.TowerBuyNum++;
                        AvatarDataManager.GetInst().AddDiamond(-price);
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810010), Color.green);
                    }
                }
            }), true);
        }
        else
        {
            // Otherwise reloads the battle just fought, reading its id from the current scene
            // content inside the loader callback.
            CLoadingManager.GetInst().JumpTo(eGameState.Battle, eGameState.Battle, delegate()
            {
                int BattleID = BattleScene.GetInst().SceneContent.Key;
                CBattleSceneLoading.GetInst().EnterScene((uint)BattleID, true);
            }, true, "0");
        }
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    private void OnClickNext(CButton button)
    {
        // Moves to challenge id + 1. Missing content for it shows a tip and stops. With no
        // attempts left, it opens the same purchase offer as retry, priced 20 times (bought + 1),
        // and also stops.
        int id = AvatarDataManager.GetInst().CurrChallengeID;
        ChallengeContent data = HolderManager.m_ChallengeHolder.GetStaticInfo(id + 1);
        if (null == data)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600014), Color.red);
            return;
        }
        if (AvatarDataManager.GetInst().ForverData.TowerNum <= 0)
        {
            int alreadybuynum = AvatarDataManager.GetInst().ForverData.TowerBuyNum;
            int price = 20 * (alreadybuynum + 1);
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810008, price), new ButtonClickCallBack(delegate(PopFrameMediator.ClickType mClickType)
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk)
                {
                    if (AvatarDataManager.GetInst().CheckDiamond(-price, this))
                    {
                        AvatarDataManager.GetInst().ForverData.TowerNum++;
                        AvatarDataManager.GetInst().ForverData.TowerBuyNum++;
                        AvatarDataManager.GetInst().AddDiamond(-price);
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810010), Color.green);
                    }
                }
            }), true);
            return;
        }
        else
        {
            // The callback captures data, so the map it enters doesn't depend on CurrChallengeID,
            // which is advanced right after JumpTo is called.
            CLoadingManager.GetInst().JumpTo(eGameState.ChooseRole, eGameState.Battle, delegate()
            {
                CBattleSceneLoading.GetInst().EnterScene((uint)data.MapID, true);
            }, true, "0");
        }
        // Reached only from the else branch, since both other paths return.
        AvatarDataManager.GetInst().CurrChallengeID = id + 1;
    }

    /// <summary>
    /// Grants and shows the first awards of the current challenge. Rewards are credited while
    /// m_itemList is built, so each call grants them again. Only the first count items get cards;
    /// the rest are reached by recycling in ItemOnCenter.
    /// </summary>
    private void InitItem()
    {
        mBattleResultComponent.Clear();
        victoryitemgrid.ClearItem();
        // 这里的+2是当前可见列数的扩充
        int maxCount = Screen.width / 175 + 2;
        int CID = AvatarDataManager.GetInst().CurrChallengeID;
        ChallengeContent contentData = HolderManager.m_ChallengeHolder.GetStaticInfo(CID);
        if (contentData != null)
        {
            m_itemList.Clear();
            int extraItem = 0;
            // Only battle type 2 reads the FuwenManager bonus. It is in ten-thousandths and scales
            // every award count in the loop below.
            if (contentData.BattleType == 2)
            {
                extraItem = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.TowerItemNum);
            }
            // Type 5 grants one randomly chosen award entry as equipment. list[0] is the equip id,
            // list[1] goes to CreateEquip's first argument, and the Fuwen effect adds copies, e.g.
            // effect 2 creates 3.
            if (contentData.BattleType == 5)
            {
                int res = UnityEngine.Random.Range(0, contentData.FirstAward.Count);
                int id = contentData.FirstAward[res].list[0];
                int quality = contentData.FirstAward[res].list[1];
                int effect = FuwenManager.GetInst().CheckFuwenEffect(eFuwenType.ExtraDenstyEquip);
                for (int i = 0; i < 1 + effect; i++)
                {
                    ItemData equip = ItemManager.GetInst().CreateEquip((byte)quality, id, 1000);
                    m_itemList.Add(equip);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(id, equip.Quality);
                    ItemManager.GetInst().AddEquip(equip);
                }
            }
            else
            {
                for (int i = 0, awardCount = contentData.FirstAward.Count; i < awardCount; ++i)
                {
                    var list = contentData.FirstAward[i].list;
                    // Entries lacking both an id and a count are skipped.
                    if (list.Count < 2)
                    {
                        continue;
                    }
                    int id = list[0];
                    int num = list[1];
                    // Rounds up after scaling: 10 with a bonus of 1500 gives 10 * 1.15 = 11.5, so
                    // 12.
                    num = Mathf.CeilToInt(num * (1f + (extraItem/10000f)));
                    // These three ids are matched before the range tests below. They get plain
                    // item entries and are credited through AddGold, AddDiamond and AddExp rather
                    // than the inventory.
                    if (id == 41900101)
                    {
                        ItemData itemdata = new ItemData(string.Empty);
                        itemdata.ItemID = id;
                        itemdata.Num = num;
                        m_itemList.Add(itemdata);
                        AvatarDataManager.GetInst().AddGold(num);
                    }
                    else if (id == 41900102)
                    {
                        ItemData itemdata = new ItemData(string.Empty);
                        itemdata.ItemID = id;
                        itemdata.Num = num;
                        m_itemList.Add(itemdata);
                        AvatarDataManager.GetInst().AddDiamond(num);
                    }
                    else if (id == 41900104)
                    {
                        ItemData itemdata = new ItemData(string.Empty);
                        itemdata.ItemID = id;
                        itemdata.Num = num;
                        m_itemList.Add(itemdata);
                        AvatarDataManager.GetInst().AddExp(num);
                    }
                    else if (id / 10000000 == (int)eGoodsType.Equip)
                    {
                        ItemData equip = ItemManager.GetInst().CreateEquip((byte)num, id, AvatarDataManager.GetInst().MyAvatarData.Level);
                        m_itemList.Add(equip);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(equip.ItemID, equip.Quality);
                        ItemManager.GetInst().AddEquip(equip);
                    }
                    else if (id / 10000000 == (int)eGoodsType.Item)
                    {
                        ItemData packitem = new ItemData(string.Empty);
                        packitem.ItemID = id;
                        packitem.Num = num;
                        m_itemList.Add(packitem);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(id, 0, num);
                        ItemManager.GetInst().AddItem(id, num);
                    }
                }
            }
            // Cards are capped at maxCount; with fewer rewards each reward gets one card.
            int count = m_itemList.Count > maxCount ? maxCount : m_itemList.Count;

            // Scrolling and centering stay off while the cards spread out, so ItemOnCenter doesn't
            // run on half-placed cards; OnPositionFinsih turns them back on.
            mSettleScrollView.DisableSpring();
            mSettleScrollView.enabled = false;
            mCenterScrollView.enabled = false;
            Common.SetPanelClip(mVictoryUiPanel, new Vector3(0f, 0f, 0f));

            // Base depth for SpreadOut, one above the panel for each card.
            int startdepth = panel.Depth + count;
            for (int i = 0, iMax = count; i < iMax; i++)
            {
                BattleResultComponent BattleResultItem = new BattleResultComponent(victoryitemgrid);
                BattleResultItem.InitBattleResult(m_itemList[i], OnItemfloorClick);
                mBattleResultComponent.Add(BattleResultItem);
            }

            BattleResultComponent.SpreadOut(mBattleResultComponent, positionChildPanel, OnPositionFinsih, startdepth);
        }
    }

    /// <summary>
    /// Clicking a card centers the scroll view on that card's panel object; a null source is
    /// ignored.
    /// </summary>
    private void OnItemfloorClick(CButton source)
    {
        if (null != source)
        {
            mCenterScrollView.CenterOn(source.ParentPanel.ElementObj.transform);
        }
    }

    /// <summary>
    /// Called on every scroll move and spring step. It sorts the cards left to right and moves at
    /// most one card that left the screen to the opposite end, with the matching reward bound to
    /// it. It then sets each card's z, tilt and depth from its distance to the view center.
    /// </summary>
    private void ItemOnCenter()
    {
        if (null == mBattleResultComponent || mBattleResultComponent.Count == 0)
        {
            MyLog.LogError("Error : the mBattleResultComponent is null");
            return;
        }

        mBattleResultComponent.Sort(delegate(BattleResultComponent a, BattleResultComponent b)
        {
            return a.LocalPosition.x.CompareTo(b.LocalPosition.x);
        });

        // A card counts as off screen once its center is half a screen plus half a card from the
        // center; on a 1280-pixel screen that is 640 + 87.5 = 727.5.
        float halfOffset = Screen.width * 0.5f + 175f * 0.5f;

        Vector3 v;
        BattleResultComponent exchangeComponent = null;
        // If the leftmost card is gone, it moves one card width past the rightmost and takes the
        // item that slot maps to, but only while that index is inside m_itemList; otherwise it
        // stays put.
        if (Mathf.Abs(mBattleResultComponent[0].LocalPosition.x + mSettleScrollView.transform.localPosition.x) > halfOffset)
        {
            tf = mBattleResultComponent[0].GetTransform();
            if (null == tf)
            {
                return;
            }
            v = mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition;
            // The index is (x + offsetInde.x) / 175 rounded, so adjacent slots map to adjacent
            // entries.
            int index = Mathf.RoundToInt((v.x + 175f + offsetInde.x) / 175f);
            if (index < m_itemList.Count)
            {
                tf.localPosition = new Vector3(v.x + 175f, v.y, v.z + 200f);
                mBattleResultComponent[0].InitBattleResult(m_itemList[index], OnItemfloorClick);
                exchangeComponent = mBattleResultComponent[0];
            }
        }
        else if (Mathf.Abs(mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition.x
            + mSettleScrollView.transform.localPosition.x) > halfOffset)
        {
            // Mirror case: the rightmost card moves one width before the leftmost when that slot's
            // index is 0 or more.
            tf = mBattleResultComponent[mBattleResultComponent.Count - 1].GetTransform();
            v = mBattleResultComponent[0].LocalPosition;
            int index = Mathf.RoundToInt((v.x - 175f + offsetInde.x) / 175f);
            if (index >= 0)
            {
                tf.localPosition = new Vector3(v.x - 175f, v.y, v.z + 200f);
                mBattleResultComponent[mBattleResultComponent.Count - 1].InitBattleResult(m_itemList[index], OnItemfloorClick);
                exchangeComponent = mBattleResultComponent[mBattleResultComponent.Count - 1];
            }
        }
        // Reset so the first card in the loop always counts as nearer than the previous one.
        lastTf = float.MaxValue;
        currentTf = 0f;
        for (int i = 0, iMax = mBattleResultComponent.Count, currentDepth = panel.Depth + 1 + iMax; i < iMax; i++)
        {
            tf = mBattleResultComponent[i].GetTransform();
            // The distance from the view center in card widths drives both depth into the screen
            // (200 per width) and tilt, which reaches 45 degrees at one width and stays there.
            mMove = Mathf.Abs(mSettleScrollView.transform.localPosition.x + tf.localPosition.x) / 175f;
            tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y, mMove * 200f);
            if (mSettleScrollView.transform.localPosition.x + tf.localPosition.x < 0.0f)
            {
                tf.localRotation = Quaternion.Euler(new Vector3(0f, -45f * Mathf.Clamp(mMove, 0f, 1f), 0f));
            }
            else
            {
                tf.localRotation = Quaternion.Euler(new Vector3(0f, 45f * Mathf.Clamp(mMove, 0f, 1f), 0f));
            }
            currentTf = Mathf.Abs(mSettleScrollView.transform.localPosition.x + tf.localPosition.x);
            // Walking left to right, depth rises while cards get nearer the center and falls once
            // they move away, so the centered card ends highest. E.g. distances 350, 175, 0, 175
            // from a start d give d+1, d+2, d+3, d+2.
            if (lastTf > currentTf)
            {
                mBattleResultComponent[i].Depth = ++currentDepth;
                lastTf = currentTf;
            }
            else
            {
                mBattleResultComponent[i].Depth = --currentDepth;
                lastTf = currentTf;
            }
        }
    }

    /// <summary>
    /// Runs when SpreadOut's tween ends. It sorts the cards by x and sets offsetInde from the
    /// rightmost card, e.g. 5 cards with the rightmost at x 350 give 700 - 350 = 350. It then turns
    /// scrolling and centering back on.
    /// </summary>
    private void OnPositionFinsih()
    {
        if (null != mBattleResultComponent && mBattleResultComponent.Count > 0)
        {
            mBattleResultComponent.Sort(delegate(BattleResultComponent a, BattleResultComponent b)
            {
                Vector3 v = a.LocalPosition;
                return a.LocalPosition.x.CompareTo(b.LocalPosition.x);
            });
            offsetInde = new Vector3(175f, 0f, 0f) * (mBattleResultComponent.Count - 1) - mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition;
            mSettleScrollView.enabled = true;
            mCenterScrollView.enabled = true;
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (null != mSettleScrollView)
        {
			// Clears leftover drag momentum so none carries over after the panel closes.
			mSettleScrollView.currentMomentum = Vector3.zero;
        }
    }
}
