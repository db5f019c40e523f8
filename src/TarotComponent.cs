/*
 * Drives one card in the tarot row. The card is created at x = 1024 and then shown either face up
 * in place (SetTarotInfo, SetAttr, SetPosition) or face down with a slide-in tween
 * (SetBackground). Clicking a face-down card rotates it edge-on, swaps in the face, rotates it
 * back, builds the attribute rows and tells the mediator to refresh the multipliers and enable the
 * next card. The flip marks the card open and works out group multipliers by writing into the
 * TarotData entries, which are shared objects in the list held by the mediator and
 * AvatarDataManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class TarotComponent
{
    private CLabel         label_name;
    private CUITexture     tex_icon;
    private CSprite        spr_side;
    private CButton        btn_item;
    private CDynamicComponent m_attrComponent;
    List<TarotAttrComponent> m_attrList = new List<TarotAttrComponent>();
    private int               m_nTarotID;
    private CLabel            label_open;
    private int m_index;
    private CPanel m_panel;
    /// <summary>
    /// Clicks are accepted only while this is true. It becomes true only when the slide-in ends,
    /// and the flip sets it back to false, so face-up cards placed by SetPosition never react.
    /// </summary>
    private bool m_tweenPositionFinished;
    /// <summary>
    /// The same list object that the mediator read from AvatarDataManager, holding every card's
    /// entries, not just this card's.
    /// </summary>
    private List<TarotData> m_tarotList;
    private TarotMediator m_parentMediator;

    public TarotComponent(TarotMediator mediator, CDynamicComponent tarotComponent, int index, int nTarotID, List<TarotData> tarotList)
    {
        // The start x of 1024 is the same point that the slide-in tween in SetBackground starts
        // from.
        m_panel = tarotComponent.AddItem("component_tarot", true);
        m_panel.ElementObj.transform.localPosition = new Vector3(1024f, 0f, 0f);

        label_name = m_panel.GetElementBase("(Label)name") as CLabel;
        tex_icon = m_panel.GetElementBase("(Texture)cardbg") as CUITexture;
        spr_side = m_panel.GetElementBase("(Sprite)side") as CSprite;
        label_open = m_panel.GetElementBase("(Label)open") as CLabel;
        // Whether this label is active also serves as the "may be flipped" flag in OnClickItem.
        label_open.Text = Common.GetText(2500017);
        m_attrComponent = m_panel.GetElementBase("(DynamicComponent2)attrcomponent") as CDynamicComponent;

        btn_item = m_panel.GetElementBase("(Button)tarotitem") as CButton;
        btn_item.SetClickDelegate(this.OnClickItem);

        m_nTarotID = nTarotID;
        m_index = index;

        m_tarotList = tarotList;

        m_tweenPositionFinished = false;
        m_parentMediator = mediator;
    }

    /// <summary>
    /// Builds one attribute row for each shared entry whose ID matches this card, then applies any
    /// multiplier. Rows are added to m_attrList, which UpdateMultiAttr uses to refresh them.
    /// </summary>
    public void SetAttr()
    {
        if (m_attrComponent==null)
        {
            return;
        }
        m_attrComponent.ClearItem();

        foreach (TarotData data in m_tarotList)
        {
            if (data.TarotID== m_nTarotID)
            {
                TarotAttrComponent component = new TarotAttrComponent(m_attrComponent, data);
                m_attrList.Add(component);
            }
        }

        m_attrComponent.RepositionNow();

        UpdateMultiAttr();
    }

    /// <summary>
    /// When any entry of this card has a multiplier above 1, every row is re-rendered so the
    /// multiplied values show, and the card particle is attached.
    /// </summary>
    public void UpdateMultiAttr()
    {
        // Face-down cards have no rows yet, so they show neither multiplied text nor the particle.
        if (m_attrList.Count == 0)
        {
            return;
        }

        bool bEffect = false;
        foreach (TarotData data in m_tarotList)
        {
            if (data.Multiple>1 && data.TarotID==m_nTarotID)
            {
                bEffect = true;
            }
        }
        if (bEffect)
        {
            foreach (TarotAttrComponent component in m_attrList)
            {
                component.SetAttr();
            }
            // An existing particle is released first, so repeated calls from the mediator replace
            // the effect rather than stack a second one.
            if (tex_icon.EffectObj != null && null != tex_icon.EffectObj.EffectObj)
            {
                tex_icon.ReleaceParticle();
            }
            tex_icon.CreateParticle(10002710u, OnLoadEffect);
        }
    }

    /// <summary>
    /// Runs once the particle loads. It stretches the particle over the card and gives its
    /// UIParticleRenderQuquq a depth one above the card texture.
    /// </summary>
    private void OnLoadEffect(params object[] args)
    {
        if (tex_icon.EffectObj != null && null != tex_icon.EffectObj.EffectObj)
        {

            tex_icon.EffectObj.EffectObj.transform.localScale = new Vector3(0.98f, 1.21f, 0f);

            UIParticleRenderQuquq r_uedQuquq = tex_icon.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (r_uedQuquq == null)
            {
                r_uedQuquq = tex_icon.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }

            r_uedQuquq.Depth = tex_icon.Depth + 1;
        }
    }

    public void SetTarotInfo()
    {
        TarotContent data = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (data == null)
        {
            return;
        }
        // Cards with CardGroup below 100 add a tag after the name: red text for inverted cards,
        // green text otherwise. Cards in groups of 100 or more show only the name.
        if (data.CardGroup < 100)
        {
            if (data.Isinvert)
            {
                label_name.Text = Common.GetText(data.Name) + "([ff2222]" + Common.GetText(2500004) + "[-])";
            }
            else
            {
                label_name.Text = Common.GetText(data.Name) + "([22ff22]" + Common.GetText(2500003) + "[-])";
            }
        }
        else
        {
            label_name.Text = Common.GetText(data.Name);
        }
        
        label_open.SetActive(false);
        spr_side.SetActive(true);
        UITool.LoadIconTexture(tex_icon, data.Icon, eResType.Tarot);

        // Inverted cards show their icon upside down through a y scale of -1; the else branch
        // resets the scale, because the same texture element is reused.
        if (data.Isinvert)
        {
            tex_icon.ElementObj.transform.localScale = new Vector3(1f, -1f, 1f);
        }
        else
        {
            tex_icon.ElementObj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Shows the card face down and slides it into its slot over 0.6 s with a stagger. For index 2
    /// the card moves from x = 1024 to x = 620 after a 0.4 s delay.
    /// </summary>
    public void SetBackground(bool bOpen)
    {
        UITool.LoadIconTexture(tex_icon, "floor_card_back", eResType.Public);
        spr_side.SetActive(false);
        label_name.Text = string.Empty;
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        SetCanOpen(bOpen);


        m_panel.ElementObj.transform.localPosition = new Vector3(1024f, 0f, 0f);
        tex_icon.ElementObj.transform.localScale = Vector3.one;

        TweenPosition begin = TweenPosition.Begin(m_panel.ElementObj, 0.6f, new Vector3(m_index * 310, 0f, 0f));
        begin.from          = new Vector3(1024f, 0f, 0f);
        begin.delay         = m_index * 0.2f;
        begin.method        = UITweener.Method.EaseIn;
        begin.ignoreTimeScale = false;
        begin.animationCurve  = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        // The end of the slide is what enables clicks and starts the bob.
        begin.onFinished.Add(new EventDelegate(OnTweenFinished));

        TarotContent data = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (data != null)
        {
            // Preloads the face icon that SetTarotInfo loads after the flip.
            UITool.PreloadIconTexture(data.Icon, eResType.Tarot);
        }
    }

    /// <summary>
    /// Places a face-up card in its slot at once, with no slide, and starts the bob.
    /// </summary>
    public void SetPosition()
    {
        m_panel.ElementObj.transform.localPosition = new Vector3(m_index * 310, 0f, 0f);
        PingPong();
    }

    void OnTweenFinished()
    {
        m_tweenPositionFinished = true;
        PingPong();
    }

    /// <summary>
    /// Bobs the card 8 units down and back over 2 s. The delay of m_index * 0.5 s puts the three
    /// cards out of step.
    /// </summary>
    private void PingPong()
    {
        TweenPosition tweenpos = TweenPosition.Begin(m_panel.ElementObj, 2f, m_panel.ElementObj.transform.localPosition - (Vector3.up * 8f));
        tweenpos.delay = m_index * 0.5f;
        tweenpos.method = UITweener.Method.EaseIn;
        tweenpos.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        tweenpos.style = UITweener.Style.PingPong;
    }

    void OnClickItem(CButton button)
    {
        if (m_tweenPositionFinished==false)
        {
            return;
        }
        if (label_open.IsActive()==false)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2500039), Color.red);
            return;
        }
        // First half of the flip: turn to 90 degrees, where the card is edge-on.
        // OnRotationFinished swaps in the face there.
        TweenRotation begin = TweenRotation.Begin(this.m_panel.ElementObj, 0.3f, Quaternion.Euler(new Vector3(0f, 90.0f, 0f)));
        begin.from          = Vector3.zero;
        begin.method        = UITweener.Method.Linear;
        begin.onFinished.Add(new EventDelegate(this.OnRotationFinished));
        m_tweenPositionFinished = false;

        TarotContent data = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (data == null)
        {
            return;
        }
        // Among cards in groups of 100 or more, all opened entries in this card's group are
        // collected, counting this card, which was just marked. If 3 distinct IDs are open, every
        // one of those entries gets Multiple 3; if 2, Multiple 2; a single open ID leaves Multiple
        // unchanged. Example: cards A and B of group 105 are opened, so tmpIDs is [A, B], and
        // every entry of A and B gets 2.
        List<TarotData> tmpList = new List<TarotData>();
        List<int> tmpIDs = new List<int>();
        foreach (TarotData tData in m_tarotList)
        {
            if (tData.TarotID==m_nTarotID)
            {
                tData.IsOpen = 1;
            }

            TarotContent content = HolderManager.m_TarotHolder.GetStaticInfo(tData.TarotID);
            if (content!=null)
            {
                if (content.CardGroup==data.CardGroup && content.CardGroup>= 100)
                {
                    if (tData.IsOpen==1)
                    {
                        tmpList.Add(tData);
                        if (!tmpIDs.Contains(tData.TarotID))
                        {
                            tmpIDs.Add(tData.TarotID);
                        }
                    }
                }
            }
        }

        foreach (TarotData tData in tmpList)
        {
            if (tmpIDs.Count==3)
            {
                tData.Multiple = 3;
            }
            else if (tmpIDs.Count == 2)
            {
                tData.Multiple = 2;
            }
        }

        // Hands the changed IsOpen and Multiple values to AvatarDataManager after they are written
        // into the shared entries.
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
    }

    private void OnRotationFinished()
    {
        TweenRotation begin = TweenRotation.Begin(this.m_panel.ElementObj, 0.3f, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
        begin.from          = new Vector3(0f, 90f, 0f);
        begin.method        = UITweener.Method.Linear;
        // The face is swapped in while the card is edge-on, so the change is hidden by the
        // rotation back from 90 to 0.
        SetTarotInfo();
        begin.onFinished.Add(new EventDelegate(this.OnRotation2Finished));
    }

    private void OnRotation2Finished()
    {
        // Runs only after the flip ends: rows appear, every card re-checks its multiplier so
        // earlier cards of the same group update, and the next card gets its prompt.
        SetAttr();
        m_parentMediator.UpdateMultiAttr();
        m_parentMediator.SetNextOpen(this.m_index);   
    }

    public void SetCanOpen(bool bOpen)
    {
        if (bOpen)
        {
            label_open.SetActive(true);
            // Pulses the prompt's alpha between 1 and 0 over 1 s, back and forth.
            TweenAlpha begin = TweenAlpha.Begin(label_open.ElementObj, 1f, 0.0f);
            begin.from       = 1f;
            begin.method     = UITweener.Method.Linear;
            begin.style      = UITweener.Style.PingPong;
        }
        else
        {
            label_open.SetActive(false);
        }
    }

    /// <summary>
    /// Releases what this card owns: its attribute rows, its icon texture and its particle. The
    /// mediator clears the panel item itself.
    /// </summary>
    public void Close()
    {
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        m_attrList.Clear();

        TarotContent data = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (null != data)
        {
            UITool.ReleaseTexture(data.Icon, eResType.Tarot);
        }

        if (tex_icon.EffectObj != null)
        {
            tex_icon.EffectObj.Release();
        }
    }
    
}
