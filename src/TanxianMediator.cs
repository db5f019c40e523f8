/*
 * Expedition screen that lists the player's expeditions as selectable entries and shows the
 * selected one's goal, description, first-clear rewards and tries left. InitData builds one
 * TanxianComponent per entry in the avatar's TanxianData list. Each entry's toggle calls
 * SelectIndex and SetData on this singleton, which fills the detail area. The start button passes
 * the selected data to TanxianManager.EnterBattle. Opening blurs the back camera, closing removes
 * the blur, and Release clears both lists.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 探险
 * */
public class TanxianMediator : BaseMediator
{
    private CButton btn_back = null;
    private CUITexture tex_bg = null;

    private CDynamicComponent m_titleComponent = null;
    private CDynamicComponent m_awardComponent = null;
    private CLabel lab_target = null;
    private CLabel lab_describe = null;
    private CLabel lab_times = null;
    private CButton btn_start = null;

    private int m_selectIndex = 0;
    private TanxianData m_currData = null;

    private UIScrollView m_scrollView = null;

    private List<TanxianComponent> m_tanxianList = new List<TanxianComponent>();

    public TanxianMediator()
        : base("panel_ui_tanxian", new string[]{"component_tanxian_select",
                                                "(Button)component_award"})
    {
        
    }

    public int SelectIndex
    {
        set { m_selectIndex = value; }
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;

        m_titleComponent = panel.GetElementBase("(DynamicComponent)tanxiancomponent", true) as CDynamicComponent;
        m_awardComponent = panel.GetElementBase("(DynamicComponent)awardcomponent", true) as CDynamicComponent;

        lab_target = panel.GetElementBase("(Label)target", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;

        lab_times = panel.GetElementBase("(Label)lefttime", true) as CLabel;
        btn_start = panel.GetElementBase("(Button)start", true) as CButton;
        btn_start.SetClickDelegate(OnClickStart);

        // The scroll view sits on the list's parent object; each entry's drag handler is bound to
        // it so that dragging an entry scrolls the list.
        m_scrollView = m_titleComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
         Common.SetStaticLabel(panel, "(Label)tanxianlist", 4800002);
         Common.SetStaticLabel(panel, "(Label)choiceequip", 4800001);
         Common.SetStaticLabel(panel, "(Label)award", 2300002);
        if (null != btn_start)
        btn_start.Text = Common.GetText(1800010);
    }

    private void OnClickBack(CButton button)
    {
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    private void OnClickStart(CButton button)
    {
        // Nothing happens until an entry has been selected and SetData has stored its data.
        if (null != m_currData)
        {
            SingletonObject<TanxianManager>.GetInst().EnterBattle(m_currData);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        OpenEffect();
        InitData();
    }

    private void InitData()
    {
        List<TanxianData> infolist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.TanxianData;
        m_titleComponent.ClearItem();
        m_tanxianList.Clear();
        for (int i = 0, count = infolist.Count; i < count; ++i)
        {
            // The selected index is passed as 0, so the first entry is checked as it is built, and
            // through its state callback that fills the detail area.
            TanxianComponent task = new TanxianComponent(m_titleComponent, m_scrollView, infolist[i], i, 0);
            m_tanxianList.Add(task);
        }
        m_titleComponent.RepositionNow();
    }

    public override void OpenEffect()
    {
        Camera backCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != backCamera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(backCamera, 1, 3f, 0.25f, false, 0));
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public void SetData(TanxianData data)
    {
        // Stored before the checks, so Start still uses this data even when its static content is
        // missing and the details are left unchanged.
        m_currData = data;
        if (data == null)
        {
            return;
        }

        TanxianContent tanxianData = HolderManager.m_TanxianHolder.GetStaticInfo(data.TanxianID);
        if (tanxianData == null)
        {
            return;
        }
        lab_target.Text = Common.GetText(tanxianData.Target);
        lab_describe.Text = Common.GetText(tanxianData.Describe);

        // Old rewards are cleared only once the expedition content is found; a missing challenge
        // then leaves the reward list empty and the tries label unchanged.
        m_awardComponent.ClearItem();
        ChallengeContent challengeData = HolderManager.m_ChallengeHolder.GetStaticInfo(tanxianData.ChallengeID);
        if (challengeData == null)
        {
            return;
        }

        for (int j = 0, count = challengeData.FirstAward.Count; j < count; ++j)
        {
            // Each award pair is an ID followed by a count; pairs with ID 0 are skipped.
            if (challengeData.FirstAward[j].list[0] != 0)
            {
                ChallengeAward award = new ChallengeAward(m_awardComponent, null);
                award.SetItemInfo(challengeData.FirstAward[j].list[0], challengeData.FirstAward[j].list[1], 0);
            }
        }

        m_awardComponent.RepositionNow();

        int nTimes = data.Times;
        // More than one try left shows the count in green, and one or none shows it in red.
        if (nTimes > 1)
        {
            lab_times.Text = Common.GetTextS(4800003, "[22ff22] " + nTimes.ToString() + " [-]");
        }
        else
        {
            lab_times.Text = Common.GetTextS(4800003, "[ff2222] " + nTimes.ToString() + " [-]");
        }
    }

    protected override void Release()
    {
        base.Release();
        m_titleComponent.ClearItem();
        m_awardComponent.ClearItem();
    }
}
