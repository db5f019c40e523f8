/*
 * Shows a reward panel in one of three modes (eRechargeType InitPay, TotalPay, FateFruit), which
 * Open(type) stores before calling Open. UpdatePanel branches on that mode and on the claim state
 * in AvatarDataManager.ForverData to set the pay button, the labels and the sponsor button. It
 * then calls InitData, which builds cards from the mode's FirstRechargeHolder entry. Dragging
 * stays disabled until OnPositionFinsih records the layout offset. After that, SettleScrollView
 * calls ItemOnCenter as it moves, to recycle cards at the edges and restack them. OnClickPay
 * either opens RechargeMediator or grants m_itemList through GetAward and advances the stored
 * state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 首次充值mediator
/// </summary>
public class FirstRechargeMediator : BaseMediator
{
    #region component object
    /// <summary>
    /// 返回按钮
    /// </summary>
    private CButton btn_back;

    /// <summary>
    /// Loaded with the "floor_firstgift" texture in UpdatePanel and released under the same name in
    /// Release.
    /// </summary>
    private CUITexture tex_title;
    /// <summary>
    /// 赞助商按钮
    /// </summary>
    private CButton btn_sponsor;

    /// <summary>
    /// Its text, grayscale and particle follow the mode and claim state, and OnClickPay branches on
    /// the same state.
    /// </summary>
    private CButton btn_pay;
    /// <summary>
    /// Parent of the card elements; cleared in InitData and the host of the UICenterOnChild
    /// component.
    /// </summary>
    private CDynamicComponent victoryitemgrid;

    /// <summary>
    /// Drag component on "center/gridparent/itemgrid"; ItemOnCenter adds its local x to each card's
    /// local x to get the card's offset from the center.
    /// </summary>
    private SettleScrollView mSettleScrollView;
    private UICenterOnChild mCenterScrollView;
    private UIPanel mVictoryUiPanel;
    /// <summary>
    /// Scratch transform reused inside ItemOnCenter; it carries nothing between calls.
    /// </summary>
    private Transform tf;
    /// <summary>
    /// A card's distance from the center measured in 175-unit steps; it drives both the tilt and
    /// the z depth.
    /// </summary>
    private float mMove;
    /// <summary>
    /// Pool of visible cards, never more than one screenful; it is re-sorted by x, so index 0 is
    /// the leftmost card and the last index is the rightmost.
    /// </summary>
    private List<BattleResultComponent> mBattleResultComponent = new List<BattleResultComponent>();

    /// <summary>
    /// Reset on each ItemOnCenter pass; it holds the previous card's distance from the center, so
    /// the depth walk knows whether it is approaching or leaving the center.
    /// </summary>
    private float lastTf = float.MaxValue;
    private float currentTf;
    /// <summary>
    /// Set in OnPositionFinsih so that (x + offsetInde.x) / 175 turns a card x into an index in
    /// m_itemList. Example: three cards with the last at x=100 give offsetInde.x = 350-100 = 250,
    /// so x=275 maps to index 3.
    /// </summary>
    private Vector3 offsetInde;
    /// <summary>
    /// The full reward list for the current mode; GetAward grants every entry, including ones not
    /// currently shown as cards.
    /// </summary>
    private List<ItemData> m_itemList = new List<ItemData>();
    /// <summary>
    /// Tween controller handed to BattleResultComponent.SpreadOut.
    /// </summary>
    private UITweenControl<TweenPosition> positionChildPanel;

    /// <summary>
    /// Written only by Open(eRechargeType); every mode-dependent branch reads it.
    /// </summary>
    private eRechargeType m_rechargeType;
    private CLabel lab_totalPay;
    #endregion

    #region core function
    /// <summary>
    /// 第一次充值mediator构造函数
    /// </summary>
    public FirstRechargeMediator()
        : base("panel_ui_firstrecharge", new string[] { "component_battleresultitem" })
    {
    }
    #endregion

    #region override function
    /// <summary>
    /// 添加事件
    /// </summary>
    protected override void AddEvent()
    {
        // The element lookups below go through panel, so the base setup runs first.
        base.AddEvent();

        btn_back = (CButton)panel.GetElementBase("(Button)back");
        btn_back.SetClickDelegate(OnClickBack);

        tex_title = (CUITexture)panel.GetElementBase("(Texture)gifttitle");

        btn_pay = (CButton)panel.GetElementBase("(Button)pay");
        btn_pay.SetClickDelegate(OnClickPay);

        btn_sponsor = (CButton)panel.GetElementBase("(Button)sponsor");
        btn_sponsor.SetClickDelegate(OnClickSponsor);

        victoryitemgrid = (CDynamicComponent)panel.GetElementBase("(DynamicComponent)victoryitemgrid");
        //创建位置更新组建
        positionChildPanel = new UITweenControl<TweenPosition>();

        // Found by hierarchy path rather than GetElementBase. The get-or-add below keeps repeated
        // calls from stacking duplicate components.
        GameObject goScrollView = this.panel.FindChild("center/gridparent/itemgrid");

        mSettleScrollView = goScrollView.GetComponent<SettleScrollView>();
        if (null == mSettleScrollView)
        {
            mSettleScrollView = goScrollView.AddComponent<SettleScrollView>();
        }

        lab_totalPay = (CLabel)panel.GetElementBase("(Label)totalpay");

        // Same get-or-add pattern on the grid element, so centering works even if the prefab lacks
        // the component.
        mCenterScrollView = victoryitemgrid.ElementObj.GetComponent<UICenterOnChild>();
        if (mCenterScrollView == null)
        {
            mCenterScrollView = victoryitemgrid.ElementObj.AddComponent<UICenterOnChild>();
        }
        mVictoryUiPanel = goScrollView.GetComponent<UIPanel>();

        // Links scroll movement to ItemOnCenter, which performs card recycling and depth ordering.
        mSettleScrollView.mMovePanelCallBack = ItemOnCenter;
    }

    /// <summary>
    /// 重置文字
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // The sponsor text comes from the text table through Common.GetText, like the other
        // labels.
        btn_sponsor.Text = Common.GetText(2000217);
    }

    /// <summary>
    /// 首次充值打开界面函数
    /// </summary>
    public void Open(eRechargeType type)
    {
        // Must be set before Open, so the refresh branches on the requested mode.
        m_rechargeType = type;
        Open();
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    private void OnClickBack(CButton button)
    {
        Close();
        // Back closes this panel and returns to HomeMainMediator.
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
    /// <summary>
    /// 点击购买
    /// </summary>
    /// <param name="button"></param>
    private void OnClickPay(CButton button)
    {
        // InitPay. In state FirstPay the tap opens the recharge panel with this mediator as its
        // origin. In state TakeAward it grants items, marks the state Over, closes and goes home.
        // Any other state does nothing.
        if (m_rechargeType == eRechargeType.InitPay)
        {
            byte buyState = SingletonObject<AvatarDataManager>.GetInst().ForverData.FirstRecharge;
            if (buyState == (int)eFirstReChargeState.FirstPay)
            {
                SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
            }
            else if (buyState == (int)eFirstReChargeState.TakeAward)
            {
                GetAward();
                // Once the state is Over, neither branch matches, so later taps in this mode grant
                // nothing.
                SingletonObject<AvatarDataManager>.GetInst().ForverData.FirstRecharge = (byte)eFirstReChargeState.Over;
                Close();
                SingletonObject<HomeMainMediator>.GetInst().Open();
            }
        }
        else if (m_rechargeType == eRechargeType.TotalPay)
        {
            byte state = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState;
            if (state == (int)eTotalPayGiftState.FirstPay)
            {
                SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
            }
            else if (state == (int)eTotalPayGiftState.TakeAward)
            {
                // TotalPay claims keep the panel open and switch the button straight to the grayed
                // look that UpdatePanel gives the settled state.
                GetAward();
                SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState = (byte)eTotalPayGiftState.Over;
                btn_pay.SetGrayscale(true);
                btn_pay.ReleaceParticle(eObjectDestroyType.Memory);
                btn_pay.Text = Common.GetText(4900012);
            }
        }
        else if (m_rechargeType == eRechargeType.FateFruit)
        {
            // FateFruit allows one claim each time TotalPay reaches (FateFruitNum+1)*5000.
            // Example: num=0 and payNum=12000 gives 12000>=5000, so num becomes 1 and the items
            // are granted. Since 12000>=10000, the button keeps text 4900003. The next tap makes
            // num 2, and 12000<15000 switches it to 4900007.
            int num = SingletonObject<AvatarDataManager>.GetInst().ForverData.FateFruitNum;
            int payNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay;
            int totalAd = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalAdvertisingSponsor;

            if (payNum >= ((num + 1) * 5000))
            {
                num += 1;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.FateFruitNum = num;
                GetAward();
                // Re-checks the threshold with the incremented count, so the button matches what
                // UpdatePanel would now show.
                if (payNum >= ((num + 1) * 5000))
                {
                    btn_pay.Text = Common.GetText(4900003);
                }
                else
                {
                    btn_pay.Text = Common.GetText(4900007);
                }

                // When ads can play, the label shows pay plus advertising sponsor total and the
                // advertising part; otherwise it shows pay alone.
                if (SingletonObject<SDKManager>.GetInst().IsCanPlayAd())
                {
                    lab_totalPay.Text = Common.GetTextS(4900033, (payNum + totalAd).ToString(), totalAd.ToString(), num.ToString());
                }
                else
                {
                    lab_totalPay.Text = Common.GetTextS(4900015, payNum.ToString(), num.ToString());
                }
            }
            else
            {
                // Below the next threshold, the tap opens the recharge panel instead.
                SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
            }
        }
    }
    /// <summary>
    /// 点击赞助商
    /// </summary>
    /// <param name="button"></param>
    private void OnClickSponsor(CButton button)
    {
        Close();
        SingletonObject<SponsorShopMediator>.GetInst().Open();
    }
    /// <summary>
    /// 领取奖励
    /// </summary>
    private void GetAward()
    {
        // Walks the whole list and skips zero counts. ID 41900102 is credited through AddDiamond.
        // Other IDs whose ident / 10000000 equals eGoodsType.Item are shown on the HUD and added
        // to ItemManager. Anything else is ignored.
        for (int i = 0, len = m_itemList.Count; i < len; i++)
        {
            int ident = m_itemList[i].ItemID;
            int num = m_itemList[i].Num;
            if (num == 0)
            {
                continue;
            }
            if (ident == 41900102)
            {
                SingletonObject<AvatarDataManager>.GetInst().AddDiamond(num);
            }
            else if (ident / 10000000 == (int)eGoodsType.Item)
            {
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(ident, 0, num);
                SingletonObject<ItemManager>.GetInst().AddItem(ident, num);
            }
        }
    }
    /// <summary>
    /// 刷新
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_title, "floor_firstgift", eResType.Public);

        // Every refresh reapplies the blur and rebuilds the cards from scratch.
        OpenEffect();
        InitData();

        if (m_rechargeType == eRechargeType.InitPay)
        {
            byte state = SingletonObject<AvatarDataManager>.GetInst().ForverData.FirstRecharge;
            if (state == (int)eFirstReChargeState.FirstPay)
            {
                btn_pay.Text = Common.GetText(4900002);
            }
            else if (state == (int)eFirstReChargeState.TakeAward)
            {
                btn_pay.Text = Common.GetText(4900003);
            }
            // The particle is released before it is created, so repeated refreshes do not stack
            // effects on the button.
            btn_pay.ReleaceParticle(eObjectDestroyType.Memory);
            btn_pay.CreateParticle(10001201, LoadEffectCompleted);

            Common.SetStaticLabel(panel, "(Label)title1", 4900004);
            Common.SetStaticLabel(panel, "(Label)title2", 4900005);
            Common.SetStaticLabel(panel, "(Label)title3", 4900006);

            // InitPay shows no running total and never offers the sponsor button.
            lab_totalPay.Text = string.Empty;
            btn_pay.SetGrayscale(false);
            btn_sponsor.SetActive(false);
        }
        else if (m_rechargeType == eRechargeType.TotalPay)
        {
            // TotalPay releases the particle first and recreates it only for the FirstPay and
            // TakeAward states. Any other state leaves the button gray with no effect.
            btn_pay.ReleaceParticle(eObjectDestroyType.Memory);

            byte state = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState;
            if (state == (int)eTotalPayGiftState.FirstPay)
            {
                btn_pay.Text = Common.GetText(4900007);
                btn_pay.SetGrayscale(false);

                btn_pay.CreateParticle(10001201, LoadEffectCompleted);
            }
            else if (state == (int)eTotalPayGiftState.TakeAward)
            {
                btn_pay.Text = Common.GetText(4900003);
                btn_pay.SetGrayscale(false);

                btn_pay.CreateParticle(10001201, LoadEffectCompleted);
            }
            else
            {
                btn_pay.Text = Common.GetText(4900012);
                btn_pay.SetGrayscale(true);
            }

            Common.SetStaticLabel(panel, "(Label)title1", 4900008);
            Common.SetStaticLabel(panel, "(Label)title2", 4900009);
            Common.SetStaticLabel(panel, "(Label)title3", 4900010);

            //合计付款总数刷新
            int totalPayNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay;
            int totalAd = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalAdvertisingSponsor;
            // Same ad-dependent choice of label format as in OnClickPay.
            if (SingletonObject<SDKManager>.GetInst().IsCanPlayAd())
            {
                lab_totalPay.Text = Common.GetTextS(4900034, (totalPayNum + totalAd).ToString(), totalAd.ToString());
            }
            else
            {
                lab_totalPay.Text = Common.GetTextS(4900011, totalPayNum.ToString());
            }

            btn_sponsor.SetActive(false);
        }
        else if (m_rechargeType == eRechargeType.FateFruit)
        {
            btn_pay.ReleaceParticle(eObjectDestroyType.Memory);
            
            Common.SetStaticLabel(panel, "(Label)title1", 4900013);
            Common.SetStaticLabel(panel, "(Label)title2", 4900014);
            Common.SetStaticLabel(panel, "(Label)title3", 4900010);

            int num = SingletonObject<AvatarDataManager>.GetInst().ForverData.FateFruitNum;
            int payNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay;
            int totalAd = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalAdvertisingSponsor;            

            // Same threshold as OnClickPay, so the button text agrees with what a tap would do.
            if (payNum >= ((num + 1) * 5000))
            {
                btn_pay.Text = Common.GetText(4900003);
            }
            else
            {
                btn_pay.Text = Common.GetText(4900007);
            }

            btn_pay.SetGrayscale(false);
            btn_pay.CreateParticle(10001201, LoadEffectCompleted);
            if (SingletonObject<SDKManager>.GetInst().IsCanPlayAd())
            {
                lab_totalPay.Text = Common.GetTextS(4900033, (payNum + totalAd).ToString(), totalAd.ToString(), num.ToString());
            }
            else
            {
                lab_totalPay.Text = Common.GetTextS(4900015, payNum.ToString(), num.ToString());
            }

            // The sponsor button appears once payNum reaches the first threshold of 5000.
            if (payNum >= 5000)
            {            
                btn_sponsor.SetActive(true);
            }
            else
            {
                btn_sponsor.SetActive(false);
            }
        }      
    }

    /// <summary>
    /// Runs when the button particle finishes loading. It does nothing unless both effect objects
    /// exist, then puts the renderer one depth below the button and rescales the effect.
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
        if (btn_pay != null && btn_pay.EffectObj != null && null != btn_pay.EffectObj.EffectObj)
        {
            UIParticleRenderQuquq initRender = btn_pay.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (initRender == null)
            {
                initRender = btn_pay.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            initRender.Depth = btn_pay.Depth - 1;
            initRender.enabled = true;
            btn_pay.EffectObj.EffectObj.transform.localScale = new Vector3(1.760F, 0.710F, 1F);
        }
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // Both the grid and the pool are emptied before rebuilding, so old cards never mix with
        // the new list.
        victoryitemgrid.ClearItem();
        mBattleResultComponent.Clear();

        // Each mode maps to key 1, 2 or 3 in the holder; any other mode leaves key 0.
        int key = 0;
        if (m_rechargeType == eRechargeType.InitPay)
        {
            key = 1;
        }
        else if (m_rechargeType == eRechargeType.TotalPay)
        {
            key = 2;
        }
        else if (m_rechargeType == eRechargeType.FateFruit)
        {
            key = 3;
        }

        FirstRechargeContent info = HolderManager.m_FirstRechargeHolder.GetStaticInfo(key);
        if (info != null)
        {
            // Example: Screen.width 1280 gives 1280/175 = 7 by integer division, plus 2, so 9
            // cards.
            int screenShowIconNum = Screen.width / 175 + 2;//画面最多显示几个item，在加上左右各多上一个
            m_itemList.Clear();
            for (int i = 0, len = info.ItemList.Count; i < len; i++)
            {
                // Each entry is read as [item ID, count]; entries with fewer than two values are
                // skipped.
                if (info.ItemList[i].list.Count < 2)
                {
                    continue;
                }
                int ident = info.ItemList[i].list[0];
                int num = info.ItemList[i].list[1];
                ItemData item = new ItemData(string.Empty);
                item.ItemID = ident;
                item.Num = num;
                m_itemList.Add(item);
            }

            //原图标数组和item总和计算出能同时显示的最大item数量
            int itemCount = m_itemList.Count > screenShowIconNum ? screenShowIconNum : m_itemList.Count;
            //暂时把弹性和拖拽组件关掉，直到展开动画播放完毕才开始使用
            mSettleScrollView.DisableSpring();
            // Dragging and centering stay off until OnPositionFinsih turns them back on.
            mSettleScrollView.enabled = false;
            mCenterScrollView.enabled = false;
            //使用剪裁，让不显示的item和超出面板范围
            Common.SetPanelClip(mVictoryUiPanel, new Vector3(0, 0, 0));

            // Base depth handed to SpreadOut, set above the panel by the number of cards.
            int curDepth = panel.Depth + itemCount;
            for (int i = 0; i < itemCount; i++)
            {
                // Only itemCount cards are created; the rest of m_itemList appears by ItemOnCenter
                // reassigning cards at the edges.
                BattleResultComponent component = new BattleResultComponent(victoryitemgrid);

                component.InitBattleResult(m_itemList[i], OnItemfloorClick);
                mBattleResultComponent.Add(component);
            }

            // OnPositionFinsih is passed as the completion callback for the spread animation.
            BattleResultComponent.SpreadOut(mBattleResultComponent, positionChildPanel, OnPositionFinsih, curDepth);
        }
    }

    /// <summary>
    /// 打开UI是的特效动画
    /// </summary>
    public override void OpenEffect()
    {
        // The blur is created only when the orthographic UI camera exists, under this mediator's
        // FX GUID; Close closes the FastBlur effect.
        Camera renderCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != renderCamera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(renderCamera, 1, 3f, 0.25f), (int)eFXGUID.FirstRechargeMediator);
        }
    }
    /// <summary>
    /// 关闭UI
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        //强制停止滑动
        if (null != mSettleScrollView)
        {
            // Zeroing the momentum stops the scroll from drifting and firing ItemOnCenter after
            // the panel closes.
            mSettleScrollView.currentMomentum = Vector3.zero;
        }

        //关闭模糊特效
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
    /// <summary>
    /// 释放资源处理
    /// </summary>
    protected override void Release()
    {
        base.Release();
        //释放标题图片资源
        UITool.ReleaseTexture("floor_firstgift", eResType.Public);
    }
    #endregion

    #region function
    /// <summary>
    /// 吧点击的对象放到中间
    /// </summary>
    /// <param name="source"></param>
    private void OnItemfloorClick(CButton source)
    {
        if (source != null)
        {
            // Centers on the card's parent panel transform, not on the button itself.
            mCenterScrollView.CenterOn(source.ParentPanel.ElementObj.transform);
        }
    }

    //需要动态设置层级
    private void ItemOnCenter()
    {
        // An empty pool would make the index-0 and last-index reads below fail, so the method logs
        // and returns.
        if (null == mBattleResultComponent || mBattleResultComponent.Count == 0)
        {
            MyLog.LogError("Error : the mBattleResultComponent is null");
            return;
        }
        // Sorting by x makes index 0 the leftmost card and the last index the rightmost.
        mBattleResultComponent.Sort((BattleResultComponent a, BattleResultComponent b) =>
        {
            Vector3 aTmp = a.LocalPosition;
            return aTmp.x.CompareTo(b.LocalPosition.x);
        });

        // Half the screen plus half of a 175 step. At width 1280 this is 727.5, so a card counts
        // as offscreen once its center lies further than that from the middle.
        float centerOffset = (Screen.width / 2f + 87.5f);

        BattleResultComponent component = null;
        // When the left card is offscreen, it is moved one step past the rightmost card and given
        // that slot's item. If the index runs past the list, it stays where it is.
        if (Mathf.Abs(mBattleResultComponent[0].LocalPosition.x + mSettleScrollView.transform.localPosition.x) > centerOffset)
        {
            tf = mBattleResultComponent[0].GetTransform();
            if (null == tf)
            {
                return;
            }
            Vector3 lastPosition = mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition;
            // Example: with offsetInde.x=250 and the last card at 100, the index is
            // (100+175+250)/175 = 3.
            int index = Mathf.RoundToInt((lastPosition.x + 175 + offsetInde.x) / 175);
            if (index < m_itemList.Count)
            {
                // The z set here is overwritten by the depth loop below.
                tf.localPosition = new Vector3(lastPosition.x + 175, lastPosition.y, lastPosition.z + 200);
                mBattleResultComponent[0].InitBattleResult(m_itemList[index], OnItemfloorClick);
                component = mBattleResultComponent[0];
            }
        }
        else if (Mathf.Abs(mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition.x + mSettleScrollView.transform.localPosition.x) > centerOffset)
        {
            // Mirror case: the rightmost card moves one step before the leftmost, as long as the
            // computed index is not negative.
            tf = mBattleResultComponent[mBattleResultComponent.Count - 1].GetTransform();
            Vector3 firstPosition = mBattleResultComponent[0].LocalPosition;
            int index = Mathf.RoundToInt((firstPosition.x - 175 + offsetInde.x) / 175);
            if (index >= 0)
            {
                tf.localPosition = new Vector3(firstPosition.x - 175, firstPosition.y, firstPosition.z + 200);
                mBattleResultComponent[mBattleResultComponent.Count - 1].InitBattleResult(m_itemList[index], OnItemfloorClick);
                component = mBattleResultComponent[mBattleResultComponent.Count - 1];
            }
        }
        lastTf = float.MaxValue;
        currentTf = 0;
        int i = 0;
        int count = mBattleResultComponent.Count;
        // Starting depth for the walk; it rises toward the center and falls after it.
        int curDepth = panel.Depth + 1 + count;
        for (; i < count; i++)
        {
            tf = mBattleResultComponent[i].GetTransform();

            // Example: a card 350 units from center gives mMove 2, so z = 400 and the tilt is
            // clamped to 45 degrees.
            mMove = Mathf.Abs(mSettleScrollView.transform.localPosition.x + tf.localPosition.x) / 175;
            tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y, mMove * 200);
            // Cards left of center tilt one way and cards right of center tilt the other.
            if (mSettleScrollView.transform.localPosition.x + tf.localPosition.x < 0)
            {
                tf.localRotation = Quaternion.Euler(new Vector3(0, -45 * Mathf.Clamp(mMove, 0, 1), 0));
            }
            else
            {
                tf.localRotation = Quaternion.Euler(new Vector3(0, 45 * Mathf.Clamp(mMove, 0, 1), 0));
            }

            currentTf = Mathf.Abs(mSettleScrollView.transform.localPosition.x + tf.localPosition.x);
            // Depth rises while distances shrink and falls once they grow, so the card nearest the
            // center is drawn on top. Example: distances 350, 175, 0, 175 give base+1, +2, +3, +2.
            if (lastTf > currentTf)
            {
                mBattleResultComponent[i].Depth = ++curDepth;
                lastTf = currentTf;
            }
            else
            {
                mBattleResultComponent[i].Depth = --curDepth;
                lastTf = currentTf;
            }
        }
    }
    /// <summary>
    /// 排序完成回调
    /// </summary>
    private void OnPositionFinsih()
    {
        if (null != mBattleResultComponent && mBattleResultComponent.Count > 0)
        {
            // Sorted so the last entry is the rightmost card, which the offset below needs.
            mBattleResultComponent.Sort((BattleResultComponent a, BattleResultComponent b) =>
            {
                Vector3 aTmp = a.LocalPosition;
                return aTmp.x.CompareTo(b.LocalPosition.x);
            });

            // The offset is the difference between the ideal x of the last slot, 175*(count-1),
            // and its actual x; ItemOnCenter uses it to map positions to list indices.
            offsetInde = (Vector3.right * 175 * (mBattleResultComponent.Count - 1)) - mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition;

            // Dragging and centering resume only now that the offset is known.
            mSettleScrollView.enabled = true;
            mCenterScrollView.enabled = true;
        }
    }
    #endregion
}
