/*
 * Drives the defeat panel. It binds its widgets once; on each show it slides the panel in, plays a
 * delayed fail effect, and sets the tip text and which of the refight and relive buttons appear
 * according to the current battle type. Protect and "Forver" battles may also start a countdown,
 * shown on the refight button by Update, whose expiry triggers the same refight as the button.
 * Relive spends diamonds or shows a video ad depending on which child CheckReliveState left
 * active, exit returns to the home scene, and refight reloads the current battle scene.
 */
using UnityEngine;

public class BattleResultLoseMediator : BaseMediator
{
    /// <summary>
    /// Length of the auto-refight countdown passed to Timer.SetTimer; its remaining time, truncated
    /// to an int, is appended to the refight label.
    /// </summary>
    private const int CONTINUE_TIME = 30;

    private GameObject m_failObj;
    private GameObject m_moveObj;
    private CLabel lab_tips = null;
    private CButton btn_exit = null;
    private CButton btn_relive = null;
    private CButton btn_refight = null;
    private CLabel lab_relive = null;

    private uint particleID;
    private CUIEffectLoading effectLoad;

    private Timer m_continueTimer = null;

    private GameObject obj_diamondRelive;
    private GameObject obj_adRelive;

    public BattleResultLoseMediator()
        : base("panel_ui_battleresult_lose", null)
    {
        m_continueTimer = new Timer();
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // The effect parent and the sliding container are both found by path under the panel root.
        m_failObj = panel.ElementObj.transform.Find(@"fail/victory").gameObject;
        m_moveObj = panel.ElementObj.transform.Find(@"fail").gameObject;
        lab_tips = panel.GetElementBase("(Label)tips", true) as CLabel;
        btn_exit = panel.GetElementBase("(Button)exit", true) as CButton;
        btn_exit.SetClickDelegate(OnClickExit, 0u, false, true);
        btn_relive = panel.GetElementBase("(Button)relive", true) as CButton;
        btn_relive.SetClickDelegate(OnClickRelive, 0u, false, true);
        lab_relive = panel.GetElementBase("(Label)reliveprice", true) as CLabel;
        btn_refight = panel.GetElementBase("(Button)again", true) as CButton;
        btn_refight.SetClickDelegate(OnClickRefight, 0u, false, true);

        // These two children of the relive button select the relive method, and OnClickRelive
        // checks which one is active.
        obj_diamondRelive = panel.FindChild("fail/(Button)relive/diamondrelive");
        obj_adRelive = panel.FindChild("fail/(Button)relive/adrelive");
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        if (btn_exit != null)
        {
            btn_exit.Text = Common.GetText(2000036);
        }
        if (btn_relive != null)
        {
            btn_relive.Text = Common.GetText(2600004);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if (m_moveObj != null)
        {
            // Slides the fail container from y 1050 down to the origin over 0.5 seconds each time
            // the panel is shown.
            TweenPosition tween = TweenPosition.Begin(m_moveObj, 0.5f, Vector3.zero);
            tween.from = new Vector3(0, 1050, 0);
            tween.method = UITweener.Method.EaseInOut;
            tween.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
        }

        if (btn_refight != null)
        {
            btn_refight.Text = Common.GetText(2600005);
        }

        // The fail effect is created 0.2 seconds later through the callback manager rather than
        // immediately.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.2f, delegate(object[] args)
        {
            CreateParticle(10001502u, m_failObj);
        }, null);

        eBattleType battleType = SingletonObject<BattleScene>.GetInst().BattleType;
        if (battleType == eBattleType.Protect)
        {
            int challengeId = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
            ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeId);
            if (challengeContent != null)
            {
                string style = string.Empty;
                // Modes other than 1, 2 and 3 leave the text in the parentheses empty.
                if (challengeContent.Mode == 1)
                {
                    style = Common.GetText(1800002);
                }
                else if (challengeContent.Mode == 2)
                {
                    style = Common.GetText(1800003);
                }
                else if (challengeContent.Mode == 3)
                {
                    style = Common.GetText(1800004);
                }
                lab_tips.Text = Common.GetTextS(2600003u, new object[] { "[22ff22] " + Common.GetText(challengeContent.Name) + " [-](" + style + ")" });
            }

            btn_refight.SetActive(true);

            //判断是否复活 守护者是否还活着
            if (SingletonObject<Avatar>.GetInst().IsDead() && !SingletonObject<BattleScene>.GetInst().ProtectNpc.IsDead())
            {
                btn_relive.SetActive(true);
                CheckReliveState();
            }
            else
            {
                btn_relive.SetActive(false);
            }

            // The countdown starts only when the game config enables FailContinue; otherwise the
            // player has to choose.
            if (SingletonObject<CGameConfig>.GetInst().FailContinue)
            {
                m_continueTimer.SetTimer(CONTINUE_TIME);
            }
        }
        else if (battleType == eBattleType.Tower)
        {
            int challengeId = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
            ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeId);
            if (challengeContent != null)
            {
                // The floor shown is the offset from challenge 2001, so challenge 2005 is shown as
                // floor 5.
                lab_tips.Text = Common.GetTextS(2600012u, new object[] { Common.GetText(challengeContent.Name), (challengeId - 2001 + 1) });
            }
            btn_refight.SetActive(true);
            btn_relive.SetActive(false);
        }
        else if (battleType == eBattleType.Forver)
        {
            // Endless battles always read challenge 3001 for the name and show the stored floor
            // plus one.
            ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(3001);
            if (challengeContent != null)
            {
                lab_tips.Text = Common.GetTextS(2600012u, new object[] { Common.GetText(challengeContent.Name), (SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor + 1) });
            }

            btn_refight.SetActive(true);
            btn_relive.SetActive(true);
            CheckReliveState();

            if (SingletonObject<CGameConfig>.GetInst().FailContinue)
            {
                m_continueTimer.SetTimer(CONTINUE_TIME);
            }
        }
        else if (battleType == eBattleType.Challenge ||
            battleType == eBattleType.Destiny ||
            battleType == eBattleType.PhypleMap)
        {
            // These battle types cannot be refought from here, so only relive and exit remain; any
            // other battle type leaves the buttons as they were.
            lab_tips.Text = string.Empty;
            btn_refight.SetActive(false);
            btn_relive.SetActive(true);
            CheckReliveState();
        }

        // The diamond price label is filled for every battle type, even when the relive button is
        // hidden.
        lab_relive.Text = Avatar.ReliveNeedDiamond.ToString();
    }

    /// <summary>
    /// Shows exactly one of the two relive children and prefers the ad when the SDK reports one can
    /// play. OnClickRelive reads this choice back through activeSelf, so this must run before
    /// relive can be clicked.
    /// </summary>
    void CheckReliveState()
    {
        if (SingletonObject<SDKManager>.GetInst().IsCanPlayAd())
        {
            obj_adRelive.SetActive(true);
            obj_diamondRelive.SetActive(false);
        }
        else
        {
            obj_adRelive.SetActive(false);
            obj_diamondRelive.SetActive(true);
        }
    }

    public override void Update()
    {
        base.Update();

        // Update runs every frame, so while the timer is started the label is rewritten
        // continuously, for example ending in "[ffaa00]12[-]" with 12 left, using NGUI colour
        // markup.
        if (m_continueTimer != null && m_continueTimer.IsStart())
        {
            if (btn_refight != null)
            {
                btn_refight.Text = Common.GetText(2600005) + "[ffaa00]" + (int)m_continueTimer.GetLeftTime() + "[-]";
            }

            if (m_continueTimer.IsExpired(false))
            {
                // Expiry performs the refight with a null button, which OnClickRefight does not
                // use.
                OnClickRefight(null);
            }
        }
    }

    protected override void Release()
    {
        base.Release();

        // Releases the countdown along with the panel.
        m_continueTimer.Release();
    }

    /// <summary>
    /// An id of 0 means no effect. The first call creates a loader bound to the given parent and
    /// starts it. Later calls reuse that loader and its original parent, and restart it only when
    /// it is neither loading nor loaded.
    /// </summary>
    private void CreateParticle(uint id, GameObject parent)
    {
        particleID = id;
        if (this.particleID == 0u)
        {
            return;
        }
        if (this.effectLoad == null)
        {
            this.effectLoad = new CUIEffectLoading(this.particleID, parent, new CUIEffectLoading.EffectLoadCompleteDelegate(this.SetParticleRenderQueue), null);
            this.effectLoad.LoadUIEffect(null);
            return;
        }
        if (this.effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadRunning || this.effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadComplete)
        {
            return;
        }
        this.effectLoad.LoadUIEffect(null);
    }

    /// <summary>
    /// Runs when the effect finishes loading and raises every child renderer queue by 10000, so
    /// 3000 becomes 13000 and the effect sorts after ordinary queues.
    /// </summary>
    private void SetParticleRenderQueue(params object[] args)
    {
        if (null != this.effectLoad.EffectObj)
        {
            UIEffectRendererQueueManage[] componentsInChildren = this.effectLoad.EffectObj.GetComponentsInChildren<UIEffectRendererQueueManage>();
            int i = 0;
            int num = componentsInChildren.Length;
            while (i < num)
            {
                componentsInChildren[i].RendererQueue = 10000 + componentsInChildren[i].RendererQueue;
                i++;
            }
        }
    }

    void OnClickExit(CButton button)
    {
        // Challenge 5001 asks for confirmation first. Only OK leaves, and cancelling keeps this
        // panel open.
        if (SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID == 5001)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000034),
                delegate(PopFrameMediator.ClickType clickType)
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        SingletonObject<BattleScene>.GetInst().Release();
                        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Home, delegate
                        {
                            SingletonObject<CHomeLoading>.GetInst().EnterScene(1000u, true);
                        }, true, "0");
                    }
                }, true);
        }
        else
        {
            // The battle scene is released before the jump, and the home loading enters scene 1000
            // once the jump runs its callback.
            SingletonObject<BattleScene>.GetInst().Release();
            SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Home, delegate
            {
                SingletonObject<CHomeLoading>.GetInst().EnterScene(1000u, true);
            }, true, "0");
        }
    }

    /// <summary>
    /// 点击购买复活
    /// </summary>
    void OnClickRelive(CButton button)
    {
        //判断是否广告版本
        if (obj_diamondRelive.activeSelf)
        {
            // The price is passed as a negative amount, and a failed check returns without
            // spending. After a successful deduction the panel closes, the battle HUD is reopened
            // if needed and the avatar resurrects. The mercenary is summoned if absent, or
            // resurrected if dead.
            if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-Avatar.ReliveNeedDiamond, this, true))
            {
                return;
            }
            if (SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-Avatar.ReliveNeedDiamond, true))
            {
                Close(null);

                if (!SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
                {
                    SingletonObject<BattleInfoMediator>.GetInst().Open(null);
                }

                SingletonObject<Avatar>.GetInst().Resurrect(false);

                Mercenary merc = SingletonObject<BattleScene>.GetInst().GetMercenary();
                if (merc == null)
                {
                    SingletonObject<Avatar>.GetInst().SummonMercenary();
                }
                else if (merc.IsDead())
                {
                    merc.Resurrect(false);
                }
            }
        }
        else if (obj_adRelive.activeSelf)
        {
            // The ad path only shows the video; no resurrection happens in this method.
            SingletonObject<SDKManager>.GetInst().ShowVideoAd();
        }
    }

    void OnClickRefight(CButton button)
    {
        // Jumps from the battle state back into itself. The scene key is read inside the callback,
        // when the loading manager runs it, and is used to enter the same battle scene again.
        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Battle,
            delegate
            {
                int key = SingletonObject<BattleScene>.GetInst().SceneContent.Key;
                SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)key, true);
            }, true, "0");
    }
}
