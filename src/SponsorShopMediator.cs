/*
 * Runs a shop panel of three item slots stocked from AvatarDataManager's SponsorShopData and paid
 * for in diamonds. UpdatePanel loads the background, starts a blur and calls InitData, which
 * places each stored entry into the slot matching its item Pos. Update keeps the refresh countdown
 * current, and OnClickRefresh pays 100 diamonds to restock. Each SponsorShopComponent buys its own
 * item, then asks this mediator to recolor every slot's price for the new balance.
 */
using System.Collections.Generic;
using UnityEngine;

public class SponsorShopMediator : ResourceMediator
{
    CLabel lab_time;
    CButton btn_back;
    CUITexture tex_bg;
    CDynamicComponent m_dynamicComponent;
    CButton btn_refresh;

    CLabel lab_tip;

    /// <summary>
    /// AddEvent fills this with exactly three components, and InitData and CheckBloodDiamondEnough
    /// index positions 0 to 2 directly, so both need AddEvent to have run.
    /// </summary>
    private List<SponsorShopComponent> m_shopItemList = new List<SponsorShopComponent>();

    public SponsorShopMediator()
        : base("panel_ui_sponsorshop", false, true, "component_secretshop")
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_time = panel.GetElementBase("(Label)time") as CLabel;

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack, 0, false);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)shop") as CDynamicComponent;
        // Slots are created in order, so list index i receives the entry whose item Pos equals i.
        for (int i = 0; i < 3; i++)
        {
            SponsorShopComponent tmpComponent = new SponsorShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(tmpComponent);
        }

        btn_refresh = panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh, 0, false);

        lab_tip = panel.GetElementBase("(Label)tip") as CLabel;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)choiceequip", 2000217);

        btn_refresh.Text = Common.GetText(2000203);
    }

    /// <summary>
    /// InitData runs every time UpdatePanel does, so reopening the panel reloads the slots from
    /// current data.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
        OpenEffect();

        InitData();
    }

    public override void Update()
    {
        base.Update();

        UpdateRefreshTime();
    }

    private void UpdateRefreshTime()
    {
        if (lab_time != null)
        {
            int refreshTime = SingletonObject<CTimerManager>.GetInst().GetSponsorTime();
            lab_time.Text = Common.GetText(2000216) + Common.TimeToString(refreshTime);
        }
    }

    public void InitData()
    {
        List<SponsorShopData> tmpList = SingletonObject<AvatarDataManager>.GetInst().ForverData.SponsorShopData;

        // Only when this PlayerPrefs key is absent is the shop force-refreshed and the key set.
        // Nothing here clears the key, so later opens use the stored stock.
        if (!PlayerPrefs.HasKey("InitSponsorData"))
        {
            SingletonObject<ItemManager>.GetInst().RefreshSponsorShop(true);
            PlayerPrefs.SetInt("InitSponsorData", 1);
        }

        // For each slot, the first entry with non-null item data and a matching Pos wins. Entries
        // with a Pos outside 0 to 2 are ignored, and later duplicates are skipped.
        for (int i = 0; i < 3; i++)
        {
            bool found = false;
            for (int j = 0, jLen = tmpList.Count; j < jLen; j++)
            {
                if (tmpList[j].ShopItemData == null)
                {
                    continue;
                }

                if (tmpList[j].ShopItemData.Pos == i)
                {
                    m_shopItemList[i].SetShopInfo(tmpList[j]);
                    found = true;
                    break;
                }
            } 

            if (!found)
            {
                m_shopItemList[i].SetShopInfo(null);
            }
        }

        // The tip is formatted with 100, the same diamond cost OnClickRefresh charges.
        lab_tip.Text = Common.GetTextS(2000218, 100);
    }

    public override void OpenEffect()
    {
        // The blur is created only when the orthographic UI camera exists, but Close asks
        // ImageEffectManager to close FastBlur either way.
        Camera uiCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != uiCamera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(uiCamera, 1, 3.0f, 0.25f, false), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public void CheckBloodDiamondEnough(int currBloodNum)
    {
        for (int i = 0, iLen = 3; i < iLen; i++)
        {
            m_shopItemList[i].CheckBloodDiamondEnough(currBloodNum);
        }
    }

    private void OnClickRefresh(CButton button)
    {
        // CheckDiamond gates the payment. The shop is restocked and reloaded only when AddDiamond
        // reports that the 100 diamonds were taken.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-100, this, true))
        {
            return;
        }

        if (SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-100))
        {
            SingletonObject<ItemManager>.GetInst().RefreshSponsorShop();

            InitData();
        }
    }

    public void OnClickBack(CButton button = null)
    {
        // Closing first also drops the blur, before FirstRechargeMediator opens.
        Close();

        SingletonObject<FirstRechargeMediator>.GetInst().Open();
    }

    private void OnClickBloodDiamond(CButton button = null)
    {
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this, true);
    }
}

public class SponsorShopComponent : BaseShopComponent
{
    /// <summary>
    /// Null means the slot is empty; the methods below return early or clear the display for it.
    /// </summary>
    SponsorShopData m_shopData = null;
    /// <summary>
    /// 构造函数
    /// </summary>
    public SponsorShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
        : base(parentMediator, parentComponent, "component_secretshop")
    {

    }

    public void CheckBloodDiamondEnough(int currBloodDiamond)
    {
        // The price comes from ItemManager.GetSponsorPrice for the slot's static entry. An empty
        // slot or a missing entry leaves the price label unchanged.
        if (m_shopData == null)
        {
            return;
        }

        SponsorShopContent content = HolderManager.m_SponsorShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (content == null)
        {
            return;
        }

        int price = SingletonObject<ItemManager>.GetInst().GetSponsorPrice(content);
        if (price > currBloodDiamond)
        {
            lab_price.Text = "[ff2222]" + price.ToString() + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
        }
    }

    public void SetShopInfo(SponsorShopData shopData)
    {
        m_shopData = shopData;

        if (m_shopData != null)
        {
            //取得原始商品信息
            SponsorShopContent shopContent = HolderManager.m_SponsorShopHolder.GetStaticInfo(m_shopData.ShopID);
            if (shopContent != null)
            {
                // The second ItemList value is passed as multi and is reused as the award count
                // for ordinary items when buying. A missing static entry leaves the slot showing
                // its previous item.
                SetItemInfo(m_shopData.ShopItemData, shopContent.ItemList[1]);
            }
        }
        else
        {
            SetItemInfo(null, 0);
        }
    }

    public override bool SetItemInfo(ItemData data, int multi)
    {
        // Only when the base class accepts the data is the price recolored against the current
        // Diamond total and the money icon switched to the diamond sprite.
        if (base.SetItemInfo(data, multi))
        {
            int diamondNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
            CheckBloodDiamondEnough(diamondNum);

            spr_money.spriteName = "resource_diamond1";
        }
        else
        {
            return false;
        }

        return true;
    }

    protected override void OnClickBuy(CButton button = null)
    {
        // Checks run in order: empty slot, missing entry, full bag, then price against diamonds,
        // and each failure returns before anything is spent. Too few diamonds opens an OK/Cancel
        // prompt whose OK opens the recharge panel.
        if (m_shopData == null)
        {
            return;
        }

        //取得原始商品信息
        SponsorShopContent shopContent = HolderManager.m_SponsorShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (shopContent == null)
        {
            return;
        }

        if (SingletonObject<ItemManager>.GetInst().IsBagFull(0))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
            return;
        }

        ItemData selfData = m_shopData.ShopItemData;

        int price = SingletonObject<ItemManager>.GetInst().GetSponsorPrice(shopContent);
        int diamondNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
        if (price > diamondNum)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920002),
                delegate(PopFrameMediator.ClickType mClickType)
                {
                    if (mClickType == PopFrameMediator.ClickType.clickOk)
                    {
                        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(m_parentMediator, true);
                    }
                }
            );
            return;
        }

        // After paying, the award is chosen by itemID / 10000000; for example, 49000007 gives 4,
        // which is then compared with the Equip and Item goods types. Equipment shows a count of
        // 1, items show ItemList[1], and other types show no award. The purchase is then recorded
        // and the item added. The parent must be a SponsorShopMediator for the recolor cast.
        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);

        //显示图标
        int itemID = selfData.ItemID;
        if ((itemID / 10000000) == (int)eGoodsType.Equip)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, selfData.Quality, 1);
        }
        else if ((itemID / 10000000) == (int)eGoodsType.Item)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, selfData.Quality, shopContent.ItemList[1]);
        }

        //设置购买记录，更新商品数量
        SingletonObject<ItemManager>.GetInst().BuySponsorItem(m_shopData.ShopItemData.Pos);
        //添加物品
        SingletonObject<ItemManager>.GetInst().AddItem(selfData);

        (m_parentMediator as SponsorShopMediator).CheckBloodDiamondEnough(diamondNum - price);

        // The recolor above used diamondNum read before paying, minus price. Clearing the slot
        // afterwards makes a second click return at the null check.
        SetShopInfo(null);

        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000204), Color.green);
    }
}
