/*
 * Opens the seven-day check-in screen. On each update it reads the saved sign-in day and flag,
 * builds one reward view per configured day into seven fixed slots and decides which day can be
 * signed. Each day's SignType picks an item, equipment or hero view, and that view then handles
 * its own click. A separate top-up button hands out one fixed item once, from day six on, when the
 * player has neither that item nor the tech bonus. Opening blurs the back camera and closing
 * removes the blur; Release closes every view and empties the slots.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 签到
 * */
public class SignInMediator : BaseMediator
{
    private CButton btn_back = null;
    private CUITexture tex_bg = null;
    private CLabel lab_day = null;
    private CDynamicComponent[] m_dynamicComponents = null;
    //签到总天数
    private byte m_bySignInDay = 0;
    //是否签到
    private byte m_byHasSignIn = 0;
    private CButton btn_fillup = null;

    private List<BaseSign> m_signList = new List<BaseSign>();

    /// <summary>
    /// Panel name plus the templates that slots clone by name; InitData relies on the last three
    /// matching these names.
    /// </summary>
    public SignInMediator()
        : base("panel_ui_signin", new string[] { "(Button)component_sign" ,           
                                                 "(Button)component_award",
                                                 "component_secondday",
                                                 "component_signhero"})
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg",true) as CUITexture;
        lab_day = panel.GetElementBase("(Label)choiceequip", true) as CLabel;
        btn_fillup = panel.GetElementBase("(Button)fillup", true) as CButton;
        btn_fillup.SetClickDelegate(OnClickFillUp);
        // Exactly seven slots, named signin1 to signin7; Release also loops over seven.
        m_dynamicComponents = new CDynamicComponent[7];
        for (int i = 0; i < 7; ++i)
        {
            m_dynamicComponents[i] = panel.GetElementBase("(DynamicComponent)signin" + (i + 1), true) as CDynamicComponent;
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        btn_fillup.Text = Common.GetText(5000003);
    }

    private void OnClickBack(CButton button = null)
    {
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    void OnClickFillUp(CButton button)
    {
        // These are the same two checks that hide the button in InitData, repeated here so a click
        // can never grant the item twice.
        int nAttrAdd = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
        if (nAttrAdd > 0)
        {
            return;
        }
        if (SingletonObject<ItemManager>.GetInst().GetItemNum(43000017) > 0)
        {
            return;
        }
        SingletonObject<ItemManager>.GetInst().AddItem(43000017, 1);
        ItemContent itemData = HolderManager.m_ItemHolder.GetStaticInfo(43000017);
        if (null != itemData)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(43000017, itemData.Quality, 1);
        }
        // Hidden after granting, since the item count check would now block it anyway.
        button.SetActive(false);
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
        ClearSigns();
        // Both values are read afresh on every update, so a sign made in a view shows up the next
        // time the panel updates.
        m_bySignInDay = SingletonObject<AvatarDataManager>.GetInst().ForverData.SignInDay;
        m_byHasSignIn = SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn;
        lab_day.Text = Common.GetTextS(5000002, "  " + m_bySignInDay + "  ");
        int i = 0;
        Dictionary<int, SignInContent> dict = HolderManager.m_SignInHolder.GetDict();
        // Days are taken in the dictionary's order and placed by position i, not by key. An entry
        // past the seventh, or one with an unknown SignType, adds null so list positions still
        // line up.
        foreach (KeyValuePair<int, SignInContent> kv in dict)
        {
            eSignInState state = eSignInState.NotSign;
            // The saved day's key is CanSign until the flag is set, then Signed; lower keys are
            // Signed and higher ones NotSign. For example, with keys 1 to 7, SignInDay 3 and
            // HasSignIn 0, days 1 and 2 are Signed, 3 is CanSign and 4 to 7 are NotSign.
            if (kv.Key == m_bySignInDay)
            {
                if (m_byHasSignIn == 1)
                {
                    state = eSignInState.Signed;
                }
                else
                {
                    state = eSignInState.CanSign;
                }   
            }
            else if (kv.Key < m_bySignInDay)
            {
                state = eSignInState.Signed; 
            }



            List<int> fisrtAward = kv.Value.FirstAward;
            BaseSign sign = null;
            if (kv.Value.SignType == 1)
            {
                if (i < m_dynamicComponents.Length)
                {
                    sign = new ItemSignComponent(m_dynamicComponents[i].AddItem("(Button)component_sign", true), state, (byte)kv.Key, fisrtAward);
                    m_dynamicComponents[i].RepositionNow();
                }
            }
            else if (kv.Value.SignType == 2)
            {
                if (i < m_dynamicComponents.Length)
                {
                    sign = new EquipSignComponent(m_dynamicComponents[i].AddItem("component_secondday", true), state, (byte)kv.Key, fisrtAward);
                    m_dynamicComponents[i].RepositionNow();
                }
            }
            else if (kv.Value.SignType == 3)
            {
                if (i < m_dynamicComponents.Length)
                {
                    sign = new HeroSignComponent(m_dynamicComponents[i].AddItem("component_signhero", true), state, (byte)kv.Key, fisrtAward);
                    m_dynamicComponents[i].RepositionNow();
                }
            }
            m_signList.Add(sign);
            i++;
        }

        // The top-up button shows only from SignInDay 6 on, and only while the player has neither
        // the tech bonus nor the item.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.SignInDay >= 6)
        {
            int nAttrAdd = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
            if (nAttrAdd > 0 || SingletonObject<ItemManager>.GetInst().GetItemNum(43000017) > 0)
            {
                btn_fillup.SetActive(false);
            }
            else
            {
                btn_fillup.SetActive(true);
            }
        }
        else
        {
            btn_fillup.SetActive(false);
        }
    }

    public override void OpenEffect()
    {
        Camera backCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != backCamera)
        {
            // Blurs whatever the orthographic back camera draws behind this panel; Close removes
            // the effect.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(backCamera, 1, 3f, 0.25f, false,0));
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    protected override void Release()
    {
        base.Release();
        ClearSigns();
    }

    private void ClearSigns()
    {
        // Null entries in m_signList come from unfilled slots and are skipped.
        for (int i = 0, count = m_signList.Count; i < count; ++i)
        {
            if (null != m_signList[i])
            {
                m_signList[i].Close();
            }
        }
        m_signList.Clear();
        for (int i = 0; i < 7; ++i)
        {
            m_dynamicComponents[i].ClearItem();
        }
    }

}
