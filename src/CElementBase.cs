/*
 * Base of the wrappers around one NGUI element of a panel (a GameObject named "(Type)name"). It
 * keeps the element object and its panel, shows and hides it, moves it, carries a free Index
 * string for the screen's own use, and hosts one UI particle effect on the element. Elements that
 * take taps get a CElementEvent behaviour, which turns the OnClick and OnPress messages sent to
 * the element object into the delegates the screen set.
 */
using UnityEngine;

public class CElementBase
{
    protected GameObject m_elementObj;
    protected CPanel m_parentPanel;
    protected string m_elementName;
    protected string m_index = string.Empty;
    protected CUIEffectLoading m_effectLoading;
    protected CElementEvent m_event;
    protected UITweenControl<TweenAlpha> m_tweenAlpha;
    protected UITweenControl<TweenScale> m_tweenScale;
    private System.Action<bool> m_durationPress;

    // Events stay off while EnabledEvent(false) or Enabled = false is in force.
    protected bool m_bEventEnabled = true;
    protected float m_pressTime = 0.5f;
    protected float m_intervalTime = 10000f;
    protected bool m_bGrayscale;
    protected Color m_normalColor = Color.white;

    public CElementBase(CPanel parentPanel, GameObject elementObj)
    {
        m_parentPanel = parentPanel;
        m_elementObj = elementObj;
        m_elementName = elementObj != null ? elementObj.name : string.Empty;
    }

    public GameObject ElementObj
    {
        get { return m_elementObj; }
    }

    public CPanel ParentPanel
    {
        get { return m_parentPanel; }
    }

    public string ElementName
    {
        get { return m_elementName; }
    }

    public string Index
    {
        get { return m_index; }
        set { m_index = value; }
    }

    public virtual void SetActive(bool bActive)
    {
        if (m_elementObj != null && m_elementObj.activeSelf != bActive)
        {
            m_elementObj.SetActive(bActive);
        }
    }

    public bool IsActive()
    {
        return m_elementObj != null && m_elementObj.activeSelf;
    }

    public Vector3 LocalPosition
    {
        get { return m_elementObj != null ? m_elementObj.transform.localPosition : Vector3.zero; }
        set { if (m_elementObj != null) m_elementObj.transform.localPosition = value; }
    }

    public Vector3 LocalScale
    {
        get { return m_elementObj != null ? m_elementObj.transform.localScale : Vector3.one; }
        set { if (m_elementObj != null) m_elementObj.transform.localScale = value; }
    }

    /// <summary>
    /// The NGUI widget that draws the element; the wrappers answer with their own widget type.
    /// </summary>
    protected virtual UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIWidget>() : null; }
    }

    /// <summary>
    /// The caption of a button or toggle: the first label on or below the element.
    /// </summary>
    protected UILabel ChildLabel
    {
        get { return m_elementObj != null ? m_elementObj.GetComponentInChildren<UILabel>(true) : null; }
    }

    protected static string GetText(UILabel label)
    {
        return label != null ? label.text : string.Empty;
    }

    protected static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    /// <summary>
    /// Draw depth of the element's widget (0 when it has none).
    /// </summary>
    public virtual int Depth
    {
        get
        {
            UIWidget widget = Widget;
            return widget != null ? widget.depth : 0;
        }
        set
        {
            UIWidget widget = Widget;
            if (widget != null)
            {
                widget.depth = value;
            }
        }
    }

    /// <summary>
    /// The UI particle effect last created on this element, or null.
    /// </summary>
    public CUIEffectLoading EffectObj
    {
        get { return m_effectLoading; }
    }

    /// <summary>
    /// Loads the UI effect particleID (UIEffectHolder) under the element, replacing the one that
    /// is there; callback gets args once the effect object exists.
    /// </summary>
    public void CreateParticle(uint particleID, CUIEffectLoading.EffectLoadCompleteDelegate callback = null, params object[] args)
    {
        ReleaceParticle(eObjectDestroyType.Memory);
        m_effectLoading = new CUIEffectLoading(particleID, m_elementObj, callback, args);
        m_effectLoading.LoadUIEffect();
    }

    public void ReleaceParticle(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
    {
        if (m_effectLoading != null)
        {
            m_effectLoading.Release(destroyType);
            m_effectLoading = null;
        }
    }

    public void SetGrayscale(bool bGray)
    {
        UIWidget widget = Widget;
        if (widget == null)
        {
            m_bGrayscale = bGray;
            return;
        }
        if (bGray && !m_bGrayscale)
        {
            m_normalColor = widget.color;
            widget.color = new Color(0.5f, 0.5f, 0.5f, m_normalColor.a);
        }
        else if (!bGray && m_bGrayscale)
        {
            widget.color = m_normalColor;
        }
        m_bGrayscale = bGray;
    }

    public UITweenControl<TweenAlpha> GetTweenAlpha()
    {
        if (m_tweenAlpha == null)
        {
            m_tweenAlpha = new UITweenControl<TweenAlpha>();
            m_tweenAlpha.AddTweener(m_elementObj);
        }
        return m_tweenAlpha;
    }

    public UITweenControl<TweenScale> GetTweenScale()
    {
        if (m_tweenScale == null)
        {
            m_tweenScale = new UITweenControl<TweenScale>();
            m_tweenScale.AddTweener(m_elementObj);
        }
        return m_tweenScale;
    }

    /// <summary>
    /// Turns the element's tap and press events on or off (its collider follows).
    /// </summary>
    public void EnabledEvent(bool bEnable = true)
    {
        m_bEventEnabled = bEnable;
        if (m_elementObj != null)
        {
            BoxCollider collider = m_elementObj.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.enabled = bEnable;
            }
        }
    }

    /// <summary>
    /// True when a tap on the element reaches its delegates: the element is shown, its events
    /// are on and the UI is not locked.
    /// </summary>
    public virtual bool CanReceiveEvent()
    {
        if (m_elementObj == null || !m_elementObj.activeInHierarchy || !m_bEventEnabled)
        {
            return false;
        }
        return !SingletonObject<UIManager>.GetInst().IsLocked;
    }

    /// <summary>
    /// Adds the event behaviour to the element object (once).
    /// </summary>
    protected CElementEvent HookEvent()
    {
        if (m_event == null && m_elementObj != null)
        {
            m_event = m_elementObj.GetComponent<CElementEvent>();
            if (m_event == null)
            {
                m_event = m_elementObj.AddComponent<CElementEvent>();
            }
            m_event.Owner = this;
        }
        return m_event;
    }

    /// <summary>
    /// A tap on the element (sent by CElementEvent).
    /// </summary>
    public virtual void OnElementClick()
    {
    }

    /// <summary>
    /// Where a held press goes (null: the element reports no long presses).
    /// </summary>
    protected void SetDurationPress(System.Action<bool> durationPress)
    {
        m_durationPress = durationPress;
    }

    /// <summary>
    /// A press held for PressTime, repeated every IntervalTime (pressed = true), and its release
    /// (pressed = false), sent by CElementEvent.
    /// </summary>
    public void OnElementDurationPress(bool pressed)
    {
        if (m_durationPress != null)
        {
            m_durationPress(pressed);
        }
    }

    /// <summary>
    /// Seconds a press must be held before the press delegate fires.
    /// </summary>
    public float PressTime
    {
        get { return m_pressTime; }
        set { m_pressTime = value; }
    }

    /// <summary>
    /// Seconds between repeated press calls while the press is held.
    /// </summary>
    public float IntervalTime
    {
        get { return m_intervalTime; }
        set { m_intervalTime = value; }
    }

    /// <summary>
    /// True when the element reports long presses, so CElementEvent times them.
    /// </summary>
    public bool HasDurationPress()
    {
        return m_durationPress != null;
    }
}
