/*
 * Drives one of the three hire slots. SetMercenaryInfo fills in the name, the price and a
 * rotatable 3D model rendered into the icon texture, or empties the slot on null. The model loads
 * asynchronously, and NpcLoadComplete then places it by slot index. Buying checks gold, then
 * roster room, then asks the manager to hire, and clears the slot on success. The parent mediator
 * reads Quality to decide whether a refresh needs confirmation.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MercenaryShopComponent
{
	private CLabel lab_itemName;

	private CLabel lab_price;

	private CUITexture tex_itemIcon;

	private CButton btn_buy;

	private CButton btn_mercenary;

	private MercenaryData m_mercenaryData;

	private CPanel m_panel;

	private BaseMediator m_parentMediator;

	private NpcLoading m_avatarLoading;

	private int m_nIndex;

	/// <summary>
	/// Set to 0 when the slot is empty, so an empty slot never triggers the refresh prompt.
	/// </summary>
	public byte Quality;

	public MercenaryShopComponent(MercenaryShopMediator parentMediator, CDynamicComponent parrent, int index)
	{
		m_nIndex = index;
		m_parentMediator = parentMediator;
		m_panel = parrent.AddItem("component_mercenary", true);
		lab_itemName = m_panel.GetElementBase("(Label)name", true) as CLabel;
		lab_price = m_panel.GetElementBase("(Label)price", true) as CLabel;
		tex_itemIcon = m_panel.GetElementBase("(Texture)icon", true) as CUITexture;
		tex_itemIcon.SetClickDelegate(OnClickTexture);
		btn_buy = m_panel.GetElementBase("(Button)buy", true) as CButton;
		btn_buy.SetClickDelegate(OnClickBuy, 0u, false, true);
		btn_mercenary = m_panel.GetElementBase("(Button)mercenary", true) as CButton;
		btn_mercenary.SetClickDelegate(OnClickMercenary, 0u, false, false);
	}

	public void CheckPrice(int currGold)
	{
		if (m_mercenaryData == null)
		{
			return;
		}
		int employPrice = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(m_mercenaryData);
		// A price above current gold is wrapped in an NGUI color tag: price 500 with 300 gold
		// gives "[ff2222]500[-]"; with equal gold it shows plain "500".
		if (employPrice > currGold)
		{
			lab_price.Text = "[ff2222]" + employPrice + "[-]";
		}
		else
		{
			lab_price.Text = employPrice.ToString();
		}
	}

	public void SetMercenaryInfo(MercenaryData data)
	{
		m_mercenaryData = data;
		// An empty slot hides the detail button and frees its model; the name and price labels are
		// not touched.
		if (data == null)
		{
			btn_mercenary.SetActive(false);
			Release();
			Quality = 0;
			return;
		}
		btn_mercenary.SetActive(true);
		MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
		if (staticInfo != null)
		{
			lab_itemName.Text = Common.GetText(staticInfo.Name);
			lab_itemName.SetColor(Common.GetQualityColor(staticInfo.Quality));
			int employPrice = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(m_mercenaryData);
			lab_price.Text = employPrice.ToString();
			// CheckPrice overwrites the plain price just set with the gold-aware version.
			CheckPrice(SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold);
			btn_buy.Text = Common.GetText(3800004u);
			CreateNpc();
			Quality = staticInfo.Quality;
		}
	}

	private void CreateNpc()
	{
		// Any earlier model is released first, so each slot holds at most one loader.
		if (m_avatarLoading != null)
		{
			m_avatarLoading.Release(eObjectDestroyType.Memory);
			m_avatarLoading = null;
		}
		m_avatarLoading = new NpcLoading(true, false);
		m_avatarLoading.Init();
		m_avatarLoading.loadComplete = NpcLoadComplete;
		m_avatarLoading.CameraTrans.localPosition = Vector3.zero;
		m_avatarLoading.CreatNpc((uint)m_mercenaryData.MercenaryID, 1);
		m_avatarLoading.SetUITexture = tex_itemIcon;
		m_avatarLoading.Depth = 18;
	}

	private void NpcLoadComplete()
	{
		// The load can finish after the slot was emptied or refilled, so missing data or a missing
		// model object ends the setup here.
		if (m_avatarLoading == null || null == m_avatarLoading.avatarObj || m_mercenaryData == null)
		{
			return;
		}
		MercenaryContent staticInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
		if (staticInfo == null)
		{
			return;
		}
		MuoseSpin muoseSpin = m_avatarLoading.avatarObj.GetComponent<MuoseSpin>();
		// A spin component already on the model is re-enabled rather than added a second time.
		if (muoseSpin == null)
		{
			muoseSpin = m_avatarLoading.avatarObj.AddComponent<MuoseSpin>();
		}
		else
		{
			muoseSpin.enabled = true;
		}
		muoseSpin.speed = 10f;
		muoseSpin.mCamera = m_avatarLoading.GetCamera;
		m_avatarLoading.avatarObj.transform.localScale = Vector3.one * staticInfo.Size;
		// The slot index sets the x position (-2.97, 0, 3.23) at a shared height and depth, all
		// turned 180 degrees about y; other indexes keep the model where it loaded.
		if (m_nIndex == 0)
		{
			m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-2.97f, -1.34f, 9f);
			m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
		else if (m_nIndex == 1)
		{
			m_avatarLoading.avatarObj.transform.localPosition = new Vector3(0f, -1.34f, 9f);
			m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
		else if (m_nIndex == 2)
		{
			m_avatarLoading.avatarObj.transform.localPosition = new Vector3(3.23f, -1.34f, 9f);
			m_avatarLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
	}

	private void OnClickTexture(CUITexture texture = null)
	{
		if (m_mercenaryData == null)
		{
			return;
		}
	}

	private void OnClickBuy(CButton button = null)
	{
		if (m_mercenaryData == null)
		{
			return;
		}
		int employPrice = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(m_mercenaryData);
		// Gold is checked first, then roster size: with 10 or more hired mercenaries a red tip
		// shows and nothing is hired.
		if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-employPrice, m_parentMediator))
		{
			return;
		}
		List<MercenaryData> myMercenaryData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.MyMercenaryData;
		if (myMercenaryData.Count >= 10)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800002u), Color.red);
			return;
		}
		if (SingletonObject<MercenaryManager>.GetInst().EmployMercenary(m_mercenaryData, true))
		{
			// Once hired, the slot is emptied so the same offer cannot be bought twice.
			SetMercenaryInfo(null);
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(3800003u), Color.green);
		}
	}

	private void OnClickMercenary(CButton button = null)
	{
		// Closing the shop releases every slot's model before the detail screen opens, and that
		// screen's open callback fills it with this slot's data.
		SingletonObject<MercenaryShopMediator>.GetInst().Close();
		SingletonObject<MercenaryMediator>.GetInst().FromShop = true;
		SingletonObject<MercenaryMediator>.GetInst().Open(delegate
		{
			SingletonObject<MercenaryMediator>.GetInst().InitMercenaryInfo(m_mercenaryData, false);
		});
	}

	public void Release()
	{
		if (m_avatarLoading != null)
		{
			m_avatarLoading.Release(eObjectDestroyType.Memory);
		}
	}
}
