/*
 * A shared base for gift purchase panels. AddEvent looks up the back and pay buttons, two textures
 * and three title labels on the panel, and wires the two button clicks. UpdatePanel opens a blur
 * on the perspective camera, loads the title and background textures, and rebuilds the pay
 * button's particle effect. Back closes the panel, and Close always shuts the FastBlur effect. Pay
 * does nothing here and is left for subclasses. The protected fields are only filled in AddEvent,
 * so subclasses must call base.AddEvent before they touch them.
 */
using System;
using UnityEngine;

public class BaseGiftMediator : BaseMediator
{
    protected CButton btn_back;
    protected CButton btn_pay;
    protected CUITexture tex_title;
    protected CUITexture tex_avatar;
    /// <summary>
    /// The three title labels are left empty here; subclasses write their gift-specific text and
    /// price into them.
    /// </summary>
    protected CLabel lab_title1;
    protected CLabel lab_title2;
    protected CLabel lab_title3;

    public BaseGiftMediator(string name, string[] components = null)
        : base(name, components)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack, 0, false);

        tex_title = panel.GetElementBase("(Texture)gifttitle", true) as CUITexture;
        tex_avatar = panel.GetElementBase("(Texture)bg", true) as CUITexture;

        btn_pay = panel.GetElementBase("(Button)pay", true) as CButton;
        btn_pay.SetClickDelegate(OnClickPay, 0, false);

        lab_title1 = panel.GetElementBase("(Label)title1", true) as CLabel;
        lab_title2 = panel.GetElementBase("(Label)title2", true) as CLabel;
        lab_title3 = panel.GetElementBase("(Label)title3", true) as CLabel;
    }

    protected virtual void OnClickBack(CButton button)
    {
        Close();
    }

    /// <summary>
    /// Empty by design of the base class; each subclass overrides it to start its own payment.
    /// </summary>
    protected virtual void OnClickPay(CButton button)
    {
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        OpenEffect();

        UITool.LoadIconTexture(tex_title, "floor_firstgift", eResType.Public);
        UITool.LoadIconTexture(tex_avatar, "icon_copy_nvshen", eResType.Public);

        // The old particle is released before a new one is created, so repeated UpdatePanel calls
        // leave one effect on the pay button instead of stacking them.
        btn_pay.ReleaceParticle(eObjectDestroyType.Memory);

        btn_pay.CreateParticle(10001201, LoadEffectCompleted, null);

        btn_pay.Text = Common.GetText(4900019);
    }

    private void LoadEffectCompleted(params object[] args)
    {
        // The load finishes later, so every level of the effect object is checked first. If the
        // render component already exists it is reused rather than added twice.
        if (btn_pay != null && btn_pay.EffectObj != null && btn_pay.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq particle = btn_pay.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particle == null)
            {
                particle = btn_pay.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            particle.Depth = btn_pay.Depth-1;
            particle.enabled = true;
            btn_pay.EffectObj.EffectObj.transform.localScale = new UnityEngine.Vector3(1.76f,0.71f,1f);
        }

    }

    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.PerspectiveOne);
        // Without this camera no blur is created, but Close still asks ImageEffectManager to close
        // FastBlur.
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera), 19);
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

        // These names must match the two textures loaded in UpdatePanel, or the loaded textures
        // are not freed.
        UITool.ReleaseTexture("floor_firstgift", eResType.Public);
        UITool.ReleaseTexture("icon_copy_nvshen", eResType.Public);
    }
}
