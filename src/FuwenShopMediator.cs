/*
 * Runs the shop panel, which shows three FuwenShopComponent slots filled from the avatar's
 * FuwenShopData list. UpdatePanel loads the background, opens a blur and fills the slots. The
 * refresh button checks the diamond cost from FuwenManager, asks FuwenManager to refresh the shop,
 * refills the slots, and then disables itself for half a second. Update counts down that timer,
 * showing the time left, and re-enables the button when it expires. Back closes the panel and
 * opens HomeMainMediator.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuwenShopMediator : ResourceMediator
{
    private CButton btn_refresh;
    private CLabel lab_refresh;
    private Timer m_refreshTimer;

    private CLabel lab_describe;
    private CButton btn_back;
    private CUITexture tex_bg;

    private CDynamicComponent m_dynamicComponent;
    private List<FuwenShopComponent> m_shopItemList = new List<FuwenShopComponent>();

	public FuwenShopMediator()
        : base("panel_ui_fuwenshop", false, true, new string[] { "component_fuwenshopitem" })
    {
	}

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_refresh = panel.GetElementBase("(Button)refresh", true) as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh, 0, false);

        lab_refresh = panel.GetElementBase("(Label)tip", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)time", true) as CLabel;

        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack, 0, false);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)shop", true) as CDynamicComponent;

        // Exactly three slots are created once here. InitData loops over three and indexes this
        // list, so both counts must change together.
        for (int i = 0; i < 3; i++)
        {
            FuwenShopComponent item = new FuwenShopComponent(this, m_dynamicComponent);
            m_shopItemList.Add(item);
        }

        // The timer exists from AddEvent on. It only starts counting when Refresh sets it.
        m_refreshTimer = new Timer();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 1090015);                //选择装备
        Common.SetStaticLabel(panel, "(Label)refresh", 2000203);                    //刷新
        // lab_describe refers to this same "(Label)time" label, which is given static text here.
        Common.SetStaticLabel(panel, "(Label)time", 5500002);                       //5分钟刷新
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        OpenEffect();
        InitData(false);
    }

    public void InitData(bool bSame)
    {
        List<ItemData> data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenShopData;
        for (int i = 0; i < 3; i++)
        {
            // Slots past the end of the data are cleared with null. For example, with one item,
            // slot 0 is filled and slots 1 and 2 show grayed placeholders.
            if (i < data.Count)
            {
                m_shopItemList[i].SetItemInfo(data[i], bSame);
            }
            else
            {
                m_shopItemList[i].SetItemInfo(null, bSame);
            }
        }

        int cost = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();
        lab_refresh.Text = Common.GetTextS(5500001, cost);
    }

    public override void OpenEffect()
    {
        UnityEngine.Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera), 8);
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    void OnClickRefresh(CButton button)
    {
        Refresh();
    }

    void Refresh()
    {
        //消耗
        int cost = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();
        // The check is passed the negative cost and this mediator. A false result ends the refresh
        // before the shop or the slots change.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-cost, this))
        {
            return;
        }

        // The returned flag is passed to every slot as bSame, which turns the particle on or off
        // for all three.
        bool bSameItem = SingletonObject<FuwenManager>.GetInst().RefreshShop();

        InitData(bSameItem);
        // A 0.5 second cooldown: the button stays gray and ignores clicks until UpdateRefreshTime
        // sees the timer expire.
        m_refreshTimer.SetTimer(0.5f);
        btn_refresh.SetGrayscale(true);
        btn_refresh.EnabledEvent(false);
    }

    void OnClickBack(CButton button = null)
    {
        Close();
        //打开homeMainMediator
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    public override void Update()
    {
        base.Update();
        UpdateRefreshTime();
    }

    void UpdateRefreshTime()
    {
        // This only acts while the timer is started, so it runs only during a cooldown after a
        // refresh.
        if (m_refreshTimer != null && m_refreshTimer.IsStart())
        {
            if (m_refreshTimer.IsExpired())
            {
                btn_refresh.Text = Common.GetText(2000203);
                btn_refresh.SetGrayscale(false);
                btn_refresh.EnabledEvent();
                m_refreshTimer.Release();
            }
            else
            {

                // While counting down, the label shows the time left with one decimal, for example
                // 0.3 appended in brackets.
                btn_refresh.Text = Common.GetText(2000203) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
            }
        }
    }
}
