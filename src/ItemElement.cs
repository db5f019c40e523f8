/*
 * Drives one bag slot widget. The constructor binds the slot's NGUI children by names ending in
 * the slot index and wires the click, toggle and long-press handlers. SetItemElement then fills
 * the slot from an ItemData and picks equipment or item visuals from the ID's leading digits.
 * Clicks report a selection or a double click to the owning BaseBag, a long press opens the item
 * tip, and losing the check or releasing the press closes all three tip windows. Select-lock marks
 * live in a static list keyed by gameDataStr, so every slot shares them and they survive a slot
 * being refilled with other data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemElement
{
	private BaseBag packMediator;

	public string path = string.Empty;

	public CPanel dyPanel;

	public CCheckbox itemCheckBox;

	public CLabel itemNumber;

	public CSprite itemCheckMark;

	public CSprite itemquality;

	public CSprite itemNew;

	public CUITexture itemTexture;

	public CUITexture itemqualitybg;

	private CUITexture tex_jewel;

	private CSprite spr_hole;

	private CSprite spr_locked;

	private CSprite spr_selectLock;

	private CSprite spr_cd;

	public GameObject fullObject;

	public GameObject newObject;

	public UIButtonScale buttonScale;

	public UIPlaySound playSound;

	public int m_index;

	public uint itemID;

	public eItemType itemType;

	public ItemData packItemInfo;

	private BoxCollider m_boxCollider;

	private BaseMediator m_parentMediator;

	private bool m_bInBag;

	/// <summary>
	/// Shared by every slot; holds the gameDataStr of each select-locked item, and SetSetectLock
	/// never adds the same string twice.
	/// </summary>
	public static List<string> LockItemGameStr = new List<string>();

	public int Row;

	public int Vertial;

	/// <summary>
	/// Time.time of the last accepted single click; OnItemClick measures against it to detect a
	/// double click.
	/// </summary>
	private float m_lastClickTime;

	public bool IsInBag
	{
		get
		{
			return this.m_bInBag;
		}
	}

	/// <summary>
	/// Every child widget is looked up by a name ending in index, so the panel must hold a full set
	/// named for that index or the later calls on the looked-up widgets fail.
	/// </summary>
	public ItemElement(BaseMediator parentMediator, UIScrollView scrollview, BaseBag parentPanel, CPanel panel, ItemData packItem, int index, bool inBag, bool allowDrag)
	{
		this.m_parentMediator = parentMediator;
		this.dyPanel = panel;
		this.m_bInBag = inBag;
		if (packItem != null)
		{
			this.itemID = (uint)packItem.ItemID;
		}
		this.packItemInfo = packItem;
		this.m_index = index;
		this.itemCheckBox = (panel.GetElementBase("(Toggle)item" + index.ToString(), true) as CCheckbox);
		// UIDragScrollView lets a drag that starts on the slot scroll the bag's scroll view; an
		// existing component is reused so building the slot twice on one object does not stack
		// them.
		UIDragScrollView uIDragScrollView = this.itemCheckBox.ElementObj.GetComponent<UIDragScrollView>();
		if (null == uIDragScrollView)
		{
			uIDragScrollView = this.itemCheckBox.ElementObj.AddComponent<UIDragScrollView>();
		}
		uIDragScrollView.scrollView = scrollview;
		this.itemCheckMark = (panel.GetElementBase("(Sprite)itemcheckmark" + index.ToString(), true) as CSprite);
		this.itemquality = (panel.GetElementBase("(Sprite)itemqualityfloor" + index.ToString(), true) as CSprite);
		this.itemNew = (panel.GetElementBase("(Sprite)newtips" + index.ToString(), true) as CSprite);
		this.itemTexture = (panel.GetElementBase("(Texture)itemicon" + index.ToString(), true) as CUITexture);
		this.itemqualitybg = (panel.GetElementBase("(Texture)itemqualitybg" + index.ToString(), true) as CUITexture);
		this.tex_jewel = (panel.GetElementBase("(Texture)jewel" + index.ToString(), true) as CUITexture);
		this.spr_hole = (panel.GetElementBase("(Sprite)hole" + index.ToString(), true) as CSprite);
		this.spr_cd = (panel.GetElementBase("(Sprite)itemcd" + index.ToString(), true) as CSprite);
		// The cooldown, select-lock and lock overlays start hidden; SetItemElement turns them on
		// per item.
		this.spr_cd.SetActive(false);
		this.spr_selectLock = (panel.GetElementBase("(Sprite)select" + index.ToString(), true) as CSprite);
		this.spr_selectLock.SetActive(false);
		this.spr_locked = (panel.GetElementBase("(Sprite)lock" + index.ToString(), true) as CSprite);
		this.spr_locked.SetActive(false);
		// The new tip and the icon are shown and hidden through their parent GameObjects, not
		// through the widgets themselves.
		this.newObject = this.itemNew.ElementObj.transform.parent.gameObject;
		this.buttonScale = this.itemCheckBox.ElementObj.GetComponent<UIButtonScale>();
		this.playSound = this.itemCheckBox.ElementObj.GetComponent<UIPlaySound>();
		this.itemNumber = (panel.GetElementBase("(Label)itemnumber" + index.ToString(), true) as CLabel);
		// ResizeFreely lets the label grow to fit texts such as a level or a stack count instead
		// of clipping them.
		this.itemNumber.MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		this.fullObject = this.itemTexture.ElementObj.transform.parent.gameObject;
		this.fullObject.SetActive(false);
		this.itemCheckBox.SetClickDelegate(new CheckboxClickDelegate(this.OnItemClick), 0u);
		this.itemCheckBox.SetStateChange(new OnCheckBoxStateChange(this.OnItemChange), eToggleGroup.Item, 0u);
		this.itemCheckBox.SetDurationPressDelegate(new CheckboxDurationPressDelegate(this.OnItemPress));
		this.itemCheckBox.IntervalTime = 10000f;
		this.itemCheckBox.PressTime = 0.2f;
		this.SetChecked(false);
		this.packMediator = parentPanel;
		this.m_boxCollider = this.itemCheckBox.ElementObj.GetComponent<BoxCollider>();
	}

	/// <summary>
	/// Refills the slot for reuse. ID picks the branch by its leading digits: ID / 10000000 is 3
	/// for equipment and 4 for items, so 30001234 gives 3. packItem decides whether the slot counts
	/// as empty.
	/// </summary>
	public void SetItemElement(uint ID, ItemData packItem = null)
	{
		this.itemID = ID;
		uint idType = this.itemID / 10000000u;
		ItemContent itemContent = null;
		EquipContent equipContent = null;
		string iconName = string.Empty;
		byte quality = 0;
		bool hasStaticInfo = false;
		if (this.itemTexture != null)
		{
			// Clearing the material drops the previous item's icon before a new one is loaded.
			this.itemTexture.Material = null;
		}
		this.packItemInfo = packItem;
		// A missing item, a zero ID or a zero count all count as empty: every overlay is hidden
		// and the collider is disabled, so the slot ignores clicks.
		if (this.packItemInfo == null || this.packItemInfo.ItemID == 0 || this.packItemInfo.Num == 0)
		{
			this.itemquality.SetSprite(DEFINE.EQUIP_QULITY_ITEM_FROOL[0], false);
			this.itemNumber.Text = string.Empty;
			this.SetChecked(false);
			this.newObject.SetActive(false);
			this.itemTexture.SetActive(false);
			this.itemqualitybg.SetActive(false);
			this.spr_hole.SetActive(false);
			this.tex_jewel.SetActive(false);
			this.spr_cd.SetActive(false);
			this.spr_locked.SetActive(false);
			if (this.m_boxCollider != null)
			{
				this.m_boxCollider.enabled = false;
			}
			this.spr_selectLock.SetActive(false);
		}
		else
		{
			this.SetItemLockState(this.packItemInfo.IsLocked == 1);
			if (this.m_boxCollider != null)
			{
				this.m_boxCollider.enabled = true;
			}
			if (idType == 3u)
			{
				equipContent = HolderManager.m_EquipHolder.GetStaticInfo(this.itemID);
				if (equipContent != null)
				{
					this.itemType = eItemType.None;
					iconName = equipContent.ModelLoader.Icon;
					quality = this.packItemInfo.Quality;
					hasStaticInfo = true;
					// The level label turns red when the equipment's UseLevel is above the
					// player's level, e.g. UseLevel 40 at player level 35.
					if (equipContent.UseLevel > (long)((ulong)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level))
					{
						this.itemNumber.SetColor(Color.red);
					}
					else
					{
						this.itemNumber.SetColor(Color.white);
					}
					this.itemNumber.Text = "Lv." + this.packItemInfo.EquipLevel;
				}
				// A nonzero HasHole shows the socket: the jewel icon when JewelID has static item
				// data, and the empty hole sprite when JewelID is 0.
				byte hasHole = this.packItemInfo.HasHole;
				if (hasHole != 0)
				{
					int jewelID = this.packItemInfo.JewelID;
					if (jewelID != 0)
					{
						ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
						if (staticInfo != null)
						{
							this.tex_jewel.SetActive(true);
							this.spr_hole.SetActive(false);
							UITool.LoadIconTexture(this.tex_jewel, staticInfo.m_icon, eResType.ItemOrEquip, null, true);
						}
					}
					else
					{
						this.tex_jewel.SetActive(false);
						this.spr_hole.SetActive(true);
					}
				}
				else
				{
					this.tex_jewel.SetActive(false);
					this.spr_hole.SetActive(false);
				}
				this.spr_cd.SetActive(false);
				// The select-lock overlay only applies to equipment. It is read from the shared
				// list, so a lock set while another slot showed the same gameDataStr appears here
				// too.
				if (this.IsSelectLock())
				{
					this.spr_selectLock.SetActive(true);
				}
				else
				{
					this.spr_selectLock.SetActive(false);
				}
			}
			else if (idType == 4u)
			{
				this.tex_jewel.SetActive(false);
				this.spr_hole.SetActive(false);
				this.spr_selectLock.SetActive(false);
				itemContent = HolderManager.m_ItemHolder.GetStaticInfo(this.itemID);
				if (itemContent != null)
				{
					this.itemType = (eItemType)itemContent.Sort;
					iconName = itemContent.m_icon;
					quality = itemContent.Quality;
					hasStaticInfo = true;
				}
				this.itemNumber.SetColor(Color.white);
				this.itemNumber.Text = this.packItemInfo.Num.ToString();
				// The cooldown overlay only appears in the Battle state. Its fill is CD / 30, so a
				// CD of 15 fills half.
				if (this.packItemInfo.CD > 0f && SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
				{
					this.spr_cd.SetActive(true);
					this.spr_cd.SetFillAmount(this.packItemInfo.CD / 30f);
				}
				else
				{
					this.spr_cd.SetActive(false);
				}
			}
			this.path = DEFINE.DEFUALT_ITEM_ICON_PATH;
			this.newObject.SetActive(false);
			// hasStaticInfo stays false when the static lookup failed or the ID's leading digits are
			// neither 3 nor 4. The slot then shows no icon and its toggle is disabled, even though
			// its collider was enabled above.
			if (!hasStaticInfo)
			{
				this.fullObject.SetActive(false);
				this.ElabelToggle(false);
			}
			else
			{
				this.fullObject.SetActive(true);
				this.ElabelToggle(true);
				string path = "floor_card_copper3";
				int iconIndex = 0;
				// Quality q maps to index q - 1, clamped to the table. For example, q 3 gives 2, q
				// 0 gives -1 and falls back to 0, and a q past the end uses the last entry.
				// Equipment takes q from the pack data, items from their static data.
				iconIndex = quality - 1;
				if (iconIndex >= DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
				{
					iconIndex = DEFINE.EQUIP_QULITY_ITEM_ICON.Length - 1;
				}
				if (iconIndex <= 0)
				{
					iconIndex = 0;
				}
				path = DEFINE.EQUIP_QULITY_ITEM_ICON[iconIndex];
				this.itemqualitybg.SetActive(true);
				UITool.LoadIconTexture(this.itemTexture, iconName, eResType.ItemOrEquip, null, true);
				this.itemTexture.SetActive(true);
				UITool.LoadIconTexture(this.itemqualitybg, path, eResType.Public, null, false);
				// The quality floor sprite uses the same clamped index against its own table.
				int floorIndex = quality - 1;
				if (floorIndex >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
				{
					floorIndex = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
				}
				if (floorIndex <= 0)
				{
					floorIndex = 0;
				}
				string spr_name = DEFINE.EQUIP_QULITY_ITEM_FROOL[floorIndex];
				this.itemquality.SetSprite(spr_name, false);
				if (this.packItemInfo.IsNew)
				{
					this.newObject.SetActive(true);
				}
				else
				{
					this.newObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Only switches the checkbox collider, leaving its look unchanged. ElabelToggle instead
	/// changes the checkbox's enabled state, its press scale and its click sound.
	/// </summary>
	public void ElabelEvent(bool bEnable)
	{
		if (this.itemCheckBox != null)
		{
			this.itemCheckBox.EnalbeCollider = bEnable;
		}
	}

	public void ElabelToggle(bool bEnable)
	{
		if (this.itemCheckBox != null)
		{
			this.itemCheckBox.Enable = bEnable;
			if (!bEnable)
			{
				// Disabling also hides the checkmark at once instead of fading it.
				this.itemCheckMark.SetAlpha(0f);
			}
			if (this.buttonScale != null)
			{
				this.buttonScale.enabled = bEnable;
			}
			if (this.playSound != null)
			{
				this.playSound.enabled = bEnable;
			}
		}
	}

	/// <summary>
	/// Empties the slot's data and icon group without touching its overlays, and passes null to the
	/// bag's SelectItem.
	/// </summary>
	public void ResetItem()
	{
		this.itemID = 0u;
		this.packItemInfo = null;
		this.fullObject.SetActive(false);
		if (this.packMediator != null)
		{
			this.packMediator.SelectItem(null);
		}
		this.itemquality.SetSprite(DEFINE.EQUIP_QULITY_ITEM_FROOL[0], false);
	}

	/// <summary>
	/// Empty slots ignore clicks. A second click within 0.3 × Common.TimeScale seconds of the last
	/// accepted one calls DoubleClick and returns without updating the timestamp, so a third quick
	/// click also counts as a double click. Any other click checks the slot, clears its new flag
	/// and selects it in the bag.
	/// </summary>
	private void OnItemClick(CCheckbox chechbox)
	{
		if (chechbox == null)
		{
			return;
		}
		if (this.itemID == 0u)
		{
			return;
		}
		if (this.packItemInfo == null)
		{
			return;
		}
		if (Time.time - this.m_lastClickTime <= 0.3f * Common.TimeScale)
		{
			if (this.packMediator != null)
			{
				this.packMediator.DoubleClick();
			}
			return;
		}
		this.m_lastClickTime = Time.time;
		this.SetChecked(true);
		this.packItemInfo.IsNew = false;
		this.newObject.SetActive(false);
		if (this.packMediator != null)
		{
			this.packMediator.SelectItem(this);
		}
	}

	/// <summary>
	/// Handles the toggle group's state change: losing the check closes all three tip windows, and
	/// gaining it clears the new marker the same way a click does.
	/// </summary>
	private void OnItemChange(CCheckbox chechbox, bool state)
	{
		if (chechbox == null)
		{
			return;
		}
		if (!state)
		{
			this.SetChecked(false);
			SingletonObject<ItemTipMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
		}
		else
		{
			this.SetChecked(true);
			if (this.packItemInfo != null)
			{
				this.packItemInfo.IsNew = false;
			}
			this.newObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fades the checkmark in or out over 0.12 s with ease-out and sets the checkbox state to
	/// match.
	/// </summary>
	public void SetChecked(bool bChecked)
	{
		if (bChecked)
		{
			TweenAlpha tweenAlpha = TweenAlpha.Begin(this.itemCheckMark.ElementObj, 0.12f, 1f);
			tweenAlpha.method = UITweener.Method.EaseOut;
			this.itemCheckBox.IsChecked = true;
		}
		else
		{
			TweenAlpha tweenAlpha2 = TweenAlpha.Begin(this.itemCheckMark.ElementObj, 0.12f, 0f);
			tweenAlpha2.method = UITweener.Method.EaseOut;
			this.itemCheckBox.IsChecked = false;
		}
	}

	/// <summary>
	/// A long press clears the new flag and opens the item tip with this slot's data; release
	/// closes every tip window.
	/// </summary>
	private void OnItemPress(CCheckbox button, bool pressed)
	{
		if (pressed)
		{
			if (this.packItemInfo != null)
			{
				this.packItemInfo.IsNew = false;
				this.newObject.SetActive(false);
			}
			SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(this.packItemInfo, true, 0);
		}
		else
		{
			SingletonObject<ItemTipMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
		}
	}

	public void SetItemLockState(bool locked)
	{
		this.spr_locked.SetActive(locked);
	}

	/// <summary>
	/// Closes the tips, unchecks the slot and disables its collider, so it takes no clicks until
	/// SetItemElement fills it with an item again.
	/// </summary>
	private void OnClickEquipMove()
	{
		SingletonObject<ItemTipMediator>.GetInst().Close(null);
		SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
		SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
		this.SetChecked(false);
		if (this.m_boxCollider != null)
		{
			this.m_boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Shows or hides the select-lock mark and mirrors it in the shared list by gameDataStr; with
	/// no item data only the sprite changes.
	/// </summary>
	public void SetSetectLock(bool select)
	{
		this.spr_selectLock.SetActive(select);
		if (this.packItemInfo != null)
		{
			if (select)
			{
				if (!ItemElement.LockItemGameStr.Contains(this.packItemInfo.gameDataStr))
				{
					ItemElement.LockItemGameStr.Add(this.packItemInfo.gameDataStr);
				}
			}
			else if (ItemElement.LockItemGameStr.Contains(this.packItemInfo.gameDataStr))
			{
				ItemElement.LockItemGameStr.Remove(this.packItemInfo.gameDataStr);
			}
		}
	}

	/// <summary>
	/// True only for a slot with data whose gameDataStr is in the shared list.
	/// </summary>
	public bool IsSelectLock()
	{
		return this.packItemInfo != null && ItemElement.LockItemGameStr.Contains(this.packItemInfo.gameDataStr);
	}

	/// <summary>
	/// Removes every select lock at once for all slots; overlays already shown stay until each slot
	/// is refilled.
	/// </summary>
	public static void ClearSelectLock()
	{
		ItemElement.LockItemGameStr.Clear();
	}
}
