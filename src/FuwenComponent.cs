/*
 * Shows one row of the rune screen for the rune at a given position in the rune table. An unlocked
 * rune is shown in a known state with three item icons, a description and a clear button; any
 * other rune is shown in an unknown state. InitData uses the position index to choose the rune,
 * and SetAttr switches the state, fills the icons and stores each item ID in its icon's Index.
 * Pressing an icon reads that Index to open an item tip, and releasing it closes the tip windows.
 * The clear button asks for confirmation before calling FuwenManager.ClearFuwen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FuwenComponent : CBaseComponent
{
    private GameObject m_knowObj;//已解锁符文对象
    private GameObject m_unknowObj;//未解锁符文对象

    //红蓝绿物品图标
    private CUITexture tex_red;
    private CUITexture tex_green;
    private CUITexture tex_blue;

    //属性效果
    private CLabel lab_attr;

    //清除
    private CButton btn_clear;

   /// <summary>
   /// 0 marks the unknown state. OnClickClear reads this field when the player confirms.
   /// </summary>
   private int m_fuwenID;//符文ID
    private BaseMediator m_parentMediator;

    public FuwenComponent(BaseMediator parentMediator, CDynamicComponent parent, int index,CUIScrollView scrollView)
    {
        m_parentMediator = parentMediator;

        // Each row adds its own component_fuwen_record item to the shared container.
        CPanel panel = parent.AddItem("component_fuwen_record", true);
        this.InitComponent(panel);

        m_knowObj = panel.FindChild("know");
        m_unknowObj = panel.FindChild("unknow");

        tex_red = panel.GetElementBase("(Texture)red") as CUITexture;
        tex_red.SetDurationPressDelegate(OnPressFuwen);
        tex_red.IntervalTime = 10000f;
        tex_red.PressTime = 0.2f;
        // Each icon gets a UIDragScrollView bound to the list's scroll view, so a drag that starts
        // on an icon still scrolls the list.
        UIDragScrollView drag = tex_red.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = tex_red.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;
        tex_green = panel.GetElementBase("(Texture)green") as CUITexture;
        tex_green.SetDurationPressDelegate(OnPressFuwen);
        tex_green.IntervalTime = 10000f;
        tex_green.PressTime = 0.2f;
        drag = tex_green.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = tex_green.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;
        tex_blue = panel.GetElementBase("(Texture)blue") as CUITexture;
        tex_blue.SetDurationPressDelegate(OnPressFuwen);
        tex_blue.IntervalTime = 10000f;
        tex_blue.PressTime = 0.2f;
        drag = tex_blue.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = tex_blue.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;
        lab_attr = panel.GetElementBase("(Label)attr") as CLabel;

        btn_clear = panel.GetElementBase("(Button)clear") as CButton;
        btn_clear.SetClickDelegate(OnClickClear);

        InitData(index);
    }

    public override void InitData(int index)
    {
        base.InitData(index);
        Dictionary<int, FuwenContent> dicFuwen = HolderManager.m_FuwenHolder.GetDict();
        List<int> listMyFuwen = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenList;

        // Walks the rune table in enumeration order and uses the entry at position index; an index
        // past the end leaves the row unchanged. The entry is shown as known only if its key is in
        // the player's FuwenList.
        int tempIndex = 0;
        foreach (var onePair in dicFuwen)
        {
            if (tempIndex == index)
            {
                if (listMyFuwen.Contains(onePair.Key))
                {
                    SetAttr(onePair.Key);
                }
                else
                {
                    SetAttr(0);
                }
                break;
            }
            ++tempIndex;
        }
    }

    private void OnPressFuwen(CUITexture source, bool pressed)
    {
        if (pressed)
        {
            // SetItem sets Index. An empty Index means no item has been set on this icon, so no
            // tip opens.
            if (string.IsNullOrEmpty(source.Index))
            {
                return;
            }
            int itemID = MyConvert_Convert.ToInt32(source.Index);
            if (itemID != 0)
            {
                ItemData data = new ItemData(string.Empty);
                data.ItemID = itemID;
                data.Num = 1;
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(data, true);
            }
        }
        else
        {
            // Releasing the icon closes the item tip and both side tip windows.
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    public void SetAttr(int fuwenID)
    {
        m_fuwenID = fuwenID;
        // ID 0 switches the row to the unknown state and hides the clear button; the icons and the
        // label keep their old contents.
        if (fuwenID == 0)
        {
            m_knowObj.SetActive(false);
            m_unknowObj.SetActive(true);
            btn_clear.SetActive(false);
        }
        else
        {
            m_knowObj.SetActive(true);
            m_unknowObj.SetActive(false);
            btn_clear.SetActive(true);
            FuwenContent content = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
            // With no table entry, the known group is shown with the icons and text it already
            // held.
            if (content != null)
            {
                SetItem(tex_red, content.RedItemID);
                SetItem(tex_green, content.GreenItemID);
                SetItem(tex_blue, content.BlueItemID);
                lab_attr.Text = SingletonObject<FuwenManager>.GetInst().GetFuwenDescribe(fuwenID);
            }
        }
    }

    private void SetItem(CUITexture tex, int itemID)
    {
        // For an unknown item ID, the texture and its Index stay unchanged.
        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (itemContent != null)
        {
            UITool.LoadIconTexture(tex, itemContent.m_icon, eResType.ItemOrEquip);
            tex.Index = itemID.ToString();
        }
    }

    private void OnClickClear(CButton button)
    {
        // The cost is fetched when the button is clicked and placed in the confirmation text.
        int cost = SingletonObject<FuwenManager>.GetInst().GetClearCost(m_fuwenID);
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(5500008, cost), (PopFrameMediator.ClickType clickType) =>
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                // m_fuwenID is read when OK is pressed, not when the dialog opens. Result 0 is
                // success and -1 shows a red tip; any other result shows nothing.
                int result = SingletonObject<FuwenManager>.GetInst().ClearFuwen(m_fuwenID);
                if (result == 0)
                {
                    // The rune is looked up before SetAttr(0), because SetAttr(0) sets m_fuwenID
                    // to 0.
                    FuwenContent content = HolderManager.m_FuwenHolder.GetStaticInfo(m_fuwenID);
                    if (content != null)
                    {
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.BlueItemID, 1, 1);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.RedItemID, 1, 1);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.GreenItemID, 1, 1);
                    }
                    SetAttr(0);
                }
                else if (result == -1)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5500009), Color.red);
                }
            }
        }, true);
    }
}
