/*
 * Base of the screens that show the player's gold and diamonds in their corner. The constructor
 * says which of the two the screen shows; every Open writes the current amounts, UIManager
 * rewrites them whenever they change, and a tap on either opens the recharge screen from this
 * screen. It also tweens a panel into place for screens that slide in.
 */
using UnityEngine;

public class ResourceMediator : BaseMediator
{
    protected CButton btn_gold;
    protected CButton btn_diamond;

    /// <summary>
    /// Where the screen sits, as fractions of the screen size, for StartTweenAnim.
    /// </summary>
    protected float xPercentage;
    protected float yPercentage;

    /// <summary>
    /// The layer a bag screen lifts a dragged item onto; set by the bag screens.
    /// </summary>
    protected Transform m_dragParent;

    private bool m_bShowGold;
    private bool m_bShowDiamond;
    private bool m_bTweenLock;

    public ResourceMediator(string panelName, bool bShowGold, bool bShowDiamond, params string[] components)
        : base(panelName, components)
    {
        m_bShowGold = bShowGold;
        m_bShowDiamond = bShowDiamond;
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_gold = panel.GetElementBase("(Button)gold", true) as CButton;
        if (btn_gold != null)
        {
            btn_gold.SetClickDelegate(OnClickGold);
        }
        btn_diamond = panel.GetElementBase("(Button)diamond", true) as CButton;
        if (btn_diamond != null)
        {
            btn_diamond.SetClickDelegate(OnClickDiamond);
        }
        SetGoldEnable(m_bShowGold);
        SetDiamondEnable(m_bShowDiamond);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (forverData != null)
        {
            SetGold(forverData.Gold);
            SetDiamond(forverData.Diamond);
        }
    }

    public void SetGold(int gold)
    {
        if (btn_gold != null)
        {
            btn_gold.Text = gold.ToString();
        }
    }

    public void SetDiamond(int diamond)
    {
        if (btn_diamond != null)
        {
            btn_diamond.Text = diamond.ToString();
        }
    }

    protected void SetGoldEnable(bool bEnable)
    {
        m_bShowGold = bEnable;
        if (btn_gold != null)
        {
            btn_gold.SetActive(bEnable);
        }
    }

    protected void SetDiamondEnable(bool bEnable)
    {
        m_bShowDiamond = bEnable;
        if (btn_diamond != null)
        {
            btn_diamond.SetActive(bEnable);
        }
    }

    protected virtual void OnClickGold(CButton button)
    {
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
    }

    protected virtual void OnClickDiamond(CButton button)
    {
        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(this);
    }

    /// <summary>
    /// Moves target to position and scale along curveType over half a second. With bLockEvent the
    /// UI takes no taps until the move ends; onFinished runs at the end.
    /// </summary>
    protected void StartTweenAnim(GameObject target, Vector3 position, Vector3 scale, AnimationCurveTool.CurveBaseType curveType, bool bLockEvent, EventDelegate.Callback onFinished)
    {
        if (target == null)
        {
            return;
        }
        TweenPosition tweenPosition = TweenPosition.Begin(target, 0.5f, position);
        tweenPosition.animationCurve = AnimationCurveTool.BaseCurve(curveType);
        TweenScale tweenScale = TweenScale.Begin(target, 0.5f, scale);
        tweenScale.animationCurve = AnimationCurveTool.BaseCurve(curveType);

        m_bTweenLock = bLockEvent;
        if (bLockEvent)
        {
            SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(true);
        }
        EventDelegate.Add(tweenPosition.onFinished, OnTweenAnimFinished, true);
        if (onFinished != null)
        {
            EventDelegate.Add(tweenPosition.onFinished, onFinished, true);
        }
    }

    private void OnTweenAnimFinished()
    {
        if (m_bTweenLock)
        {
            m_bTweenLock = false;
            SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
        }
    }

    /// <summary>
    /// The element elementName of item index (a number) of the dynamic component named component,
    /// or null; screens whose items are not plain grid items answer for themselves.
    /// </summary>
    public virtual CElementBase GetComponent(string component, string index, string elementName)
    {
        CDynamicComponent dynamicComponent = panel != null ? panel.GetElementBase(component) as CDynamicComponent : null;
        int itemIndex;
        if (dynamicComponent == null || !int.TryParse(index, out itemIndex))
        {
            return null;
        }
        if (itemIndex < 0 || itemIndex >= dynamicComponent.GetList().Count)
        {
            return null;
        }
        return dynamicComponent.GetList()[itemIndex].GetElementBase(elementName);
    }
}
