/*
 * Runs the recharge screen, with a tab that lists diamond purchases and a tab that lists the
 * diamond shop. Both tabs fill the same dynamic component from the shop table, choosing entries by
 * ShopType. AddEvent binds the elements and sizes the background and clip area to the screen.
 * UpdatePanel blurs the view, selects the recharge tab and pauses movement and the scene during
 * battle, and Close undoes the blur and the pause. OpenFromMediator remembers the calling screen
 * so the back button can reopen it.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class RechargeMediator : ResourceMediator
{
	private CButton btn_back;
	private CUITexture tex_titleBg;
	private CTabButton tb_diamond;	
	private CTabButton tb_diamondShop;
	private CDynamicComponent m_diamondComponent;

	/// <summary>
	/// Screen this one was opened from, and whether it was closed then and should be reopened on
	/// back.
	/// </summary>
	private BaseMediator m_fromMediator;
	private bool m_closeFromMediator;

	private CSprite spr_allBg;
	private GameObject m_goRecharge;
	private UIPanel m_rechargePanel;

    public RechargeMediator()
		: base("panel_ui_recharge", true, true, 
		new string[]{ 
			"(component)diamondbuy",
			"(component)diamondshop"})
		{
			// empty
		}

	protected override void AddEvent()
	{
		base.AddEvent ();

		btn_back = (CButton)(panel.GetElementBase("(Button)back", true));
		btn_back.SetClickDelegate(OnClickBack, 0, false, true);

		tex_titleBg = (CUITexture)(panel.GetElementBase("(Texture)texttipsbg", true));

		tb_diamond = (CTabButton)(panel.GetElementBase("(TabButton)recharge", true));
		tb_diamond.SetStateChange(OnDiamondStateChange);

		tb_diamondShop = (CTabButton)(panel.GetElementBase("(TabButton)shop", true));
		tb_diamondShop.SetStateChange(OnDiamondShopStateChange);

		m_diamondComponent = (CDynamicComponent)(panel.GetElementBase("(DynamicComponent)diamond", true));
	
		spr_allBg = (CSprite)(panel.GetElementBase("(Sprite)allbg", true));
		m_goRecharge = panel.FindChild("main/recharge");
		// A UIPanel is needed so that the clip region can be set below.
		m_rechargePanel = m_goRecharge.GetComponent<UIPanel>();
		if (m_rechargePanel == null)
		{
			m_rechargePanel = m_goRecharge.AddComponent<UIPanel>();
		}

		SetGoldEnable(false);
		SetDiamondEnable(false);

		AdjustBgAndSoftClip();
	}

	// 调整背景和软裁剪
	private void AdjustBgAndSoftClip()
	{
		Vector2 vScreenSize = SingletonObject<UIManager>.GetInst().GetScreenSize();
		// Background spans the full screen width at a fixed height of 460.
		spr_allBg.SetSpriteSize(new Vector2(vScreenSize.x, 460f));
		m_rechargePanel.baseClipRegion = new Vector4(0, -157.8f, vScreenSize.x, 455.8f);

		// Shifts the list left by half the width beyond 1024. A screen 1136 wide gives fOffX 56
		// and x -56, and a 1024 screen gives 0.
		float fOffX = (vScreenSize.x - 1024f) / 2f;
		m_diamondComponent.LocalPosition = new Vector3(-fOffX, 0f, 0f);
	}

	void OnClickBack(CButton button)
	{
        Close(null);
		// The caller is reopened only when OpenFromMediator closed it; the reference is then
		// cleared either way.
		if (m_fromMediator != null && m_closeFromMediator)
		{
			m_fromMediator.Open(null);
		}
		m_fromMediator = null;
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage ();

		Common.SetStaticLabel(panel, "(Label)choiceequip", 2900001); //充值

		if (null != tb_diamond)
		{
			tb_diamond.Text = Common.GetText(2900002); //充值
		}

		if (null != tb_diamondShop)
		{
			tb_diamondShop.Text = Common.GetText(2900003); //商店
		}
	}
	
	protected override void UpdatePanel()
	{
		base.UpdatePanel ();

		UITool.LoadIconTexture(tex_titleBg, "title_ration", eResType.Public, null);

		OpenEffect();

		//角色选择界面进入需要调整位置
		if (m_fromMediator != null && m_fromMediator.PanelName.Equals("panel_ui_selectrole"))
		{
			tb_diamondShop.ElementObj.transform.localPosition = new Vector3(-20000, 92, 0f);
		}
		else
		{
			tb_diamondShop.ElementObj.transform.localPosition = new Vector3(-242, 92, 0f);
		}

		tb_diamond.ToggleValue = true;

		// Pauses movement and the scene in battle; Close resumes both.
		if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
		{
			SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
			SingletonObject<BattleScene>.GetInst().Pause(true);
		}
	}

	public override void OpenEffect()
	{
		Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
		if (null != cam)
		{
			// 虚化
			SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3.0f, 0.25f), 8);
		}
	}

	public override void Close(CButton source = null)
	{
		base.Close(source);

		SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

		// Leaves the shop tab selected on close; UpdatePanel selects the recharge tab again on the
		// next open.
		tb_diamondShop.ToggleValue = true;

		if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
		{
			SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
			SingletonObject<BattleScene>.GetInst().Pause(false);
		}
	}
	
	protected override void Release ()
	{
		base.Release ();
		m_diamondComponent.ClearItem();
	}

	void OnDiamondStateChange(CTabButton tabButton, bool state)
	{
		// Tab changes that arrive while the mediator is closed do not rebuild the list.
		if (mediatorState == eBaseMediatorState.Close)
		{
			return;
		}

		if (state)
		{
			// Clears the old entries and resets the clip offset before adding one
			// RechargeComponent per ShopType 1 entry.
			m_diamondComponent.ClearItem();
			Common.SetPanelClip(m_rechargePanel, new Vector3(0, 0, 0));

			Dictionary<int, ShopContent> dictShop = HolderManager.m_ShopHolder.GetDict();
			foreach (KeyValuePair<int, ShopContent> kvp in dictShop)
			{
				if (kvp.Value.ShopType == 1)
				{
					RechargeComponent comp = new RechargeComponent(m_diamondComponent, kvp.Key);
				}
			}

			// Lays out the items once, after all of them have been added.
			m_diamondComponent.RepositionNow(true);
		}
	}

	void OnDiamondShopStateChange(CTabButton tabButton, bool state)
	{
		if (mediatorState == eBaseMediatorState.Close)
		{
			return;
		}

		if (state)
		{
			m_diamondComponent.ClearItem();
			Common.SetPanelClip(m_rechargePanel, new Vector3(0, 0, 0));

			Dictionary<int, ShopContent> dictShop = HolderManager.m_ShopHolder.GetDict();
			foreach (KeyValuePair<int, ShopContent> kvp in dictShop)
			{
				// The shop tab lists shop types 2 to 5, and the recharge tab lists type 1.
				if (kvp.Value.ShopType == 2
					|| kvp.Value.ShopType == 3
					|| kvp.Value.ShopType == 4
					|| kvp.Value.ShopType == 5)
				{
					DiamondShopComponent comp = new DiamondShopComponent(m_diamondComponent, kvp.Key);
				}
			}

			m_diamondComponent.RepositionNow(true);
		}
	}

	// 屏蔽掉金币钻石按钮点击
	protected override void OnClickGold(CButton button)
	{
		
	}
	
	protected override void OnClickDiamond(CButton button)
	{
		
	}

	/// <summary>
	/// With closeFromMediator false the caller stays open and is not reopened on back.
	/// </summary>
	public void OpenFromMediator(BaseMediator bm, bool closeFromMediator = true)
	{
		m_fromMediator = bm;
		m_closeFromMediator = closeFromMediator;
		if (m_fromMediator != null && closeFromMediator)
		{
			m_fromMediator.Close(null);
		}
		Open(null);
	}
}
