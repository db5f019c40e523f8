/*
 * Runs the skill shop screen. Three SkillShopComponent slots are built once. Each show loads the
 * background, starts a blur and fills the slots from the avatar's skill shop list. Every frame it
 * rewrites the countdown from SkillManager and, during the cooldown, the time left on the refresh
 * button. A manual refresh charges the gold cost from ItemManager, rerolls through SkillManager
 * with no confirmation step, redraws and locks the button until the timer expires.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillShopMediator : ResourceMediator
{
    private CButton btn_refresh;
    private CLabel lab_refresh;
    private CLabel lab_time;
    /// <summary>
    /// Lock after a manual refresh; OnClickRefresh starts it and UpdateRefreshTime releases it.
    /// </summary>
    private Timer m_refreshTimer;
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_dynamicComponent;

    /// <summary>
    /// The index equals the Pos of the SkillData shown in that slot.
    /// </summary>
    private List<SkillShopComponent> m_shopSkillList = new List<SkillShopComponent>();
    public SkillShopMediator()
        : base("panel_ui_skill", true, false, new string[] { "component_skill" })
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
        m_dynamicComponent = this.panel.GetElementBase("(DynamicComponent)skill") as CDynamicComponent;
        for (int i = 0; i < 3; ++i)
        {
            SkillShopComponent shopComponent = new SkillShopComponent(this, m_dynamicComponent);
            m_shopSkillList.Add(shopComponent);
        }

        m_refreshTimer = new Timer();
    }
    
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)choiceequip", 2000208);

        Common.SetStaticLabel(this.panel, "(Label)refresh", 2000203);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        OpenEffect();
        InitData();
    }
    
    public void InitData()
    {
        List<SkillData> shopDataList = AvatarDataManager.GetInst().MyAvatarData.SkillShopData;
        for (int index = 0; index < 3; ++index)
        {
            bool have = false;
            // The first SkillData with the slot's Pos fills it; if none matches,
            // SetSkillInfo(null) empties the slot.
            foreach (SkillData data in shopDataList)
            {
                if (data.Pos == index)
                {
                    m_shopSkillList[index].SetSkillInfo(data);
                    have = true;
                    break;
                }
            }
            if (!have)
            {
                m_shopSkillList[index].SetSkillInfo(null);
            }
        }

        // The cost is read from ItemManager's GetRefreshGold, the same call the item shop uses.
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
        // Ends the FastBlur that OpenEffect starts on each show.
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
    private void OnClickRefresh(CButton button)
    {
        int price = SingletonObject<ItemManager>.GetInst().GetRefreshGold();

        // On failure nothing is charged and the button stays usable.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, this))
        {
            return;
        }

        SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
        // The offers are rerolled before InitData so the slots show the new list.
        SingletonObject<SkillManager>.GetInst().RefreshShop();
        InitData();
        // The button is greyed and disabled for 0.5 on the timer, and UpdateRefreshTime re-enables
        // it on expiry.
        m_refreshTimer.SetTimer(0.5f);
        btn_refresh.SetGrayscale(true);
        btn_refresh.EnabledEvent(false);
    }

    public void CheckPrice(int currGold)
    {
        // Forwards the same gold value to every slot.
        for (int i = 0, len = 3; i < len; ++i)
        {
            m_shopSkillList[i].CheckPrice(currGold);
        }
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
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
            // Read every frame from Update, so the label follows SkillManager's timer.
            int timeLeft = SingletonObject<SkillManager>.GetInst().GetSkillShopLeftTime();
            lab_time.Text = Common.GetText(2000210) + Common.TimeToString(timeLeft);
        }

        // While the lock runs, the button shows the time left to one decimal. On expiry it is
        // re-enabled and the timer released, so this branch runs only once.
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

}
