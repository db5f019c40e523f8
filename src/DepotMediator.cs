/*
 * Owns the storage screen: a DepotBagPanel for the slots plus ten DepotPage buttons. Opening the
 * screen resets to page 0, refreshes the bag panel and rebuilds page 0. RefreshPage stores the
 * current page first, because DepotBagPanel reads CurrPage when it places items. RefreshPageState
 * then colours the selected button and locks every page above the avatar's unlocked count. Closing
 * shuts the bag panel and removes the blur effect.
 */
using UnityEngine;

public class DepotMediator : ResourceMediator
{
    private DepotBagPanel m_depotPanel;

    //图片
    private CUITexture tex_bg;
    private CButton btn_back;
    private DepotPage[] m_depotPages;
    public DepotMediator()
        : base("panel_ui_depot", true, true, new string[] { "component_item" })
    {
    }

    // 绑定界面元素和点击事件
    protected override void AddEvent()
    {
        base.AddEvent();

        m_depotPanel = new DepotBagPanel();
        m_depotPanel.Init(this, panel, false);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        // The screen always has ten page buttons, matched by the loops in RefreshPageState.
        m_depotPages = new DepotPage[10];
        for (int i = 0; i < 10; i++)
        {
            m_depotPages[i] = new DepotPage(i, panel, this);
        }

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        m_dragParent = panel.FindChild("center/drag").transform;

    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    /// <param name="button"></param>
    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    // 更新界面
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // Every time the screen opens it starts on the first page, whatever page was shown before.
        m_nCurrPage = 0;
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
        if (m_depotPanel != null)
        {
            m_depotPanel.UpdatePanel();
        }
        // This call is not by click, so the guard in RefreshPage never skips it and page 0 is
        // always rebuilt.
        RefreshPage(m_nCurrPage);
        OpenEffect();
    }
    /// <summary>
    /// 开启模糊效果
    /// </summary>
    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            ImageEffectParam param = new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f);
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(param,
                8);
        }
    }
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        if (m_depotPanel != null)
        {
            m_depotPanel.ResetLabelLanguage();
        }

        Common.SetStaticLabel(panel, "(Label)depot", 2950003);
        Common.SetStaticLabel(panel, "(Label)depottips", 2950004);
    }

    // 关闭界面
    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (m_depotPanel != null)
        {
            m_depotPanel.Close();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public void RefreshPage(int page,bool byClick = false)
    {
        // Clicking the page already shown does nothing, but calls from code always rebuild.
        if (m_nCurrPage == page && byClick)
        {
            return;
        }

        // Set before the bag panel refresh, because DepotBagPanel.SetDepotItem reads CurrPage to
        // filter items.
        m_nCurrPage = page;
        
        if (m_depotPanel != null)
        {
            m_depotPanel.RefreshPage(page);
        }

        RefreshPageState();
    }

    public void RefreshPageState()
    {
        int maxpage = SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotPage;
        for (int i = 0; i < 10; i++)
        {
            if (m_nCurrPage == i)
            {
                m_depotPages[i].SetPageSprite(true);
            }
            else
            {
                m_depotPages[i].SetPageSprite(false);
            }

            // Pages 0 through the stored DepotPage value are open. With DepotPage = 2, pages 0, 1
            // and 2 unlock and 3 to 9 stay locked.
            if (i <= maxpage)
            {
                m_depotPages[i].SetLock(false);
            }
            else
            {
                m_depotPages[i].SetLock(true);
            }
        }
    }

    private int m_nCurrPage = 0;


    public DepotBagPanel DepotPanel
    {
        get
        {
            return m_depotPanel;
        }
    }
    public int CurrPage
    {
        get
        {
            return m_nCurrPage;
        }
    }
}
