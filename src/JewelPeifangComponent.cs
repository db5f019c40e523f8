/*
 * Builds one recipe entry under a dynamic parent. The entry has three ingredient slots, each
 * showing an icon, a quality frame and a quality background, plus the gem's formatted description.
 * SetJewelInfo reads the gem's JewelContent and stores each ingredient ID as a string in its
 * slot's Index. While a slot is held, OnPressJewel parses that Index back and shows an item tip
 * for it.
 */
using UnityEngine;
//宝石配方元素
public class JewelPeifangComponent
{
    private CUITexture[] tex_jewels;
    private CSprite[] spr_qualitys;
    private CUITexture[] tex_qualityBgs;
    private CLabel lab_describe;

    private JewelContent m_jewelContent;

    private CPanel m_panel;

    public JewelPeifangComponent(CDynamicComponent parent, UIScrollView scrollview)
    {
        // The element names carry the suffixes 1 to 3, so the entry prefab must contain jewel1 to
        // 3, quality1 to 3 and qualitybg1 to 3.
        m_panel = parent.AddItem("component_peifang", true);
        tex_jewels = new CUITexture[3];
        spr_qualitys = new CSprite[3];
        tex_qualityBgs = new CUITexture[3];

        for (int i = 0; i < 3; i++)
        {
            tex_jewels[i] = m_panel.GetElementBase("(Texture)jewel" + (i + 1), true) as CUITexture;
            // The duration-press delegate, with the PressTime and IntervalTime set here, drives
            // the item tip in OnPressJewel.
            tex_jewels[i].SetDurationPressDelegate(OnPressJewel);
            tex_jewels[i].IntervalTime = 10000f;
            tex_jewels[i].PressTime = 0.2f;

            //添加拖动，特殊处理
            UIDragScrollView dragScrollView = tex_jewels[i].ElementObj.GetComponent<UIDragScrollView>();
            // A drag component is added only if the slot has none, so dragging across a slot still
            // scrolls the given scroll view. A drag component that already exists keeps its own
            // scrollView.
            if (null == dragScrollView)
            {
                dragScrollView = tex_jewels[i].ElementObj.AddComponent<UIDragScrollView>();
                dragScrollView.scrollView = scrollview;
            }

            spr_qualitys[i] = m_panel.GetElementBase("(Sprite)quality" + (i + 1), true) as CSprite;
            tex_qualityBgs[i] = m_panel.GetElementBase("(Texture)qualitybg" + (i + 1), true) as CUITexture;
        }
        lab_describe = m_panel.GetElementBase("(Label)describe", true) as CLabel;
    }

    public void SetJewelInfo(int jewelID)
    {
        // For an unknown jewelID every slot and the description are left as they were.
        m_jewelContent = HolderManager.m_JewelHolder.GetStaticInfo(jewelID);
        if (m_jewelContent != null)
        {
            // Index is set even when an ingredient has no ItemContent, so pressing that slot can
            // still show a tip for the ID.
            tex_jewels[0].Index = m_jewelContent.jewel1.ToString();
            tex_jewels[1].Index = m_jewelContent.jewel2.ToString();
            tex_jewels[2].Index = m_jewelContent.jewel3.ToString();

            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_jewelContent.jewel1);
            if (itemContent != null)
            {
                UITool.LoadIconTexture(tex_jewels[0], itemContent.m_icon, eResType.ItemOrEquip);
                // Quality counts from 1: Quality 1 selects element 0 of both arrays. It must
                // therefore lie between 1 and the array length, or the index throws.
                spr_qualitys[0].spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[itemContent.Quality - 1];
                UITool.LoadIconTexture(tex_qualityBgs[0], DEFINE.EQUIP_QULITY_ITEM_ICON[itemContent.Quality - 1], eResType.Public);
            }

            itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_jewelContent.jewel2);
            if (itemContent != null)
            {
                UITool.LoadIconTexture(tex_jewels[1], itemContent.m_icon, eResType.ItemOrEquip);
                spr_qualitys[1].spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[itemContent.Quality - 1];
                UITool.LoadIconTexture(tex_qualityBgs[1], DEFINE.EQUIP_QULITY_ITEM_ICON[itemContent.Quality - 1], eResType.Public);
            }

            itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_jewelContent.jewel3);
            if (itemContent != null)
            {
                UITool.LoadIconTexture(tex_jewels[2], itemContent.m_icon, eResType.ItemOrEquip);
                spr_qualitys[2].spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[itemContent.Quality - 1];
                UITool.LoadIconTexture(tex_qualityBgs[2], DEFINE.EQUIP_QULITY_ITEM_ICON[itemContent.Quality - 1], eResType.Public);
            }

            // The description text ID is formatted with DesArg converted into an argument array.
            lab_describe.Text = Common.GetTextS((uint)m_jewelContent.Describe, m_jewelContent.DesArg.ToArray());
        }
    }

    private void OnPressJewel(CUITexture source, bool pressed)
    {
        if (pressed)
        {
            // Pressing builds a temporary ItemData with count 1 only to feed the tip.
            int itemID = MyConvert_Convert.ToInt32(source.Index);
            ItemData data = new ItemData(string.Empty);
            data.ItemID = itemID;
            data.Num = 1;
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(data, true, 0);
        }
        else
        {
            // Releasing closes the main tip and both side tips.
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    public Transform GetTransform()
    {
        return m_panel.ElementObj.transform;
    }

    /// <summary>
    /// Returns the entry's local position relative to its parent, or zero if no entry panel exists.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (m_panel == null)
        {
            return Vector3.zero;
        }
        return m_panel.ElementObj.transform.localPosition;
    }
}
