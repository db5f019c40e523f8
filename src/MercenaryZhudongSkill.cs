/*
 * Shows one active skill's icon in a panel added to the given dynamic component, and opens the
 * shared skill tip while the icon is held down, closing it on release. SetSkill must run before a
 * press so the tip has a skill to show.
 */
using UnityEngine;

public class MercenaryZhudongSkill
{
	private SkillContent m_skillContent;

	private CPanel m_panel;

	private CUITexture m_skillTexture;

	private CButton btn_skill;

	private CLabel lab_unlock;

	public MercenaryZhudongSkill(CDynamicComponent zhudongComponent)
	{
		m_panel = zhudongComponent.AddItem("component_mercenary_zhudong", true);
		m_skillTexture = m_panel.GetElementBase("(Texture)zhudong", true) as CUITexture;
		btn_skill = m_panel.GetElementBase("(Button)zhudong", true) as CButton;
		btn_skill.SetDurationPressDelegate(OnSkillPress);
		btn_skill.IntervalTime = 10000f;
		btn_skill.PressTime = 0.2f;
		lab_unlock = m_panel.GetElementBase("(Label)zhudonglevelnotenough", true) as CLabel;
	}

	public void SetSkill(SkillContent content)
	{
		// A null skill is ignored, so the icon and the tip keep the previous skill.
		if (content == null)
		{
			return;
		}
		m_skillContent = content;
		if (m_skillContent != null)
		{
			UITool.LoadIconTexture(m_skillTexture, m_skillContent.Icon, eResType.Skill, null, true);
		}
	}

	public void Clear()
	{
		// Only the texture is cleared; the stored skill stays, so a press after Clear still shows
		// its tip.
		m_skillTexture.texture = null;
	}

	private void OnSkillPress(CButton button, bool pressed)
	{
		if (pressed)
		{
			SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(m_skillContent);
		}
		else
		{
			SingletonObject<SkillTipMediator>.GetInst().Close(null);
		}
	}
}
