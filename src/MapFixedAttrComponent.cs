/*
 * The fixed effect line in the tip of a map item: the description of the skill the map always
 * carries (the item's ExtraArg, a SkillUpHolder key).
 */
using UnityEngine;

public class MapFixedAttrComponent
{
    private CPanel m_panel;
    private CLabel m_attr_alone;

    public MapFixedAttrComponent(CDynamicComponent parent, int skillUpID)
    {
        m_panel = parent.AddItem("component_item_tip");
        CLabel key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        key.SetActive(false);
        CLabel val = m_panel.GetElementBase("(Label)attr_value") as CLabel;
        val.SetActive(false);
        m_attr_alone = m_panel.GetElementBase("(Label)attr_alone") as CLabel;

        SkillUpContent skill = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        m_attr_alone.Text = skill != null ? "[ffffff]" + Common.GetText(skill.Des) + "[-]" : string.Empty;
    }
}
