/*
 * One slot in the shop grid. The constructor adds a "component_fuwenshopitem" panel to the given
 * dynamic component and picks out its name label, frame sprite, icon and background textures, and
 * press button. SetItemInfo fills the slot from an ItemData, or shows a grayed placeholder for
 * null, and adds a particle effect when asked. Holding the button opens the item tip for the
 * stored data, and letting go closes the three tip mediators. m_itemData is the state that
 * SetItemInfo and the press handler share.
 */
using UnityEngine;

public class FuwenShopComponent
{
    private CLabel lab_itemName;                //物品名字
    private CSprite spr_quality;                //物品背景
    private CUITexture tex_itemIcon;            //物品icon
    private CUITexture tex_qualityBg;           //品质背景图
    private CButton btn_item;                   //详情按钮
    private ItemData m_itemData;                //物品数据
    private CPanel m_panel;
    private BaseMediator m_parentMediator;

    public FuwenShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
    {
        m_parentMediator = parentMediator;
        m_panel = parentComponent.AddItem("component_fuwenshopitem", true);

        lab_itemName = m_panel.GetElementBase("(Label)name", true) as CLabel;
        spr_quality = m_panel.GetElementBase("(Sprite)cardframe", true) as CSprite;
        tex_qualityBg = m_panel.GetElementBase("(Texture)cardbg", true) as CUITexture;
        tex_itemIcon = m_panel.GetElementBase("(Texture)icon", true) as CUITexture;
        btn_item = m_panel.GetElementBase("(Button)shopitem", true) as CButton;
        // The same handler receives both press and release, so one delegate opens and closes the
        // tip.
        btn_item.SetDurationPressDelegate(OnItemPress);
        btn_item.PressTime = 0.2f;
        btn_item.IntervalTime = 10000;
               
    }

    public void SetItemInfo(ItemData data, bool bSame)
    {
        m_itemData = data;
        ItemContent content = null;
        // If the ID has no static entry, the name, icon and grayscale keep whatever the previous
        // call set, while the frame and particle below are still updated.
        if (data != null)
        {
            content = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (content != null)
            {
                lab_itemName.Text = Common.GetText(content.Name);
                UITool.LoadIconTexture(tex_itemIcon,content.m_icon, eResType.ItemOrEquip);
                tex_itemIcon.SetGrayscale(false);
                spr_quality.SetGrayscale(false);
                tex_qualityBg.SetGrayscale(false);
            }
        }
        else
        {
            lab_itemName.Text = string.Empty;
            UITool.LoadIconTexture(tex_itemIcon, "red_2", eResType.ItemOrEquip);
            tex_itemIcon.SetGrayscale(true);
            spr_quality.SetGrayscale(true);
            tex_qualityBg.SetGrayscale(true);

        }
        // Frame and background always use entry 0 of the tables, for real items and empty slots
        // alike.
        spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[0];
        UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[0], eResType.Public);

        // Releasing first means the effect shows only when this call passes bSame true. A later
        // call with false removes it.
        btn_item.ReleaceParticle(eObjectDestroyType.Memory);
        if (bSame)
        {
            btn_item.CreateParticle(10001203, OnLoadEffect);

        }
    }

    void OnLoadEffect(params object[] args)
    {
        if (btn_item.EffectObj != null && btn_item.EffectObj.EffectObj != null)
        {
            btn_item.EffectObj.EffectObj.transform.localScale = new UnityEngine.Vector3(3.98f, 4.85f, 0f);
            UIParticleRenderQuquq particle = btn_item.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particle == null)
            {
                particle = btn_item.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            // The particle depth is one above the button, tied to the button's depth, and the
            // scale is applied once the effect has loaded.
            particle.Depth = btn_item.Depth + 1;
        }
    }
    void OnItemPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            // An empty slot ignores the press, but its release still closes the tips.
            if (m_itemData != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
            }
            
        }
        else
        {
            // All three tip mediators are closed on release, whichever of them was opened.
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }
}
