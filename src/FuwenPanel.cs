/*
 * Manages a panel of three slots, typed 1 to 3, whose item IDs together may form a combination
 * that FuwenManager recognises. Each slot change calls CheckActive. It collects the IDs in slot
 * order and stores the combination ID that FuwenManager returns. When that ID is non-zero, it
 * shows the description and enables the activate button. A successful activation clears every slot
 * through the private Init, then plays an effect and a sound. The public Init must run first,
 * because it creates the slots that the other methods index.
 */
using System;
using System.Collections.Generic;
using Games.Item;
using UnityEngine;

public class FuwenPanel
{
	private CPanel m_panel;

	private PlayerInfoMediator m_parentMediator;

	private CDynamicComponent m_fuwenComponent;

	private List<FuwenInlayComponent> m_fuwenList = new List<FuwenInlayComponent>();

	private CLabel lab_attr;

	private CButton btn_active;

	private CButton btn_fuwen;

	/// <summary>
	/// Combination ID from the last CheckActive, where 0 means none. The private Init does not
	/// clear it.
	/// </summary>
	private int m_nCurrFuwenID;

	public void Init(PlayerInfoMediator parentMediator, CPanel panel)
	{
		this.m_panel = panel;
		this.m_parentMediator = parentMediator;
		this.m_fuwenComponent = (panel.GetElementBase("(DynamicComponent)fuwencomponent", true) as CDynamicComponent);
		this.lab_attr = (panel.GetElementBase("(Label)fuwenattr", true) as CLabel);
		this.btn_active = (panel.GetElementBase("(Button)fuwenactive", true) as CButton);
		this.btn_active.SetClickDelegate(new ClickDelegate(this.OnClickActive), 0u, false, true);
		this.btn_fuwen = (panel.GetElementBase("(Button)fuwenrecord", true) as CButton);
		this.btn_fuwen.SetClickDelegate(new ClickDelegate(this.OnClickRecord), 0u, false, true);
		// Slot i gets type i + 1, so the list order matches types 1, 2 and 3. CheckActive and the
		// private Init both index exactly three entries.
		for (int i = 0; i < 3; i++)
		{
			FuwenInlayComponent item = new FuwenInlayComponent(this, this.m_fuwenComponent, (byte)(i + 1));
			this.m_fuwenList.Add(item);
		}
		// Lays out the three new slots in the container immediately.
		this.m_fuwenComponent.RepositionNow(true);
	}

	private void OnClickActive(CButton button)
	{
		if (this.m_nCurrFuwenID == 0)
		{
			return;
		}
		// Only a true result resets the slots and plays the feedback. On false the selection stays
		// as it is.
		if (SingletonObject<FuwenManager>.GetInst().ActiveFuwen(this.m_nCurrFuwenID))
		{
			this.Init();
			this.btn_fuwen.CreateParticle(10002701U, new CUIEffectLoading.EffectLoadCompleteDelegate(this.onLoadActiveEffect), new object[0]);
			SingletonObject<CMusicManager>.GetInst().CreateUISound(2954u);
		}
	}

	private void EnableAvtiveBtn(bool enable)
	{
		// A disabled button is also shown greyed out.
		this.btn_active.Enabled = enable;
		this.btn_active.SetGrayscale(!enable);
	}

	private void OnClickRecord(CButton button)
	{
		SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
		SingletonObject<FuwenMediator>.GetInst().Open(null);
	}

	public void ResetLabelLanguage()
	{
		Common.SetStaticLabel(this.m_panel, "(Label)fuwentitle", 5500004);
		this.btn_active.Text = Common.GetText(5500005);
		this.btn_fuwen.Text = Common.GetText(5500006);
	}

	private void Init()
	{
		// Puts all three slots back to ID 0 and the panel into its no-combination state.
		for (int i = 0; i < 3; i++)
		{
			this.m_fuwenList[i].SetInfo(0);
		}
		this.lab_attr.Text = "[ffffff]" + Common.GetText(5500007) + "[-]";
		this.EnableAvtiveBtn(false);
		this.btn_active.ReleaceParticle(eObjectDestroyType.Memory);
		this.btn_fuwen.ReleaceParticle(eObjectDestroyType.Memory);
	}

	public void CheckActive()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < 3; i++)
		{
			list.Add(this.m_fuwenList[i].ItemID);
		}
		// The list is in slot order 1, 2, 3, as built in the public Init.
		this.m_nCurrFuwenID = SingletonObject<FuwenManager>.GetInst().CheckActive(list);
		if (this.m_nCurrFuwenID != 0)
		{
			// A non-zero ID starts the highlight effect on the activate button and shows the
			// combination text. Zero removes both.
			this.btn_active.CreateParticle(10001201U, new CUIEffectLoading.EffectLoadCompleteDelegate(this.OnLoadEffect), new object[0]);
			this.lab_attr.Text = SingletonObject<FuwenManager>.GetInst().GetFuwenDescribe(this.m_nCurrFuwenID);
			this.EnableAvtiveBtn(true);
		}
		else
		{
			this.btn_active.ReleaceParticle(eObjectDestroyType.Memory);
			this.EnableAvtiveBtn(false);
			this.lab_attr.Text = "[ffffff]" + Common.GetText(5500007) + "[-]";
		}
	}

	private void OnLoadEffect(params object[] args)
	{
		if (this.btn_active.EffectObj != null && this.btn_active.EffectObj.EffectObj != null)
		{
			// Offsets and stretches the effect to fit the activate button, one depth above it.
			this.btn_active.EffectObj.EffectObj.transform.localPosition = new Vector3(0.2f, -0.26f, 0f);
			this.btn_active.EffectObj.EffectObj.transform.localScale = new Vector3(1.9f, 0.64f, 1f);
			UIParticleRenderQuquq uIParticleRenderQuquq = this.btn_active.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
			if (uIParticleRenderQuquq == null)
			{
				uIParticleRenderQuquq = this.btn_active.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
			}
			uIParticleRenderQuquq.Depth = this.btn_active.Depth + 1;
		}
	}

	private void onLoadActiveEffect(params object[] args)
	{
		if (this.btn_fuwen.EffectObj != null && this.btn_fuwen.EffectObj.EffectObj != null)
		{
			// Places the effect relative to the record button, rotated 56.37 degrees about z and
			// one depth above the button, then calls PlayOverRelease on it.
			this.btn_fuwen.EffectObj.EffectObj.transform.localPosition = new Vector3(7.5f, 373.97f, 0f);
			this.btn_fuwen.EffectObj.EffectObj.transform.localRotation = Quaternion.Euler(0f, 0f, 56.37f);
			this.btn_fuwen.EffectObj.EffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
			UIParticleRenderQuquq uIParticleRenderQuquq = this.btn_fuwen.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
			if (uIParticleRenderQuquq == null)
			{
				uIParticleRenderQuquq = this.btn_fuwen.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
			}
			uIParticleRenderQuquq.Depth = this.btn_fuwen.Depth + 1;
			this.btn_fuwen.EffectObj.PlayOverRelease();
		}
	}

	public void UpdatePanel()
	{
		// Refreshing clears all selections rather than restoring the earlier ones.
		this.Init();
	}

	public void Close()
	{
	}
}
