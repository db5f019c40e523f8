/*
 * Shows a gift pack whose contents are laid out as a scrolling row of BattleResultComponent cards.
 * InitData picks gift ID 4001 or 4003 from the avatar's BuyGift state, fills the title labels with
 * the price for the current language, turns the shop entry's items into m_itemList, and creates as
 * many cards as the screen width allows. It then spreads them out with scrolling off. When the
 * spread ends, OnPositionFinsih records an index offset and turns scrolling on. From then on,
 * ItemOnCenter, called by SettleScrollView as it moves, recycles edge cards and sets each card's
 * depth, tilt and z.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class GiftMediator : BaseGiftMediator
{
    private CDynamicComponent victoryitemgrid;

    private UnityEngine.Transform tf;

    private float mMove;

    private float currentTf;
    private List<BattleResultComponent> mBattleResultComponent = new List<BattleResultComponent>();

    private SettleScrollView mSettleScrollView;

    private UICenterOnChild mCenterScrollView;

    /// <summary>
    /// Difference, in x, between where the last card should sit at 175 per index and where it
    /// actually sits. It is set in OnPositionFinsih and used by ItemOnCenter to turn a card's x
    /// into an item index.
    /// </summary>
    private UnityEngine.Vector3 offsetInde;

    private UIPanel mVictoryUiPanel;

    /// <summary>
    /// Reset to MaxValue before each depth pass, so the first card always counts as nearer than the
    /// previous one.
    /// </summary>
    private float lastTf = float.MaxValue; 

    private UITweenControl<TweenPosition> positionChildPanel;

	private List<ItemData> m_itemList = new List<ItemData>();

    /// <summary>
    /// Stays 0 when BuyGift matches neither handled state. In that case the shop lookup at the
    /// items step is made with ID 0.
    /// </summary>
    private int m_nGiftID;

    /// <summary>
    /// Invoked with the gift ID after SDKManager calls back from Pay, after the close or rebuild.
    /// </summary>
    public Action<int> BuyGiftCallback;

    public GiftMediator()
        : base("panel_ui_gift", new string[] { "component_battleresultitem" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

		victoryitemgrid = (this.panel.GetElementBase("(DynamicComponent)victoryitemgrid", true) as CDynamicComponent);
        this.positionChildPanel = new UITweenControl<TweenPosition>();
        // The settle scroll view is added if it is missing, and so is the centring component, so
        // later code can use both without null checks.
        UnityEngine.GameObject tpgameobj = this.panel.FindChild("center/gridparent/itemgrid");

        this.mSettleScrollView = tpgameobj.GetComponent<SettleScrollView>();

        if (null == this.mSettleScrollView)
        {
            this.mSettleScrollView = tpgameobj.AddComponent<SettleScrollView>();
        }
        this.mCenterScrollView = this.victoryitemgrid.ElementObj.GetComponent<UICenterOnChild>();
        if (this.mCenterScrollView == null)
        {
            this.mCenterScrollView = this.victoryitemgrid.ElementObj.AddComponent<UICenterOnChild>();
        }

        this.mVictoryUiPanel = tpgameobj.GetComponent<UIPanel>();
        // Hooks ItemOnCenter to the scroll view, so card recycling and depth sorting follow the
        // scroll movement.
        this.mSettleScrollView.mMovePanelCallBack = ItemOnCenter;
	}

    protected override void OnClickBack(CButton button)
    {
        base.OnClickBack(button);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    protected override void OnClickPay(CButton button)
    {
        // In the pay callback, gift 4001 closes the panel and 4003 rebuilds it through InitData.
        // Either way, BuyGiftCallback then gets the ID.
        SingletonObject<SDKManager>.GetInst().Pay(m_nGiftID, () =>
        {
            //关闭界面
            if (m_nGiftID == 4001)
            {
                Close();
            }
            else if (m_nGiftID == 4003)
            {
                InitData();
            }
            if (BuyGiftCallback != null)
            {
                BuyGiftCallback(m_nGiftID);
            }
           
        });
    }


    /// <summary>
    /// Grants m_itemList. Zero counts are skipped and diamonds are added directly. Other IDs are
    /// sorted by their leading part (ID divided by 10000000; for example, 12345678 gives 1). Those
    /// equal to the material type are shown on the HUD and added to ItemManager, and all other IDs
    /// are ignored.
    /// </summary>
    void GetAward()
    {
        for (int i = 0, length = m_itemList.Count; i < length; ++i)
        {
            int itemId = m_itemList[i].ItemID;
            int itemNum = m_itemList[i].Num;
            if (itemNum == 0)
            {
                continue;
            }
            if (itemId == (long)ENUM_ITEM.DIAMOND)
            {
                SingletonObject<AvatarDataManager>.GetInst().AddDiamond(itemNum);
            }
            else if (itemId / 10000000 == (int)ENUM_ITEM_TYPE.MATERIAL)
            {
                //屏幕显示获得
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemId, 0, itemNum);
                //加入到System
                SingletonObject<ItemManager>.GetInst().AddItem(itemId, itemNum);
            }
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        InitData();
    }

    void InitData()
    {
        victoryitemgrid.ClearItem();
        mBattleResultComponent.Clear();
        m_nGiftID = 0;

        // The stored byte is compared with two BuyGiftType values, and each one picks a fixed gift
        // ID.
        byte state = SingletonObject<AvatarDataManager>.GetInst().ForverData.BuyGift;
        if (state ==(int)BuyGiftType.FirstGiftTimeOver)
        {
            m_nGiftID = 4001;
            ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_nGiftID);
            if (content != null)
            {
                lab_title1.Text = Common.GetText(4900016);
                lab_title2.Text = Common.GetText(4900017);
                // Price needs at least two entries: index 0 is used for simplified Chinese and
                // index 1 for every other language.
                if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
                {
                    lab_title3.Text = Common.GetTextS(4900018, content.Price[0]);
                }
                else
                {
                    lab_title3.Text =Common.GetTextS(4900018, content.Price[1]);
                }
            }
        }
        else if(state == (int)BuyGiftType.NotBuyFirstGift)
        {
            m_nGiftID = 4003;
            ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_nGiftID);
            if (content != null)
            {
                lab_title1.Text = Common.GetText(4900023);
                lab_title2.Text = Common.GetText(4900024);
                if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
                {
                    lab_title3.Text =Common.GetTextS(4900025, content.Price[0]);
                }
                else
                {
                    lab_title3.Text = Common.GetTextS(4900025,content.Price[1]);
                }
            }
        }
        ShopContent parameter = HolderManager.m_ShopHolder.GetStaticInfo(m_nGiftID);
        if (parameter != null)
        {
            // Caps the number of cards by screen width at 175 per card plus two. For example, 1280
            // / 175 = 7 by integer division, so 9 cards.
            int maxShowCount = UnityEngine.Screen.width / 175 + 2;
            m_itemList.Clear();
            for (int i = 0, length = parameter.GetItem.Count; i < length; ++i)
            {
                // Each entry needs two numbers, item ID then count. Shorter entries are dropped
                // and do not take an index in m_itemList.
                if (parameter.GetItem[i].list.Count < 2)
                {
                    continue;
                }
                int itemId = parameter.GetItem[i].list[0];
                int itemNum = parameter.GetItem[i].list[1];

                ItemData itemData = new ItemData(string.Empty);
                itemData.ItemID = itemId;
                itemData.Num = itemNum;
                m_itemList.Add(itemData);
            }
            //显示数量按屏幕宽度限制
            int showCount = m_itemList.Count > maxShowCount ? maxShowCount : m_itemList.Count;

            //无滚动模式的设置
            this.mSettleScrollView.DisableSpring();
            this.mSettleScrollView.enabled = false;
            this.mCenterScrollView.enabled = false;
            //调整UIPanel的Clip，使item可显示
            Common.SetPanelClip(mVictoryUiPanel, new UnityEngine.Vector3(0, 0, 0));
            // tempDepth is passed to SpreadOut as the base depth for the new cards.
            int tempDepth = this.panel.Depth + showCount;
            for (int i = 0, length = showCount; i < length; i++)
            {
                //创建item
                BattleResultComponent component = new BattleResultComponent(victoryitemgrid);
                component.InitBattleResult(m_itemList[i], OnItemfloorClick);
                this.mBattleResultComponent.Add(component);
            }
            BattleResultComponent.SpreadOut(this.mBattleResultComponent, this.positionChildPanel, OnPositionFinsih, tempDepth);
        }
    }

   

    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (null != this.mSettleScrollView)
        {
            // Zeroing the momentum at close stops the scroll view from carrying leftover motion.
            this.mSettleScrollView.currentMomentum = UnityEngine.Vector3.zero;
        }
    }

    void OnItemfloorClick(CButton source)
    {
        if (source != null)
        {
            // Clicking a card centres the scroll view on that card's panel.
            this.mCenterScrollView.CenterOn(source.ParentPanel.ElementObj.transform);
        }
    }

    private void ItemOnCenter()
    {
        if (this.mBattleResultComponent == null || this.mBattleResultComponent.Count == 0)
        {
            MyLog.LogError("Error : the mBattleResultComponent is null");
            return;
        }
        // Sorting by x makes index 0 the leftmost card and the last index the rightmost one, which
        // both branches below rely on.
        this.mBattleResultComponent.Sort(delegate(BattleResultComponent a, BattleResultComponent b)
        {
            return a.LocalPosition.x.CompareTo(b.LocalPosition.x);
        });

        // A card counts as off screen past half the screen width plus 87.5. For example, on a 1280
        // wide screen this is 640 + 87.5 = 727.5.
        float screenHalfWidth = Screen.width / 2f + 2.5f * 35f;
        // A card's on-screen x is its local x plus the scroll view's offset. When the leftmost
        // card passes the limit, it moves one step right of the rightmost card and shows the item
        // for that slot.
        if (UnityEngine.Mathf.Abs(this.mBattleResultComponent[0].LocalPosition.x + this.mSettleScrollView.transform.localPosition.x) >
            screenHalfWidth)
        {
            this.tf = this.mBattleResultComponent[0].GetTransform();
            if (null == this.tf)
            {
                return;
            }
            UnityEngine.Vector3 maxOffsetInface = this.mBattleResultComponent[this.mBattleResultComponent.Count - 1].LocalPosition;
            // For example, with the rightmost card at 1050 and offsetInde.x at 0, (1050 + 175) /
            // 175 = 7, so item 7 is shown if the list has one. Otherwise the card is left where it
            // is.
            int index = UnityEngine.Mathf.RoundToInt((maxOffsetInface.x + 175.0f + this.offsetInde.x) / 175.0f);
            if (index < this.m_itemList.Count)
            {
                this.tf.localPosition = new UnityEngine.Vector3(maxOffsetInface.x + 175.0f, maxOffsetInface.y, maxOffsetInface.z + 200.0f);
                this.mBattleResultComponent[0].InitBattleResult(this.m_itemList[index], OnItemfloorClick);
            }
        }
        else if (UnityEngine.Mathf.Abs(this.mBattleResultComponent[this.mBattleResultComponent.Count - 1].LocalPosition.x +
            this.mSettleScrollView.transform.localPosition.x) > screenHalfWidth)
        {
            this.tf = this.mBattleResultComponent[this.mBattleResultComponent.Count - 1].GetTransform();
            UnityEngine.Vector3 minOffsetInface = this.mBattleResultComponent[0].LocalPosition;
            int index = UnityEngine.Mathf.RoundToInt((minOffsetInface.x - 175.0f + this.offsetInde.x) / 175.0f);
            if (index >= 0)
            {
                this.tf.localPosition = new UnityEngine.Vector3(minOffsetInface.x - 175.0f, minOffsetInface.y, minOffsetInface.z + 200.0f);
                this.mBattleResultComponent[this.mBattleResultComponent.Count - 1].InitBattleResult(this.m_itemList[index], OnItemfloorClick);
            }
        }
        // The recycling is done, and the pass below sets z, tilt and depth for every card from its
        // distance to the centre.
        this.lastTf = float.MaxValue;
        this.currentTf = 0.0f;

        int depth = this.panel.Depth + 1 + this.mBattleResultComponent.Count;
        for (int i = 0, length = this.mBattleResultComponent.Count; i < length; i++)
        {
            this.tf = this.mBattleResultComponent[i].GetTransform();
            // mMove is the distance from centre in card widths. z grows by 200 per width, and the
            // tilt reaches 45 degrees at one width. For example, at 87.5 away, mMove is 0.5, so z
            // is 100 and the tilt is 22.5 degrees, negative on the left side.
            this.mMove = UnityEngine.Mathf.Abs(this.mSettleScrollView.transform.localPosition.x + this.tf.localPosition.x) / 175.0f;
            this.tf.localPosition = new UnityEngine.Vector3(this.tf.localPosition.x, this.tf.localPosition.y, this.mMove * 200);
            if (this.mSettleScrollView.transform.localPosition.x + this.tf.localPosition.x < 0.0f)
            {
                this.tf.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, -45.0f * UnityEngine.Mathf.Clamp(this.mMove, 0.0f, 1.0f), 0));
            }
            else
            {
                this.tf.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 45.0f * UnityEngine.Mathf.Clamp(this.mMove, 0.0f, 1.0f), 0));
            }
            this.currentTf = UnityEngine.Mathf.Abs(this.mSettleScrollView.transform.localPosition.x + this.tf.localPosition.x);
            // Depth rises while cards get nearer the centre and falls after it, so the centre card
            // ends highest. For example, with distances 175, 0 and 175 from base D, the depths are
            // D+1, D+2 and D+1.
            if (this.lastTf > this.currentTf)
            {
                this.mBattleResultComponent[i].Depth = ++depth;
            }
            else
            {
                this.mBattleResultComponent[i].Depth = --depth;
            }
            this.lastTf = this.currentTf;
        }
    }

    private void OnPositionFinsih()
    {
        if (this.mBattleResultComponent == null || this.mBattleResultComponent.Count <= 0)
        {
            return;
        }
        this.mBattleResultComponent.Sort(delegate(BattleResultComponent a, BattleResultComponent b)
        {
            return a.LocalPosition.x.CompareTo(b.LocalPosition.x);
        });
        // For example, with five cards and the last at x 500, the offset is 175 * 4 - 500 = 200.
        // That 200 is added to x before dividing by 175 in ItemOnCenter.
        this.offsetInde = new UnityEngine.Vector3(175.0f, 0.0f, 0.0f) * (this.mBattleResultComponent.Count - 1) - this.mBattleResultComponent[this.mBattleResultComponent.Count-1].LocalPosition;

        // Scrolling is only turned on once the cards have finished spreading and the offset is
        // known.
        this.mSettleScrollView.enabled = true;
        this.mCenterScrollView.enabled = true;
    }
}
