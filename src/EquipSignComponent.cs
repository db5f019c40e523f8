/*
 * A day's reward that is one piece of equipment, shown with its name, icon, quality frame and
 * background. Init fills the display from entry 0 (equipment ID) and entry 1 (quality) of the
 * reward list. A held press shows an item tip and releasing it closes the tips. A click in CanSign
 * state creates the equipment at the player's level, adds it, saves the signed flag and refreshes
 * the state.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 装备签到
 * */
public class EquipSignComponent : BaseSign
{
    private CLabel lab_name = null;
    private CButton btn_item = null;
    private CUITexture tex_icon = null;
    private CUITexture tex_bg = null;
    private CLabel lab_count = null;
    private CSprite spr_frame = null;

    public EquipSignComponent(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
        : base(panel, state, byDay, itemList)
    {
        btn_item = panel.GetElementBase("(Button)sign", true) as CButton;
        btn_item.SetClickDelegate(OnClickSign, 0, false, true);
        // OnAwardPress is driven by the press-and-hold callback rather than by the click, so a
        // short tap still goes to OnClickSign.
        btn_item.SetDurationPressDelegate(OnAwardPress);
        btn_item.IntervalTime = 10000;
        btn_item.PressTime = 0.2f;
        spr_frame = panel.GetElementBase("(Sprite)frame", true) as CSprite;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        tex_icon = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        tex_bg = panel.GetElementBase("(Texture)background", true) as CUITexture;
        lab_count = panel.GetElementBase("(Label)count", true) as CLabel;

        Init();
    }

    protected override void Init()
    {
        base.Init();
        // The display is filled only when the ID divided by 10000000 equals 3 and static data
        // exists; otherwise the labels and textures stay as the prefab set them.
        if (m_itemList[0] / 10000000 == (int)eGoodsType.Equip)
        {
            EquipContent data = HolderManager.m_EquipHolder.GetStaticInfo(m_itemList[0]);
            if (null != data)
            {
                lab_name.Text = Common.GetText(data.Name);
                // Quality is 1-based against the frame and background tables: quality 1 uses index
                // 0, and 0 or below is clamped to 0 instead of indexing -1.
                int index = m_itemList[1] - 1;
                if (index < 0)
                {
                    index = 0;
                }
                UITool.LoadSprite(spr_frame, "atlas_ui_singlegame", DEFINE.ITEM_FRAME_NAME[index], false, false);
                UITool.LoadIconTexture(tex_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[index], eResType.Public);
                UITool.LoadIconTexture(tex_icon, data.ModelLoader.Icon, eResType.ItemOrEquip);
                lab_count.Text = "X 1";
            }
        }
        UpdateState();
    }

    private void OnAwardPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            // A throwaway ItemData built only to feed the tip; nothing here adds it to the
            // inventory.
            ItemData item = new ItemData(string.Empty);
            item.ItemID = m_itemList[0];
            item.Num = 1;
            item.Quality = (byte)m_itemList[1];
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(item, true);
        }
        else
        {
            // Release closes the centre tip and both side tips.
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
       
    }

    private void OnClickSign(CButton button)
    {
        switch (m_state)
        {
            case eSignInState.CanSign:
                {
                    if (m_itemList.Count >= 2)
                    {
                        //装备直接给
                        if (m_itemList[0] / 10000000 == (int)eGoodsType.Equip)
                        {
                            int currLevle = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
                            // The base of 1 piece is scaled by the rune bonus in ten-thousandths
                            // and truncated: an effect of 5000 gives 1.5, so 1 piece, and 10000
                            // gives 2 pieces.
                            int nCount = (int)(1 * (1 + SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SignAwardAdd) / 10000.0f));
                            for (int i = 0; i < nCount; ++i )
                            {
                                // Each piece is created fresh at the player's current level with
                                // the quality from entry 1, shown in the award HUD and then added.
                                ItemData itemData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)m_itemList[1], m_itemList[0], currLevle);
                                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemData.ItemID, itemData.Quality, 1);
                                SingletonObject<ItemManager>.GetInst().AddEquip(itemData);
                            }
                            
                        }
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn = 1;
                        m_state = eSignInState.Signed;
                    }
                }
                break;
        }

        UpdateState();
    }

    protected override void UpdateState()
    {
        base.UpdateState();
    }
}
