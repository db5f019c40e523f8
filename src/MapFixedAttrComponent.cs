/*
 * The fixed effect line in the tip of a map item: the description of the skill the map always
 * carries (the item's ExtraArg, a SkillUpHolder key).
 */
using UnityEngine;

public class MapFixedAttrComponent
{
    public MapFixedAttrComponent(CDynamicComponent parent, int skillUpID)
    {
        SkillUpContent skill = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        MapAttrComponent.AddLine(parent).Text = skill != null ? "[ffffff]" + Common.GetText(skill.Des) + "[-]" : string.Empty;
    }
}
