/*
 * Shows one material as an icon with a quality frame and an owned/needed count, and shows an item
 * tip while its button is held. The constructor stores the ID and the needed count, fills the
 * count through UpdateMaxNum, then loads the icon and quality art. IsEnough compares the two
 * counts.
 */
using System;

/// <summary>
/// 洗练材料。
/// </summary>
public class RemakeMaterial
{
    #region 成员变量
    // 物品图片
    private CUITexture tex_item;
    // 物品品质背景
    private CUITexture tex_qualityBg;
    // 物品数量
    private CLabel lab_num;
    // 物品品质
    private CSprite spr_quality;
    // tip显示
    private CButton btn_tip;
    #endregion

    #region 成员变量
    /// <summary>
    /// Owned quantity, read from ItemManager by UpdateMaxNum.
    /// </summary>
    private int m_maxNum;
    private int m_needNum;
    private int m_itemID;

    /// <summary>
    /// Item of quantity 1 that is shown in the tip; it is created only when the item's static entry
    /// exists.
    /// </summary>
    private ItemData m_itemData;
    #endregion

    public RemakeMaterial(CDynamicComponent parent, int itemID, int num)
    {
        CPanel item = parent.AddItem("component_xilian_material");
        tex_item = item.GetElementBase("(Texture)itemicon") as CUITexture;
        tex_qualityBg = item.GetElementBase("(Texture)qualitybg") as CUITexture;
        lab_num = item.GetElementBase("(Label)itemnumber") as CLabel;
        spr_quality = item.GetElementBase("(Sprite)itemqualityfloor") as CSprite;
        btn_tip = item.GetElementBase("(Button)tip") as CButton;
        btn_tip.SetDurationPressDelegate(OnMatPress);
        btn_tip.IntervalTime = 10000f;
        btn_tip.PressTime = 0.2f;

        m_itemID = itemID;
        m_needNum = num;
        // Run here so the count appears at once; call it again later to refresh the count.
        UpdateMaxNum();

        // 获取物品信息
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (content != null)
        {
            // 设置图标
            UITool.LoadIconTexture(tex_item, content.m_icon, eResType.ItemOrEquip, null, true);
            // 设置品质
            int idx = content.Quality - 1;
            // Quality is 1-based, and idx is clamped into the table: quality 0 gives -1, which
            // becomes 0, and a quality past the end of the table uses the last entry.
            if (idx >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
            {
                idx = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
            }
            if (idx <= 0)
            {
                idx = 0;
            }
            string quality = DEFINE.EQUIP_QULITY_ITEM_FROOL[idx];
            spr_quality.SetSprite(quality);
            UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[idx], eResType.Public);

            m_itemData = new ItemData(String.Empty);
            m_itemData.ItemID = m_itemID;
            m_itemData.Num = 1;
        }
    }

    #region OnMatPress
    private void OnMatPress(CButton button, bool pressed)
    {
        // Holding the button shows the tip; releasing it closes the tip and the left and right tip
        // panels.
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }
    #endregion

    #region 更新物品最大数量
    public void UpdateMaxNum()
    {
        m_maxNum = SingletonObject<ItemManager>.GetInst().GetItemNum(m_itemID);
        // Owned 3 against needed 5 gives "3/5" inside the ff2222 tag; an owned count of 5 or more
        // uses the 22ff22 tag.
        if (IsEnough())
        {
            lab_num.Text = "[22ff22]" + m_maxNum.ToString() + "/" + m_needNum.ToString() + "[-]";
        }
        else
        {
            lab_num.Text = "[ff2222]" + m_maxNum.ToString() + "/" + m_needNum.ToString() + "[-]";
        }
    }
    #endregion

    #region 数量是否足够
    public bool IsEnough()
    {
        // A need of 0 counts as enough whenever the owned count is 0 or more.
        return m_needNum <= m_maxNum;
    }
    #endregion
}
