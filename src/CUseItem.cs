/*
 * One quick-use item slot of the battle screen (the two potions). SetItemData shows the item's
 * icon and count (an empty slot is greyed); SetCD shows the cooldown shade and seconds and keeps
 * the item's own cooldown in step. A tap uses one item when it is off cooldown, then starts the
 * slot's 30 s timer and shows what is left.
 */
using UnityEngine;

public class CUseItem
{
    private const float ITEM_CD = 30f;

    private BattleInfoMediator m_mediator;
    private int m_nIndex;
    private CPanel m_panel;
    private CButton btn_item;
    private CUITexture tex_icon;
    private CLabel lab_num;
    private CSprite spr_cd;
    private CLabel lab_cd;
    private ItemData m_itemData = null;
    private int m_nItemID = 0;
    private float m_fCD = 0f;

    public CUseItem(BattleInfoMediator mediator, CDynamicComponent component, int index)
    {
        m_mediator = mediator;
        m_nIndex = index;
        m_panel = component.AddItem("component_useitem");
        btn_item = m_panel.GetElementBase("(Button)item") as CButton;
        btn_item.SetClickDelegate(OnClickItem);
        tex_icon = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        lab_num = m_panel.GetElementBase("(Label)num") as CLabel;
        spr_cd = m_panel.GetElementBase("(Sprite)cd") as CSprite;
        lab_cd = m_panel.GetElementBase("(Label)cdtime") as CLabel;
    }

    public void SetItemData(ItemData data)
    {
        m_itemData = data;
        if (data == null)
        {
            lab_num.Text = "0";
            tex_icon.SetGrayscale(true);
            return;
        }
        m_nItemID = data.ItemID;
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
        if (content != null)
        {
            UITool.LoadIconTexture(tex_icon, content.m_icon, eResType.ItemOrEquip, null, true);
        }
        tex_icon.SetGrayscale(false);
        lab_num.Text = data.Num.ToString();
    }

    public void SetCD(float fCD)
    {
        m_fCD = fCD > 0f ? fCD : 0f;
        if (m_itemData != null)
        {
            m_itemData.CD = m_fCD;
        }
        spr_cd.SetFillAmount(m_fCD / ITEM_CD);
        // Rounds up: 2.3 s left shows "3".
        lab_cd.Text = m_fCD > 0f ? ((int)m_fCD + 1).ToString() : string.Empty;
    }

    private void OnClickItem(CButton button)
    {
        if (m_itemData == null || m_fCD > 0f)
        {
            return;
        }
        if (SingletonObject<ItemManager>.GetInst().UseItem(m_itemData, 1))
        {
            m_mediator.SetItemTimer(m_nIndex);
            SetItemData(SingletonObject<ItemManager>.GetInst().FindItem(m_nItemID));
            SetCD(ITEM_CD);
        }
    }
}
