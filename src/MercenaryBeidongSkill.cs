/*
 * Shows one passive skill-upgrade entry as a round icon on a frame sprite, and shows the shared
 * skill tip while the icon is pressed, closing it on release. SetSkillData picks the frame and
 * loads the icon; Clear empties both the texture and its material.
 */
using UnityEngine;

public class MercenaryBeidongSkill
{
	private CPanel m_panel;

	private CUITexture m_skillTexture;

	private CButton btn_skill;

	private SkillUpContent m_skillUpContent;

	public MercenaryBeidongSkill(CDynamicComponent beidongComponent)
	{
		m_panel = beidongComponent.AddItem("component_mercenary_beidong", true);
		m_skillTexture = m_panel.GetElementBase("(Texture)beidong", true) as CUITexture;
		btn_skill = m_panel.GetElementBase("(Button)beidong", true) as CButton;
		btn_skill.SetDurationPressDelegate(OnSkillPress);
		btn_skill.IntervalTime = 10000f;
		btn_skill.PressTime = 0.2f;
	}

	public void Clear()
	{
		m_skillTexture.texture = null;
		m_skillTexture.Material = null;
	}

	public void SetSkillData(SkillUpContent content)
	{
		m_skillUpContent = content;
		// The last digit of Key picks the frame: Key 10423 gives 3 and "btn_headfloor3"; digits
		// other than 1 to 3 leave the sprite as it was.
		int num = m_skillUpContent.Key % 10;
		if (num == 1)
		{
			btn_skill.MySprite.spriteName = "btn_headfloor_big";
		}
		else if (num == 2)
		{
			btn_skill.MySprite.spriteName = "btn_headfloor2";
		}
		else if (num == 3)
		{
			btn_skill.MySprite.spriteName = "btn_headfloor3";
		}
		UITool.LoadShieldIcon(eResType.Skill, m_skillTexture, m_skillUpContent.SkillIcon, eShieldHeadIconType.Round, null, false);
	}

	private void OnSkillPress(CButton button, bool pressed)
	{
		if (pressed)
		{
			SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(m_skillUpContent, 1, 0);
		}
		else
		{
			SingletonObject<SkillTipMediator>.GetInst().Close(null);
		}
	}
}
