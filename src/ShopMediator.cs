/*
 * Runs the gold item shop screen. Setup creates three ShopComponent slots and a cooldown timer.
 * Each show loads the background, starts a blur, and fills the slots from the avatar's shop list
 * along with the refresh cost. Every frame it rewrites the countdown to the automatic refresh and,
 * during the cooldown, the time left on the refresh button. A manual refresh asks for confirmation
 * when high-quality equipment is on offer, then charges gold, rerolls through ItemManager, redraws
 * and locks the button until the timer expires.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMediator : ResourceMediator
{
    private CButton btn_refresh;
    private CLabel lab_refresh;
    /// <summary>
    /// Short lock after a manual refresh; Refresh starts it and UpdateRefreshTime releases it once
    /// it has expired.
    /// </summary>
    private Timer m_refreshTimer;

    private CLabel lab_time;
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_dynamicComponent;

    /// <summary>
    /// The index equals the Pos that InitData matches; the list holds three entries after AddEvent.
    /// </summary>
    private List<ShopComponent> m_shopItemList = new List<ShopComponent>();
    public ShopMediator()
        : base("panel_ui_shop", true, false, new string[] { "component_shopitem" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_refresh = this.panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);
        lab_refresh = this.panel.GetElementBase("(Label)tip") as CLabel;
        lab_time = this.panel.GetElementBase("(Label)time") as CLabel;
        btn_back = this.panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = this.panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_dynamicComponent = this.panel.GetElementBase("(DynamicComponent)shop") as CDynamicComponent;
        for (int i = 0; i < 3; ++i)
        {
            ShopComponent shopComponent = new ShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(shopComponent);
        }

        m_refreshTimer = new Timer();
    }
    
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)choiceequip", 2000201);

        Common.SetStaticLabel(this.panel, "(Label)refresh", 2000203);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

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
            int timeLeft = SingletonObject<CTimerManager>.GetInst().GetShopLeftTime();
            // Called every frame from Update, so the label follows the timer manager.
            lab_time.Text = Common.GetText(2000210) + Common.TimeToString(timeLeft);
        }

        // While the lock runs, the button shows the time left to one decimal, e.g. "(0.3)". On
        // expiry the button is re-enabled and the timer released, so IsStart turns false and this
        // branch runs only once.
        if (null != m_refreshTimer && m_refreshTimer.IsStart() == true)
        {
            if (m_refreshTimer.IsExpired() == true)
            {
                btn_refresh.Text = Common.GetText(2000203);
                btn_refresh.SetGrayscale(false);
                btn_refresh.EnabledEvent(true);
                m_refreshTimer.Release();
            }
            else
            {
                btn_refresh.Text = Common.GetText(2000203) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
            }
        }
    }

    public void InitData()
    {
        List<ItemData> shopDataList = AvatarDataManager.GetInst().MyAvatarData.ShopData;
        for (int index = 0; index < 3; ++index)
        {
            bool have = false;
            // The first entry with the slot's Pos is shown with quantity 1; a slot with no entry
            // is cleared.
            foreach (ItemData data in shopDataList)
            {
                if (data.Pos == index)
                {
                    m_shopItemList[index].SetItemInfo(data, 1);
                    have = true;
                    break;
                }
            }

            if (!have)
            {
                m_shopItemList[index].SetItemInfo(null, 0);
            }
        }

        // The refresh cost is read from ItemManager on every redraw, so the label matches the cost
        // after each refresh.
        int price = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
        lab_refresh.Text = Common.GetTextS(2000200, price);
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
    private void OnClickRefresh(CButton button)
    {
        bool sure = false;
        List<ItemData> shopDataList = AvatarDataManager.GetInst().MyAvatarData.ShopData;
        // Confirmation is needed only when some offer is equipment (leading digit 3) with Quality
        // 5 or more; an item of that quality does not count.
        for (int i = 0, len = shopDataList.Count; i < len; ++i)
        {
            if (shopDataList[i].ItemID/10000000 == (int)eGoodsType.Equip)
            {
                if (shopDataList[i].Quality >= 5)
                {
                    sure = true;
                    break;
                }
            }
        }

        if (sure)
        {
            // Refresh runs only on Ok; Cancel leaves the offers and gold untouched.
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2000214), delegate(PopFrameMediator.ClickType clickType)
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    Refresh();
                }
            });
        }
        else
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        int price = SingletonObject<ItemManager>.GetInst().GetRefreshGold() ;       

        // CheckGold gates the charge; on failure nothing changes and the button stays usable.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, this))
        {
            return;
        }

        SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
        
        // The offers are rerolled before InitData so the slots show the new list.
        SingletonObject<ItemManager>.GetInst().RefreshShop();
        InitData();
        // The button is greyed and disabled for 0.5 on the timer, and UpdateRefreshTime undoes
        // both on expiry.
        m_refreshTimer.SetTimer(0.5f);
        btn_refresh.SetGrayscale(true);
        btn_refresh.EnabledEvent(false);
    }

    public void CheckPrice(int currGold)
    {
        // Recolours every slot against the same gold value.
        for (int i = 0, len = 3; i < len; ++i)
        {
            m_shopItemList[i].CheckPrice(currGold);
        }
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
