/*
 * Drives one equipment slot widget added to a dynamic container. SetEquipInfo fills it from an
 * ItemData as empty-slot art, as equipment with quality, level and jewel socket, or as a stackable
 * item with a count, and first clears any leftover animation state. Pressing the slot shows the
 * item tip and releasing closes all three tip panels, while two clicks within 0.3 s times
 * Common.TimeScale unequip the item. Rise and OnRiseFinished chain two position tweens that carry
 * the widget from a scene position to the top-left of the screen while fading it. OnPickFinished
 * then removes the panel from its container.
 */
using System;
using Games.Item;
using UnityEngine;

public class EquipComponent
{
	private CPanel _panel;

	private CSprite spr_quality;

	private CUITexture tex_icon;

	private CUITexture tex_quality_bg;

	private CLabel lab_equipLevel;

	private CSprite spr_defaultBg;

	private CUITexture tex_jewel;

	private CSprite spr_hole;

	private CButton btn_equip;

	/// <summary>
	/// Chooses the placeholder art shown when the slot is empty. It is set once, in the
	/// constructor.
	/// </summary>
	private eEquipType m_equipType;

	/// <summary>
	/// Slot position. Its numeric value also becomes the name of the quality sprite's parent node.
	/// </summary>
	private eEquipPos m_equipPos;

	private ItemData m_itemData;

	private BoxCollider m_boxCollider;

	/// <summary>
	/// Tween currently moving the panel. OnRiseFinished replaces it when it starts the second leg.
	/// </summary>
	private TweenPosition uiDropTweenPositoin;

	/// <summary>
	/// Holds only the last of the three fade tweens that OnRiseFinished starts.
	/// </summary>
	private TweenAlpha uiDropTweenAlpha;

	private CDynamicComponent m_parentComponent;

	/// <summary>
	/// Time.time of the last click that was not counted as a double click. OnEquipClick compares
	/// against it.
	/// </summary>
	private float m_lastClickTime;

	/// <summary>
	/// Returns null instead of throwing when there is no panel. Rise passes this object to
	/// TweenPosition.Begin.
	/// </summary>
	public GameObject PanelObj
	{
		get
		{
			if (this._panel == null)
			{
				return null;
			}
			return this._panel.ElementObj;
		}
	}
	
	public eEquipPos EquipPos
	{
		get
		{
			return this.m_equipPos;
		}
	}

	public EquipComponent(BaseMediator parentMediator, CDynamicComponent parentComponent, eEquipType equipType, eEquipPos equipPos)
	{
		this.m_parentComponent = parentComponent;
		// The container creates the widget. The lookups below expect child elements with these
		// exact names, and the button is looked up under the same name as the panel root.
		this._panel = parentComponent.AddItem("(Button)equipcomponent", true);
		this.spr_quality = (this._panel.GetElementBase("(Sprite)equipqualityfloor", true) as CSprite);
		this.tex_icon = (this._panel.GetElementBase("(Texture)equipicon", true) as CUITexture);
		this.tex_quality_bg = (this._panel.GetElementBase("(Texture)equipqualitybg", true) as CUITexture);
		this.lab_equipLevel = (this._panel.GetElementBase("(Label)equipnumber", true) as CLabel);
		this.spr_defaultBg = (this._panel.GetElementBase("(Sprite)equipemptybg", true) as CSprite);
		this.tex_jewel = (this._panel.GetElementBase("(Texture)jewel", true) as CUITexture);
		this.spr_hole = (this._panel.GetElementBase("(Sprite)hole", true) as CSprite);
		this.btn_equip = (this._panel.GetElementBase("(Button)equipcomponent", true) as CButton);
		// The press handler feeds the tip panels, and the click handler feeds the double-click
		// unequip in OnEquipClick.
		this.btn_equip.SetDurationPressDelegate(new DurationPressDelegate(this.OnEquipPress));
		this.btn_equip.SetClickDelegate(new ClickDelegate(this.OnEquipClick), 0u, false, false);
		this.btn_equip.IntervalTime = 10000f;
		this.btn_equip.PressTime = 0.2f;
		this.btn_equip.ElementObj.transform.localScale = Vector3.one;
		this.m_boxCollider = this.btn_equip.ElementObj.GetComponent<BoxCollider>();
		// The slot node is renamed to the position's byte value, so a position with value 3 yields
		// a node named "3".
		Transform transform = this.spr_quality.ElementObj.transform.parent;
		if (transform != null)
		{
			transform.name = ((byte)equipPos).ToString();
		}
		this.m_equipType = equipType;
		this.m_equipPos = equipPos;
	}

	public ItemData GetItemData()
	{
		return this.m_itemData;
	}

	/// <summary>
	/// A press shows the tip for the current item, which is null for an empty slot. A release
	/// closes the main tip and both side tips.
	/// </summary>
	private void OnEquipPress(CButton button, bool pressed)
	{
		if (pressed)
		{
			SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(this.m_itemData, false, 0);
		}
		else
		{
			SingletonObject<ItemTipMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
			SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
		}
	}

	private void OnEquipClick(CButton button)
	{
		// With TimeScale 1, clicks at 5.0 s and 5.2 s differ by 0.2 ≤ 0.3, so the second click
		// unequips. The stored time is not updated on that click, so it stays at the first click.
		if (Time.time - this.m_lastClickTime <= 0.3f * Common.TimeScale)
		{
			SingletonObject<ItemManager>.GetInst().UnEquip(this.m_itemData);
		}
		else
		{
			this.m_lastClickTime = Time.time;
		}
	}

	/// <summary>
	/// Closes every tip and turns off the collider so the slot stops taking touches. Nothing in
	/// this class turns the collider back on.
	/// </summary>
	private void OnClickEquipMove()
	{
		SingletonObject<ItemTipMediator>.GetInst().Close(null);
		SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
		SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
		if (this.m_boxCollider != null)
		{
			this.m_boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Stores data first, so GetItemData returns it even when an early return below leaves the old
	/// visuals in place.
	/// </summary>
	public void SetEquipInfo(ItemData data)
	{
		this.m_itemData = data;
		// The steps up to the panel TweenScale undo what CreatreParticle, Rise and OnRiseFinished
		// may have left behind: the particle, faded alpha, shrunk scale and running tweens. A
		// refilled slot then shows at full size and full opacity.
		this.btn_equip.ReleaceParticle(eObjectDestroyType.Memory);
		this.spr_quality.SetAlpha(1f);
		TweenAlpha component = this.spr_quality.ElementObj.GetComponent<TweenAlpha>();
		if (component != null)
		{
			component.enabled = false;
		}
		this.tex_icon.SetAlpha(1f);
		component = this.tex_icon.ElementObj.GetComponent<TweenAlpha>();
		if (component != null)
		{
			component.enabled = false;
		}
		this.tex_quality_bg.SetAlpha(1f);
		component = this.tex_quality_bg.ElementObj.GetComponent<TweenAlpha>();
		if (component != null)
		{
			component.enabled = false;
		}
		this.btn_equip.ElementObj.transform.localScale = Vector3.one;
		TweenPosition component2 = this._panel.ElementObj.GetComponent<TweenPosition>();
		if (component2 != null)
		{
			component2.enabled = false;
		}
		TweenScale component3 = this._panel.ElementObj.GetComponent<TweenScale>();
		if (component3 != null)
		{
			// Setting from and to both to one means that if the tween is enabled again it cannot
			// rescale the panel.
			component3.from = Vector3.one;
			component3.to = Vector3.one;
			component3.enabled = false;
		}
		// For an empty slot, the quality floor falls back to entry 0, the icon and quality
		// background hide, and the level text clears.
		if (data == null)
		{
			if (this.spr_quality != null)
			{
				this.spr_quality.SetActive(true);
				UITool.LoadSprite(this.spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[0], false, false, null);
			}
			if (this.tex_icon != null)
			{
				this.tex_icon.SetActive(false);
			}
			if (this.tex_quality_bg != null)
			{
				this.tex_quality_bg.SetActive(false);
			}
			if (this.spr_defaultBg != null)
			{
				this.spr_defaultBg.SetActive(true);
				// Each type picks its own placeholder, and Hallows is drawn at half alpha. Types
				// not listed keep whatever sprite the placeholder already had.
				switch (this.m_equipType)
				{
				case eEquipType.Head:
					UITool.LoadSprite(this.spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_helm", false, false, null);
					this.spr_defaultBg.SetAlpha(1f);
					break;
				case eEquipType.Foot:
					UITool.LoadSprite(this.spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_shoe", false, false, null);
					this.spr_defaultBg.SetAlpha(1f);
					break;
				case eEquipType.Ring:
					UITool.LoadSprite(this.spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_ring", false, false, null);
					this.spr_defaultBg.SetAlpha(1f);
					break;
				case eEquipType.Necklace:
					UITool.LoadSprite(this.spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_necklace", false, false, null);
					this.spr_defaultBg.SetAlpha(1f);
					break;
				case eEquipType.Hallows:
					UITool.LoadSprite(this.spr_defaultBg, "atlas_ui_singlegame", "stamp_daofeng", false, false, null);
					this.spr_defaultBg.SetAlpha(0.5f);
					break;
				}
			}
			if (this.spr_quality != null)
			{
				UITool.LoadSprite(this.spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[0], false, false, null);
			}
			if (this.lab_equipLevel != null)
			{
				this.lab_equipLevel.Text = string.Empty;
			}
			this.tex_jewel.SetActive(false);
			this.spr_hole.SetActive(false);
		}
		else if (data.ItemID / 10000000 == (int)eGoodsType.Equip)
		{
			// Reached when the ID divided by 10,000,000 equals the equipment goods type. This is
			// integer division, so 23456789 gives 2. Without static equipment data the method
			// stops right after the reset.
			EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
			if (staticInfo == null)
			{
				return;
			}
			// A socketed item with a known jewel shows the jewel icon, and an empty socket shows
			// the hole. An item with no socket hides both. A jewel ID without static data leaves
			// both as they were.
			byte hasHole = data.HasHole;
			if (hasHole != 0)
			{
				int jewelID = data.JewelID;
				if (jewelID != 0)
				{
					ItemContent staticInfo2 = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
					if (staticInfo2 != null)
					{
						this.tex_jewel.SetActive(true);
						this.spr_hole.SetActive(false);
						UITool.LoadIconTexture(this.tex_jewel, staticInfo2.m_icon, eResType.ItemOrEquip, null, true);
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
			if (this.spr_quality != null)
			{
				this.spr_quality.SetActive(true);
			}
			if (this.tex_icon != null)
			{
				this.tex_icon.SetActive(true);
			}
			if (this.tex_quality_bg != null)
			{
				this.tex_quality_bg.SetActive(true);
			}
			if (this.spr_defaultBg != null)
			{
				this.spr_defaultBg.SetActive(false);
			}
			// Quality is 1-based, so quality 3 reads entry 2. Quality 0 or less maps to entry 0. A
			// quality past the end of the table skips the load and leaves the previous sprite.
			if (this.spr_quality != null && data.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
			{
				UITool.LoadSprite(this.spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[(data.Quality - 1 < 0) ? 0 : (data.Quality - 1)], false, false, null);
			}
			UITool.LoadIconTexture(this.tex_icon, staticInfo.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
			// The quality background texture table uses the same index rule.
			if (this.tex_quality_bg != null && data.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
			{
				UITool.LoadIconTexture(this.tex_quality_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[(data.Quality - 1 < 0) ? 0 : (data.Quality - 1)], eResType.Public, null, false);
			}
			if (this.lab_equipLevel != null)
			{
				// Equipment shows its level, so level 12 gives "Lv. 12".
				this.lab_equipLevel.Text = "Lv. " + data.EquipLevel;
			}
		}
		else if (data.ItemID / 10000000 == (int)eGoodsType.Item)
		{
			// For other goods, quality and icon come from the item table rather than from data. No
			// socket is ever shown, and the label shows the count.
			ItemContent staticInfo3 = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
			if (staticInfo3 == null)
			{
				return;
			}
			this.tex_jewel.SetActive(false);
			this.spr_hole.SetActive(false);
			if (this.spr_quality != null)
			{
				this.spr_quality.SetActive(true);
			}
			if (this.tex_icon != null)
			{
				this.tex_icon.SetActive(true);
			}
			if (this.tex_quality_bg != null)
			{
				this.tex_quality_bg.SetActive(true);
			}
			if (this.spr_defaultBg != null)
			{
				this.spr_defaultBg.SetActive(false);
			}
			if (this.spr_quality != null && staticInfo3.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
			{
				UITool.LoadSprite(this.spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[(staticInfo3.Quality - 1 < 0) ? 0 : (staticInfo3.Quality - 1)], false, false, null);
			}
			UITool.LoadIconTexture(this.tex_icon, staticInfo3.m_icon, eResType.ItemOrEquip, null, true);
			if (this.tex_quality_bg != null && staticInfo3.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
			{
				UITool.LoadIconTexture(this.tex_quality_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[(staticInfo3.Quality - 1 < 0) ? 0 : (staticInfo3.Quality - 1)], eResType.Public, null, false);
			}
			if (this.lab_equipLevel != null)
			{
				this.lab_equipLevel.Text = data.Num.ToString();
			}
		}
	}

	/// <summary>
	/// Releases any earlier particle before creating the new one. The button is passed as the
	/// argument that LoadParticleCallback reads back.
	/// </summary>
	public void CreatreParticle()
	{
		this.btn_equip.ReleaceParticle(eObjectDestroyType.Memory);
		this.btn_equip.CreateParticle(10002703U, new CUIEffectLoading.EffectLoadCompleteDelegate(this.LoadParticleCallback), new object[]
		{
			this.btn_equip
		});
	}

	private void LoadParticleCallback(params object[] args)
	{
		// args[0] is the button passed by CreatreParticle. The null checks skip the setup when no
		// effect object exists.
		CButton cButton = args[0] as CButton;
		if (cButton != null && cButton.EffectObj != null && cButton.EffectObj.EffectObj != null)
		{
			// Reuses or adds the render-order component and sets it one depth above the button so
			// the effect draws over it. The effect is then centred on the button at 1.3 times
			// scale.
			UIParticleRenderQuquq uIParticleRenderQuquq = cButton.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
			if (uIParticleRenderQuquq == null)
			{
				uIParticleRenderQuquq = cButton.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
			}
			uIParticleRenderQuquq.Depth = cButton.Depth + 1;
			uIParticleRenderQuquq.enabled = true;
			cButton.EffectObj.EffectObj.transform.localPosition = Vector3.zero;
			cButton.EffectObj.EffectObj.transform.localScale = 1.3f * Vector3.one;
		}
	}

	public void Rise(Vector3 npcPosition)
	{
		// Gets a target from Common.GetRayPosition using the avatar position, npcPosition and 3.
		// The target is moved by a random 0 to 1 on x and on z. The panel is then tweened over 0.6
		// s, at 0.6 scale, from the NPC's screen position to the target's screen position.
		Vector3 rayPosition = Common.GetRayPosition(SingletonObject<Avatar>.GetInst().GetObject().Position, npcPosition, 3f);
		Vector3 to = rayPosition + new Vector3(UnityEngine.Random.Range(0f, 1f), 0f, UnityEngine.Random.Range(0f, 1f));
		Vector3 uIPosition = this.GetUIPosition(to);
		this.btn_equip.ElementObj.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
		this.uiDropTweenPositoin = TweenPosition.Begin(this.PanelObj, 0.6f, uIPosition);
		this.uiDropTweenPositoin.from = this.GetUIPosition(npcPosition);
		this.uiDropTweenPositoin.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
		this.uiDropTweenPositoin.method = UITweener.Method.EaseOut;
		// Registered as one-shot, so OnRiseFinished runs once when this leg ends.
		EventDelegate.Add(this.uiDropTweenPositoin.onFinished, new EventDelegate.Callback(this.OnRiseFinished), true);
	}

	private void OnRiseFinished()
	{
		// The target is the screen's top-left corner, in the same centred frame that GetUIPosition
		// uses, 768 units high. At 1920×1080 the scale is 1.40625, so x = -960/1.40625 ≈ -682.7
		// and y = 540/1.40625 = 384.
		Vector3 v = new Vector3(0f, Screen.height, 0f);
		float num = Screen.height / 768f;
		float y = num;
		float x = (v.x - Screen.width / 2f) / y;
		float y2 = (v.y - Screen.height / 2f) / num;
		// The flight lasts two seconds. Each fade below waits 1 s and then runs for 1 s, so the
		// graphics reach alpha 0 just as the flight ends and OnPickFinished fires.
		this.uiDropTweenPositoin = TweenPosition.Begin(this.PanelObj, 2f, new Vector3(x, y2, 0f));
		this.uiDropTweenPositoin.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
		this.uiDropTweenPositoin.method = UITweener.Method.EaseIn;
		EventDelegate.Add(this.uiDropTweenPositoin.onFinished, new EventDelegate.Callback(this.OnPickFinished), true);
		this.uiDropTweenAlpha = TweenAlpha.Begin(this.spr_quality.ElementObj, 1f, 0f);
		this.uiDropTweenAlpha.delay = 1f;
		this.uiDropTweenAlpha.method = UITweener.Method.Linear;
		this.uiDropTweenAlpha = TweenAlpha.Begin(this.tex_icon.ElementObj, 1f, 0f);
		this.uiDropTweenAlpha.delay = 1f;
		this.uiDropTweenAlpha.method = UITweener.Method.Linear;
		this.uiDropTweenAlpha = TweenAlpha.Begin(this.tex_quality_bg.ElementObj, 1f, 0f);
		this.uiDropTweenAlpha.delay = 1f;
		this.uiDropTweenAlpha.method = UITweener.Method.Linear;
	}

	private void OnPickFinished()
	{
		// Removes the widget from its container once the flight has ended.
		this.m_parentComponent.RemoveItem(this._panel);
	}

	private Vector3 GetUIPosition(Vector3 worldPosition)
	{
		// Projects the world point through the CCamera singleton's camera to pixels, moves the
		// origin to the screen centre, and divides by height/768. At 1920×1080, pixel (1440, 810)
		// becomes (341.3, 192).
		Vector3 vector = SingletonObject<CCamera>.GetInst().GetCamera().WorldToScreenPoint(worldPosition);
		float num = Screen.height / 768f;
		float y = num;
		float x = (vector.x - Screen.width / 2f) / y;
		float y2 = (vector.y - Screen.height / 2f) / num;
		return new Vector3(x, y2, 0f);
	}
}
