/*
 * Represents one slot of the three-slot panel. The slot's type byte sets its colour scheme, and
 * SetInfo shows an item by ID. A click steps to the ID that FuwenManager.GetNextFuwen returns and
 * asks the parent panel to re-check the combination. Holding the slot shows an item tip.
 */
using System;
using Games.Item;
using UnityEngine;

public class FuwenInlayComponent
{
	private CButton btn_fuwen;

	private CSprite spr_quality;

	private CSprite spr_fuwenBg;

	private CUITexture tex_fuwen;

	private FuwenPanel m_parentMediator;

	/// <summary>
	/// Value 1, 2 or 3 as FuwenPanel assigns it, selecting the red, green or blue sprites.
	/// </summary>
	private byte m_fuwenType;

	private int m_itemID;

	public int ItemID
	{
		get
		{
			return this.m_itemID;
		}
	}

	public FuwenInlayComponent(FuwenPanel parentMediator, CDynamicComponent parent, byte fuwenType)
	{
		this.m_fuwenType = fuwenType;
		this.m_parentMediator = parentMediator;
		CPanel cPanel = parent.AddItem("component_fuwen_inlay", true);
		this.btn_fuwen = (cPanel.GetElementBase("(Button)fuwen", true) as CButton);
		this.btn_fuwen.SetClickDelegate(new ClickDelegate(this.OnClickFuwen), 0u, false, true);
		this.btn_fuwen.SetDurationPressDelegate(new DurationPressDelegate(this.OnPressFuwen));
		this.btn_fuwen.IntervalTime = 10000f;
		this.btn_fuwen.PressTime = 0.2f;
		this.spr_quality = (cPanel.GetElementBase("(Sprite)qualitybg", true) as CSprite);
		this.spr_fuwenBg = (cPanel.GetElementBase("(Sprite)fuwenbg", true) as CSprite);
		this.tex_fuwen = (cPanel.GetElementBase("(Texture)fuwen", true) as CUITexture);
	}

	private void OnPressFuwen(CButton source, bool pressed)
	{
		if (pressed)
		{
			// Index holds the shown item ID as text and is emptied when the ID has no static data,
			// so holding such a slot shows nothing.
			if (string.IsNullOrEmpty(source.Index))
			{
				return;
			}
			int num = MyConvert_Convert.ToInt32(source.Index);
			if (num != 0)
			{
				// The tip needs an ItemData, so a temporary one with count 1 is built from the ID
				// alone.
				ItemData itemData = new ItemData(string.Empty);
				itemData.ItemID = num;
				itemData.Num = 1;
				SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(itemData, true, 0);
			}
		}
		else
		{
			SingletonObject<ItemTipMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
		}
	}

	public void SetInfo(int itemID)
	{
		this.m_itemID = itemID;
		ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
		// m_itemID is kept even when the lookup fails, so ItemID still reports the requested
		// value, for example 0 after a reset.
		if (staticInfo != null)
		{
			this.btn_fuwen.Text = Common.GetText(staticInfo.Name);
			this.btn_fuwen.Index = itemID.ToString();
			UITool.LoadIconTexture(this.tex_fuwen, staticInfo.m_icon, eResType.ItemOrEquip, null, false);
		}
		else
		{
			this.btn_fuwen.Index = string.Empty;
			this.btn_fuwen.Text = string.Empty;
			this.tex_fuwen.texture = null;
		}
		// Type values other than 1, 2 and 3 leave the sprite names unchanged.
		switch (this.m_fuwenType)
		{
		case 1:
			this.spr_fuwenBg.spriteName = "red_di";
			this.spr_quality.spriteName = "red_fuwen";
			break;
		case 2:
			this.spr_fuwenBg.spriteName = "green_di";
			this.spr_quality.spriteName = "green_fuwen";
			break;
		case 3:
			this.spr_fuwenBg.spriteName = "blue_di";
			this.spr_quality.spriteName = "blue_fuwen";
			break;
		}
	}

	private void OnClickFuwen(CButton button)
	{
		// The slot updates itself before CheckActive reads every slot's ItemID.
		int nextFuwen = SingletonObject<FuwenManager>.GetInst().GetNextFuwen(this.m_fuwenType, this.m_itemID);
		this.SetInfo(nextFuwen);
		this.m_parentMediator.CheckActive();
	}
}
