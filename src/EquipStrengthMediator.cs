/*
 * Runs the equipment strengthening panel. Each UpdatePanel call blurs the UI camera and rebuilds
 * three EquipStrengthComponent entries inside one dynamic list, in the order Switch, Hole, Jewel.
 * Close closes those entries, empties the list and removes the blur, and the back button closes
 * this panel and opens HomeMainMediator.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipStrengthMediator : ResourceMediator
{
    private CButton btn_back;
    private CUITexture tex_bg;
    private CDynamicComponent m_equipStrengComponent;
    /// <summary>
    /// Entries created by UpdatePanel, kept so that Close can call Close on each one.
    /// </summary>
    private List<EquipStrengthComponent> m_equipStrengList = new List<EquipStrengthComponent>();

    public EquipStrengthMediator()
        : base("panel_ui_equipstrength", true, true, new string[] { "component_equipstrength" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_equipStrengComponent = panel.GetElementBase("(DynamicComponent)equipstrength") as CDynamicComponent;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)title", 3500001);
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);

        // Each entry is closed before the list is cleared, because after Clear they can no longer
        // be reached.
        for(int i = 0; i < m_equipStrengList.Count;i++)
        {
            m_equipStrengList[i].Close();
        }
        m_equipStrengList.Clear();

        m_equipStrengComponent.ClearItem();

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null);
    }

    private void OnClickBack(CButton button = null)
    {
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        // The blur is only added when the camera exists; Close removes it with CloseEffect.
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f), 8);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);

        OpenEffect();
        // Clearing first keeps repeated UpdatePanel calls from adding a second set of three items.
        m_equipStrengComponent.ClearItem();
        m_equipStrengList.Clear();
        EquipStrengthComponent item = new EquipStrengthComponent(m_equipStrengComponent, eEquipStrengthType.Switch);
        m_equipStrengList.Add(item);
        item = new EquipStrengthComponent(m_equipStrengComponent, eEquipStrengthType.Hole);
        m_equipStrengList.Add(item);
        item = new EquipStrengthComponent(m_equipStrengComponent, eEquipStrengthType.Jewel);
        m_equipStrengList.Add(item);
        // Called once after all three items are added, so the layout covers the whole set.
        m_equipStrengComponent.RepositionNow(true);
    }
}
