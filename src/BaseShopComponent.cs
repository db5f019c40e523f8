/*
 * Builds one offer slot of a shop screen and fills it from an ItemData. The constructor adds a
 * prefab instance to the parent dynamic component, caches its labels, textures and buttons, and
 * wires the buy click and the press-and-hold tip. SetItemInfo picks an equipment or an item lookup
 * from the ID's leading digit, and returns false for an empty slot so subclasses can skip pricing.
 * Subclasses add the price text and currency sprite after the base call and override OnClickBuy,
 * which does nothing here. m_itemData is the state that both the press handler and the subclasses'
 * buy handlers read.
 */
using UnityEngine;

public class BaseShopComponent
{
    protected CLabel lab_itemName;
    protected CLabel lab_level;
    protected CLabel lab_price;
    protected CSprite spr_quality;
    protected CUITexture tex_itemIcon;
    protected CUITexture tex_qualityBg;
    protected CButton btn_buy;
    protected CButton btn_item;
    protected CLabel lab_num;
    protected CSprite spr_money;
    /// <summary>
    /// Last data passed to SetItemInfo; it is null while the slot is empty, and then press shows no
    /// tip.
    /// </summary>
    protected ItemData m_itemData;
    protected CPanel m_panel;
    /// <summary>
    /// These are optional children of the item button; the null checks in SetItemInfo let a prefab
    /// lack either one.
    /// </summary>
    protected Transform equipTrans;
    protected Transform unEquiptrans;

    protected BaseMediator m_parentMediator;
    public BaseShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent, string componentName)
    {
        m_parentMediator = parentMediator;

        // Each call adds a new instance, so constructing three components yields three slots in
        // creation order.
        m_panel = parentComponent.AddItem(componentName);

        lab_itemName= m_panel.GetElementBase("(Label)name") as CLabel;
        lab_level = m_panel.GetElementBase("(Label)level") as CLabel;
        lab_price = m_panel.GetElementBase("(Label)price") as CLabel;
        spr_quality = m_panel.GetElementBase("(Sprite)cardframe") as CSprite;
        tex_itemIcon = m_panel.GetElementBase("(Texture)icon") as CUITexture;
        tex_qualityBg = m_panel.GetElementBase("(Texture)cardbg") as CUITexture;
        lab_num = m_panel.GetElementBase("(Label)num") as CLabel;
        spr_money = m_panel.GetElementBase("(Sprite)shopgold") as CSprite;

        btn_buy = m_panel.GetElementBase("(Button)buy") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        btn_item = m_panel.GetElementBase("(Button)shopitem") as CButton;
        // Holding the button opens the tip and releasing it closes the tip; PressTime sets how
        // long a press must last before it counts.
        btn_item.SetDurationPressDelegate(OnItemPress);
        btn_item.IntervalTime = 10000f;
        btn_item.PressTime = 0.2f;

        equipTrans = btn_item.ElementObj.transform.Find("equip");
        unEquiptrans = btn_item.ElementObj.transform.Find("noequip");
    }
    
    public virtual bool SetItemInfo(ItemData data, int multi)
    {
        // Stored before the null check so an empty slot also clears the data that press and buy
        // read.
        m_itemData = data;
        if (data == null)
        {
            if (equipTrans != null)
            {
                equipTrans.gameObject.SetActive(false);
            }

            if (unEquiptrans != null)
            {
                unEquiptrans.gameObject.SetActive(true);
            }

            return false;
        }

        if (equipTrans != null)
        {
            equipTrans.gameObject.SetActive(true);
        }

        if (unEquiptrans != null)
        {
            unEquiptrans.gameObject.SetActive(false);
        }

        // Integer division keeps the leading digit. For example, ItemID 30012345 / 10000000 = 3
        // takes the equipment branch and 4 takes the item branch. Any other value leaves the
        // display unchanged but still returns true.
        int type = data.ItemID / 10000000;

        ItemContent itemContent = null;
        EquipContent equipContent = null;
        
        btn_buy.Text = Common.GetText(2000202);
        if (type == 3)
        {
            equipContent = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if(equipContent != null)
            {
                lab_itemName.Text = Common.GetText(equipContent.Name);
                lab_level.Text = equipContent.UseLevel.ToString();
                lab_level.ElementObj.transform.parent.gameObject.SetActive(true);
                // Quality is treated as 1-based, and the index is capped at the table's last
                // entry; with five frame names, quality 7 maps to index 4.
                int quality = data.Quality - 1;
                if (quality >= DEFINE.ITEM_FRAME_NAME.Length)
                {
                    quality = DEFINE.ITEM_FRAME_NAME.Length - 1;
                }
                spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[quality];
                UITool.LoadIconTexture(tex_itemIcon, equipContent.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                lab_num.Text = string.Empty;
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[quality], eResType.Public, null, false);

            }
        }
        else if (type == 4)
        {
            itemContent = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (itemContent != null)
            {
                lab_itemName.Text = Common.GetText(itemContent.Name);
                // Items show no level, so the level's parent row is hidden; the equipment branch
                // turns it back on because slots are reused.
                lab_level.ElementObj.transform.parent.gameObject.SetActive(false);
                // The quantity appears only above one; for example, multi 3 gives " X 3".
                if (multi > 1)
                {
                    lab_num.Text = " X " + multi;
                }
                else
                {
                    lab_num.Text = string.Empty;
                }
                UITool.LoadIconTexture(tex_itemIcon, itemContent.m_icon, eResType.ItemOrEquip, null, true);
                int quality = itemContent.Quality - 1;
                if (quality >= DEFINE.ITEM_FRAME_NAME.Length)
                {
                    quality = DEFINE.ITEM_FRAME_NAME.Length - 1;
                }
                spr_quality.spriteName = DEFINE.ITEM_FRAME_NAME[quality];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[quality], eResType.Public, null, false);

            }
        }
        return true;
    }
    
    private void OnItemPress(CButton button, bool pressed)
    {
        if (pressed) // 压下显示Tips
        {
            if (this.m_itemData != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true);
            }
        }
        else
        {
            // Release closes all three tip windows, whichever of them is open.
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }
    // 购买装备
    protected virtual void OnClickBuy(CButton button = null)
    {

    }
}
