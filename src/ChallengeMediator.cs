/*
 * Builds the challenge-mode selection screen. Each refresh shows the player's gold and diamonds,
 * loads the title strip, and rebuilds a list of three ChallengeComponent entries in a fixed order.
 * That order matters because GetComponent looks entries up by numeric position. Update forwards
 * each frame to every entry. Close releases the entries and removes the blur that OpenEffect put
 * on an orthographic UI camera. The back button closes this screen and then opens the home screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeMediator : ResourceMediator
{
    /// <summary>
    /// The base call receives the panel name, two flags passed on unchanged, and the component
    /// prefab names this screen uses.
    /// </summary>
    public ChallengeMediator() : base("panel_ui_challenge", true, true, new[] { "component_challenge", "(Button)component_award" })
    {

    }

    private CUITexture tex_titleBg;     //标题条

    private CButton btn_back;

    /// <summary>
    /// Holds the entries in creation order, so position 0 is the protect entry, 1 the tower entry
    /// and 2 the trial entry.
    /// </summary>
    private List<ChallengeComponent> m_challengeList = new List<ChallengeComponent>();
    private CDynamicComponent m_dynamicComponent;
    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_titleBg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)content") as CDynamicComponent;
    }



    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 1800001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        int gold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
        SetGold(gold);

        int diamond = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
        SetDiamond(diamond);

        UITool.LoadIconTexture(tex_titleBg, "title_ration", eResType.Public);

        List<BattleData> battleDatas = SingletonObject<AvatarDataManager>.GetInst().ForverData.BattleDataList;
        // The widget container and the list are both cleared before rebuilding. This keeps list
        // positions matched to the displayed items and stops repeated refreshes from appending
        // duplicates.
        m_dynamicComponent.ClearItem();
        m_challengeList.Clear();
        //首先创建守护精灵关卡
        ChallengeComponent partComponent = new ChallengeComponent(m_dynamicComponent, this);
        partComponent.SetChallengeInfo(1001 + SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode);
        // The first entry takes its selection from the player's current protect mode rather than
        // from a fixed id.
        partComponent.SetSelection(SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode);
        m_challengeList.Add(partComponent);
        //创建秘境远征
        ChallengeComponent explorerComponent = new ChallengeComponent(m_dynamicComponent, this);
        // The tower entry id is offset by the current tower level; level 3, for example, gives
        // 2001 + 3 = 2004.
        explorerComponent.SetChallengeInfo(2001 + SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel);
        m_challengeList.Add(explorerComponent);
        //创建勇者试炼
        ChallengeComponent heroComponent = new ChallengeComponent(m_dynamicComponent, this);
        heroComponent.SetChallengeInfo(3001);
        m_challengeList.Add(heroComponent);

        // Layout is recalculated once, after all three entries exist.
        m_dynamicComponent.RepositionNow();

        OpenEffect();
    }

    public override void Update()
    {
        for (int i = 0, imax = m_challengeList.Count; i < imax; i++)
        {
            m_challengeList[i].Update();
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        for (int i = 0, imax = m_challengeList.Count; i < imax; i++)
        {
            m_challengeList[i].Close();
        }
        m_challengeList.Clear();
        if (m_dynamicComponent != null)
        {
            m_dynamicComponent.ClearItem();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public override void OpenEffect()    //开启特效
    {
        Camera cameraOrth = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        // When no orthographic camera is returned, the screen opens without blur.
        if (null != cameraOrth)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cameraOrth, 1, (float)1.2 * 2.5f, 0.25f, false), 8);
        }
    }


    private void OnClickBack(CButton button)
    {
        // Closing first releases the entries and the blur before the home screen opens.
        Close();
        HomeMainMediator _HomeMainMediator = SingletonObject<HomeMainMediator>.GetInst();
        _HomeMainMediator.Open();
    }

    public override CElementBase GetComponent(string component, string index, string elementName)
    {
        if (m_challengeList.Count <= 0)
        {
            return null;
        }
        // The index string is parsed as a position in m_challengeList; values at or past the count
        // return null.
        int nIndex = MyConvert_Convert.ToInt32(index);
        if (nIndex < m_challengeList.Count)
        {
            return m_challengeList[nIndex].GetElementBase(elementName);
        }
        return null;
    }

}
