/*
 * Runs the special shop screen. On setup it creates three SecretShopComponent slots. Each time the
 * panel is shown it loads the background, starts a blur on the UI camera and fills the slots from
 * the avatar's secret shop list. Every frame it rewrites the countdown to the next automatic
 * refresh. A paid refresh is offered only while refreshes remain: it spends the diamond cost, has
 * ItemManager reroll the offers, lowers the count and redraws. After a purchase, a slot passes the
 * new balance back through CheckBloodDiamondEnough so all three prices are recoloured.
 */
using UnityEngine;
using System.Collections.Generic;

public class SecretShopMediator : ResourceMediator
{
    private CLabel lab_time;
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_dynamicComponent;
    private CButton btn_refresh;
    private CLabel lab_tip;

    /// <summary>
    /// The index in this list is the slot position that InitData matches against ShopItemData.Pos.
    /// </summary>
    private List<SecretShopComponent> m_shopItemList = new List<SecretShopComponent>();
    public SecretShopMediator()
        : base("panel_ui_secretshop", false, true, new string[] { "component_secretshop" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_time = this.panel.GetElementBase("(Label)time") as CLabel;
        btn_back = this.panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = this.panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_dynamicComponent = this.panel.GetElementBase("(DynamicComponent)shop") as CDynamicComponent;
        // The slot count is fixed at three; InitData and CheckBloodDiamondEnough index the list
        // with the same bound.
        for(int i=0; i<3; ++i)
        {
            SecretShopComponent shopComponent = new SecretShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(shopComponent);
        }
        btn_refresh = this.panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);
        lab_tip = this.panel.GetElementBase("(Label)tip") as CLabel;
    }
    
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)choiceequip", 1090013);
        btn_refresh.Text = Common.GetText(2000203);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Each show starts a new blur, which Close removes again through CloseEffect.
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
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
            // Called from Update every frame, so the label follows the timer manager without any
            // event.
            int timeLeft = SingletonObject<CTimerManager>.GetInst().GetSecretShopLeftTime();
            lab_time.Text = Common.GetTextS(2000213, Common.TimeToString(timeLeft));
        }
    }

    public void InitData()
    {
        List<SecretShopData> shopDataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretShopData;
        // For each slot, the first entry whose item has that Pos wins, and entries with no item
        // are skipped. With entries at Pos 2 and Pos 0, slot 1 finds nothing and is shown empty.
        for (int index = 0; index < 3; ++index)
        {
            bool have = false;
            for (int i = 0, len = shopDataList.Count; i < len; ++i )
            {
                if(shopDataList[i].ShopItemData == null)
                {
                    continue;
                }
                if (shopDataList[i].ShopItemData.Pos == index)
                {
                    m_shopItemList[index].SetShopInfo(shopDataList[i]);
                    have = true;
                    break;
                }
            }
            if (!have)
            {
                m_shopItemList[index].SetShopInfo(null);
            }
        }
        UpdateRefreshNum();
    }

    private void UpdateRefreshNum()
    {
        int num = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretRefreshNum;
        // The refresh button and its tip are hidden once the count reaches zero, so refreshing is
        // offered only while refreshes remain.
        if (num > 0)
        {
            btn_refresh.SetActive(true);
            lab_tip.SetActive(true);
            // The tip shows the same 100 that OnClickRefresh charges, together with the number of
            // refreshes left.
            lab_tip.Text = Common.GetTextS(2000215, 100, num);
        }
        else
        {
            btn_refresh.SetActive(false);
            lab_tip.SetActive(false);
        }
    }
    public override void OpenEffect()
    {
        Camera camera = UIManager.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3.0f, 0.25f), 8);
        }
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public void CheckBloodDiamondEnough(int currBloodNum)
    {
        // Passes the same balance to every slot, so each price turns red or normal against one
        // number.
        for (int i = 0, len = 3; i < len; ++i )
        {
            m_shopItemList[i].CheckBloodDiamondEnough(currBloodNum);
        }
    }
    private void OnClickRefresh(CButton button)
    {
        // CheckDiamond gates the refresh; when it fails, nothing is charged or changed.
        if (!AvatarDataManager.GetInst().CheckDiamond(-100, this))
        {
            return;
        }

        // The reroll, the count decrement and the redraw happen only when the charge succeeds.
        if (AvatarDataManager.GetInst().AddDiamond(-100))
        {
            SingletonObject<ItemManager>.GetInst().RefreshSecretShop();
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SecretRefreshNum--;
            InitData();
        }
    }

    public void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    private void OnClickBloodDiamond(CButton button = null)
    {
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
    }
}
