/*
 * Runs the tarot panel. UpdatePanel calls Init, which turns the avatar's stored TarotData entries
 * into at most three TarotComponent cards, one per distinct TarotID. Cards already opened are
 * shown face up. Face-down cards slide in, and only the first of them gets the open prompt. When a
 * card finishes flipping it calls back into UpdateMultiAttr and SetNextOpen, which pass the turn
 * to the next card. A redraw costs 50 diamonds and tears down every component before TarotManager
 * creates new cards. Update rewrites the reset countdown every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TarotMediator : ResourceMediator
{
    /// <summary>
    /// Cards in slot order; the index into this list is the same index each TarotComponent was
    /// built with, which SetNextOpen relies on.
    /// </summary>
    List<TarotComponent> m_tarotList = new List<TarotComponent>();

    private CButton       btn_back;
    private CUITexture    tex_title;
    private CButton       btn_reset;
    private CLabel        lab_resetPrice;
    private CLabel        lab_resetTime;
    private CDynamicComponent m_dynamicComponent;

    /// <summary>
    /// The two names passed here match the item templates that TarotComponent and
    /// TarotAttrComponent pass to AddItem.
    /// </summary>
    public TarotMediator()
        : base("panel_ui_tarot", false, true, new string[] { "component_tarot", "component_tarot_attr" })
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // Elements are found by string name and cast with as, so a renamed element leaves its
        // field null; UpdatePanel and Update null-check only the two labels.
        btn_back = this.panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(this.OnClickBack);

        tex_title = this.panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        btn_reset = this.panel.GetElementBase("(Button)refresh") as CButton;
        btn_reset.SetClickDelegate(this.OnClickReset);

        lab_resetPrice = this.panel.GetElementBase("(Label)price") as CLabel;

        lab_resetTime = this.panel.GetElementBase("(Label)tips") as CLabel;

        m_dynamicComponent = this.panel.GetElementBase("(DynamicComponent)tarotcomponent") as CDynamicComponent;
    }

    private void OnClickBack(CButton btn)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    private void OnClickReset(CButton btn)
    {
        // A redraw is refused with a red tip unless TarotManager reports a card as open.
        if (!SingletonObject<TarotManager>.GetInst().IsAnyOpen())
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2500023), Color.red);
            return;
        }

        // Only the balance is checked here; the 50 diamonds are taken below, and only after
        // CreateTarot succeeds.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-50, this))
        {
            return;
        }

        // Closing each component releases its icon texture and particle before the list and the
        // panel items are cleared, so Init starts from an empty row.
        foreach (TarotComponent component in m_tarotList)
        {
            component.Close();
        }
        m_tarotList.Clear();
        m_dynamicComponent.ClearItem();

        // When CreateTarot fails, no diamonds are taken and the row stays empty until the panel is
        // rebuilt.
        if (SingletonObject<TarotManager>.GetInst().CreateTarot())
        {
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-50);
            Init();
        }

    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(this.tex_title, "title_ration", eResType.Public);
        if (lab_resetPrice != null)
        {
            // Shows the same fixed cost of 50 that OnClickReset checks and deducts.
            lab_resetPrice.Text = 50.ToString();
        }

        Init();

        OpenEffect();
    }

    /// <summary>
    /// Several TarotData entries can share a TarotID, one per attribute row. The distinct IDs are
    /// collected in first-seen order, so entries with IDs 7, 7, 12, 30 give the cards 7, 12 and 30,
    /// and card 7 shows two attribute rows.
    /// </summary>
    public void Init()
    {
        List<TarotData> tarotList = SingletonObject<AvatarDataManager>.GetInst().ForverData.TarotData;
        List<int> tmpList = new List<int>();
        foreach (TarotData data in tarotList)
        {
            if (!tmpList.Contains(data.TarotID))
            {
                tmpList.Add(data.TarotID);
            }
        }

        m_dynamicComponent.ClearItem();
        bool bShowBackground = false;
        // At most three slots are filled; with fewer distinct IDs an error is logged and the
        // remaining slots stay empty.
        for (int i = 0; i < 3; i++)
        {
            if (i >= tmpList.Count)
            {
                Debug.LogError("tarotMediator tmpList.count = " + tmpList.Count);
                break;
            }

            TarotComponent component = new TarotComponent(this, this.m_dynamicComponent, i, tmpList[i], tarotList);
            m_tarotList.Add(component);

            // The open state is read from the first entry with this ID. OnClickItem sets IsOpen on
            // every entry of an ID, so those entries agree.
            foreach (TarotData data in tarotList)
            {
                if (data.TarotID ==tmpList[i])
                {
                    if (data.IsOpen==1)
                    {
                        component.SetTarotInfo();
                        component.SetAttr();
                        component.SetPosition();
                    }
                    else
                    {
                        // Only the first unopened card gets the pulsing prompt. For open, closed,
                        // closed, card 1 is enabled, and card 2 waits until SetNextOpen is called
                        // after card 1 flips.
                        if (bShowBackground==false)
                        {
                            component.SetBackground(true);
                            bShowBackground = true;
                        }
                        else
                        {
                            component.SetBackground(false);
                        }
                    }
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Called after any flip so cards opened earlier re-check whether their group multiplier has
    /// changed.
    /// </summary>
    public void UpdateMultiAttr()
    {
        foreach (TarotComponent component in m_tarotList)
        {
            component.UpdateMultiAttr();
        }
    }

    /// <summary>
    /// Enables the card after the one that just flipped; after index 2 the target is 3, which the
    /// loop never reaches, so nothing happens.
    /// </summary>
    public void SetNextOpen(int index)
    {
        index++;
        for (int i = 0; i < 3; ++i)
        {
            if (i == index)
            {
                m_tarotList[i].SetCanOpen(true);                
                break;
            }
        }
    }

    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            // Blurs the orthographic UI camera behind the panel; Close removes the effect through
            // CloseEffect.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f), 8);
        }
    }
 
    public override void Close(CButton source = null)
    {
        // Components are torn down after the base close, the same way as before a redraw.
        base.Close(source);

        foreach (TarotComponent component in m_tarotList)
        {
            component.Close();
        }
        m_tarotList.Clear();
        m_dynamicComponent.ClearItem();

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(this.panel, "(Label)title", 2500001);
        Common.SetStaticLabel(this.panel, "(Label)refresh", 2500002);
    }

    public override void Update()
    {
        base.Update();
        if (lab_resetTime != null)
        {
            // The text is rebuilt every frame from the timer's remaining time.
            int nTime = SingletonObject<CTimerManager>.GetInst().GetTarotLeftTime();
            lab_resetTime.Text = Common.GetText(2500022) + Common.TimeToString(nTime);
        }
    }

    
}
