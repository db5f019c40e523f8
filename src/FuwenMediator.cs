/**
 * @brief 符文系统主界面
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rune screen. AddEvent wires the back button and a scroll view over the rune rows. Each
/// UpdatePanel loads the background, starts a blur and rebuilds the rows.
/// </summary>
public class FuwenMediator : BaseMediator
{
    //返回按钮
    private CButton btn_back;
    //背景图片
    private CUITexture tex_bg;
    private CDynamicComponent m_fuwenComponent;
    private CUIScrollView m_scrollview;

    /// <summary>
    /// Row components built by InitData and passed to the scroll view; the list is cleared and
    /// rebuilt on each refresh.
    /// </summary>
    List<FuwenComponent> m_fuwenList = new List<FuwenComponent>();

    public FuwenMediator():
        base("panel_ui_fuwen", new string[] { "component_fuwen_record" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_fuwenComponent = panel.GetElementBase("(DynamicComponent)fuwencomponent") as CDynamicComponent;
        // The scroll view sits on the parent of the row container and is added there when the
        // prefab lacks one.
        m_scrollview = m_fuwenComponent.ElementObj.transform.parent.GetComponent<CUIScrollView>();
        if (null == m_scrollview)
        {
            m_scrollview = m_fuwenComponent.ElementObj.transform.parent.gameObject.AddComponent<CUIScrollView>();
        }
        // When the center/drag area has a UIDragScrollView, it is bound to the same scroll view so
        // that dragging the empty area also scrolls the list.
        GameObject dragObj = panel.FindChild("center/drag");
        if (dragObj != null)
        {
            UIDragScrollView uiDrag = dragObj.GetComponent<UIDragScrollView>();
            if (uiDrag != null)
            {
                uiDrag.scrollView = m_scrollview;
            }
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 5500006);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
        OpenEffect();
        InitData();
   }

    private void InitData()
    {
        m_fuwenList.Clear();
        m_fuwenComponent.ClearItem();
        Dictionary<int, FuwenContent> dicFuwen = HolderManager.m_FuwenHolder.GetDict();
        // At most ten rows are built, or fewer when the table holds fewer runes. Init also
        // receives the total rune count and the grid cell height.
        int showFuwenCount = 10;
        for (int i = 0; i < showFuwenCount; ++i)
        {
            if (i >= dicFuwen.Count)
            {
                break;
            }
            FuwenComponent com = new FuwenComponent(this, m_fuwenComponent, i, m_scrollview);
            m_fuwenList.Add(com);
        }

        m_scrollview.ResetPosition();
        m_scrollview.Init(m_fuwenList, showFuwenCount, dicFuwen.Count, (int)m_fuwenComponent.CDynamicUIGrid.cellHeight, m_fuwenComponent.ElementObj.transform);
        m_fuwenComponent.RepositionNow();
    }

    public override void OpenEffect()
    {
        // The blur applies to the OrthographicTwo UI camera and only when that camera exists.
        Camera blurCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicTwo);
        if (null != blurCamera)
        {
            ImageEffectParamFastBlur makeParam = new ImageEffectParamFastBlur(blurCamera, 1, 3.0f, 0.25f);
            ImageEffectManager mgr = SingletonObject<ImageEffectManager>.GetInst();
            mgr.CreateImageEffect(makeParam, 24);
        }
    }

    public override void  Close(CButton source = null)
    {
        base.Close(source);

        // Closing removes the blur and asks PlayerInfoMediator to apply its own effect again.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        SingletonObject<PlayerInfoMediator>.GetInst().OpenEffect();
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
    }
}
