/*
 * Runs the hire screen. Three slot components are built once in AddEvent, filled from the avatar's
 * shop list by position, and recolored through CheckPrice when gold changes. A refresh costs gold
 * and asks for confirmation when any slot holds quality 5 or higher. It then refills the slots and
 * locks the refresh button for half a second, which Update counts down before unlocking it.
 * Opening applies a blur to the UI camera, and Close removes it along with each slot's 3D model.
 */
using System.Collections.Generic;

using UnityEngine;

public class MercenaryShopMediator : ResourceMediator
{
	private CButton btn_refresh;

	private CLabel lab_refresh;

	private Timer m_refreshTimer;

	private CButton btn_back;

	private CUITexture tex_bg;

	private CLabel lab_time;

	private CDynamicComponent m_dynamicComponent;

	private List<MercenaryShopComponent> m_mercenaryList = new List<MercenaryShopComponent>();

	public MercenaryShopMediator()
		: base("panel_ui_mercenaryshop", true, false, "component_mercenary")
	{
	}

	protected override void AddEvent()
	{
		base.AddEvent();
		btn_refresh = panel.GetElementBase("(Button)refresh", true) as CButton;
		btn_refresh.SetClickDelegate(OnClickRefresh, 0u, false, true);
		lab_refresh = panel.GetElementBase("(Label)tip", true) as CLabel;
		btn_back = panel.GetElementBase("(Button)back", true) as CButton;
		btn_back.SetClickDelegate(OnClickBack, 0u, false, true);
		lab_time = panel.GetElementBase("(Label)time", true) as CLabel;
		tex_bg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
		m_dynamicComponent = panel.GetElementBase("(DynamicComponent)mercenary", true) as CDynamicComponent;
		// Exactly three slots are made; InitData, CheckPrice and Close all index 0 to 2 and rely
		// on this count.
		for (int i = 0; i < 3; i++)
		{
			MercenaryShopComponent item = new MercenaryShopComponent(this, m_dynamicComponent, i);
			m_mercenaryList.Add(item);
		}
		m_refreshTimer = new Timer();
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
		Common.SetStaticLabel(panel, "(Label)choiceequip", 3800001);
		Common.SetStaticLabel(panel, "(Label)refresh", 2000203);
	}

	protected override void UpdatePanel()
	{
		base.UpdatePanel();
		UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
		OpenEffect();
		InitData();
		m_dynamicComponent.RepositionNow(true);
	}

	public void InitData()
	{
		List<MercenaryData> mercenaryShopData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MercenaryShopData;
		for (int i = 0; i < 3; i++)
		{
			bool found = false;
			foreach (MercenaryData item in mercenaryShopData)
			{
				if (item.Pos == i)
				{
					m_mercenaryList[i].SetMercenaryInfo(item);
					found = true;
					break;
				}
			}
			if (!found)
			{
				m_mercenaryList[i].SetMercenaryInfo(null);
			}
		}
		int refreshGold = SingletonObject<MercenaryManager>.GetInst().GetRefreshGold();
		lab_refresh.Text = Common.GetTextS(2000200u, refreshGold);
	}

	public override void OpenEffect()
	{
		UnityEngine.Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
		if (null != camera)
		{
			SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f, null, null), 8);
		}
	}

	/// <summary>
	/// The shop opens only when IsBuyMercenary is 1; otherwise the gift screen opens instead, and
	/// OpenDirect skips this check.
	/// </summary>
	public override void Open(LoadUICallback callback)
	{
		if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IsBuyMercenary == 1)
		{
			base.Open(callback);
		}
		else
		{
			SingletonObject<MercenaryGiftMediator>.GetInst().Open(null);
		}
	}

	public void OpenDirect()
	{
		base.Open(null);
	}

	public override void Close(CButton source = null)
	{
		base.Close(source);
		// Slot models are released after the base close, then the blur created in OpenEffect is
		// removed.
		for (int i = 0; i < 3; i++)
		{
			m_mercenaryList[i].Release();
		}
		SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
	}

	private void OnClickRefresh(CButton button)
	{
		// Any slot at quality 5 or above routes the refresh through an OK/Cancel popup, and
		// Refresh runs only on OK.
		bool isShowTip = false;
		foreach (MercenaryShopComponent item in m_mercenaryList)
		{
			if (item.Quality >= 5)
			{
				isShowTip = true;
				break;
			}
		}
		if (isShowTip)
		{
			SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(3800005u), delegate(PopFrameMediator.ClickType clickType)
			{
				if (clickType == PopFrameMediator.ClickType.clickOk)
				{
					Refresh();
				}
			}, true);
		}
		else
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		int refreshGold = SingletonObject<MercenaryManager>.GetInst().GetRefreshGold();
		// The cost is passed negated; when CheckGold fails, the method returns before any refresh
		// is requested.
		if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-refreshGold, this))
		{
			return;
		}
		// Only a successful refresh reloads the slots and starts the 0.5 second lock that Update
		// releases.
		if (SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(false))
		{
			InitData();
			m_refreshTimer.SetTimer(0.5f);
			btn_refresh.SetGrayscale(true);
			btn_refresh.EnabledEvent(false);
		}
	}

	public void CheckPrice(int currGold)
	{
		for (int i = 0; i < 3; i++)
		{
			m_mercenaryList[i].CheckPrice(currGold);
		}
	}

	private void OnClickBack(CButton button = null)
	{
		Close();
		SingletonObject<HomeMainMediator>.GetInst().Open(null);
	}

	public override void Update()
	{
		base.Update();
		// While the lock runs, the button shows its text plus the seconds left to one decimal,
		// e.g. "(0.3)"; on expiry the plain text, color and input come back and the timer is
		// released.
		if (m_refreshTimer != null && m_refreshTimer.IsStart())
		{
			if (m_refreshTimer.IsExpired(false))
			{
				btn_refresh.Text = Common.GetText(2000203u);
				btn_refresh.SetGrayscale(false);
				btn_refresh.EnabledEvent(true);
				m_refreshTimer.Release();
			}
			else
			{
				btn_refresh.Text = Common.GetText(2000203u) + "(" + m_refreshTimer.GetLeftTime().ToString("f1") + ")";
			}
		}
		if (lab_time != null)
		{
			// The offer countdown label is rewritten every frame from the timer manager.
			int leftMercenaryLeftTime = SingletonObject<CTimerManager>.GetInst().GetLeftMercenaryLeftTime();
			lab_time.Text = Common.GetText(3800006u) + Common.TimeToString(leftMercenaryLeftTime);
		}
	}
}
