/*
 * One effect line in the tip of a map item: the MapBuffHolder effect rolled on the map, worded as
 * the battle screen words it (who it affects, whether it raises or lowers, and by how much), red
 * for a hardship and green for a drop bonus.
 */
using UnityEngine;

/// <summary>
/// Builds one line in a map item's tip for an effect rolled on the map. The constructor adds a line
/// through AddLine and fills it with the text GetBuffText puts together from the MapBuffHolder row.
/// AddLine hides the tip item's key and value labels and returns its single wide label, which
/// MapFixedAttrComponent writes into as well. GetBuffText joins a target word, an attribute name, a
/// change word and the amount inside a colour tag. When the row is missing or its attribute type
/// has no case, the line is still added but left empty.
/// </summary>
public class MapAttrComponent
{
    public MapAttrComponent(CDynamicComponent parent, int buffID, double value)
    {
        AddLine(parent).Text = GetBuffText(buffID, value);
    }

    /// <summary>
    /// Adds a tip line that shows one text across: its key and value labels are hidden.
    /// </summary>
    internal static CLabel AddLine(CDynamicComponent parent)
    {
        // Each call adds a new tip item, so every effect gets its own line in the order the calls
        // are made.
        CPanel panel = parent.AddItem("component_item_tip");
        panel.GetElementBase("(Label)attr_key").SetActive(false);
        panel.GetElementBase("(Label)attr_value").SetActive(false);
        return panel.GetElementBase("(Label)attr_alone") as CLabel;
    }

    private static string GetBuffText(int buffID, double value)
    {
        MapBuffContent content = HolderManager.m_MapBuffHolder.GetStaticInfo(buffID);
        if (content == null)
        {
            // An unknown buff id yields an empty string, so the line the constructor already added
            // stays blank instead of failing.
            return string.Empty;
        }

        // Only ObjType 1, 2 and 3 choose a target word; any other value, 4 included, leaves it
        // empty, and the text then starts with the attribute name.
        string target = string.Empty;
        if (content.ObjType == 1)
        {
            target = Common.GetText(2500008);
        }
        else if (content.ObjType == 2)
        {
            target = Common.GetText(1000020);
        }
        else if (content.ObjType == 3)
        {
            target = Common.GetText(2500005);
        }

        // BuffOrDebuff 1 gets a change word only for ObjType 4. BuffOrDebuff 2 chooses by
        // AdditionType 1 or 2, and ObjType 3 takes its own pair of texts. Every other combination
        // leaves the word empty.
        string change = string.Empty;
        if (content.BuffOrDebuff == 1)
        {
            if (content.ObjType == 4)
            {
                change = Common.GetText(1000025);
            }
        }
        else if (content.BuffOrDebuff == 2)
        {
            if (content.AdditionType == 1)
            {
                change = Common.GetText(content.ObjType == 3 ? 2500010 : 2500007);
            }
            else if (content.AdditionType == 2)
            {
                change = Common.GetText(content.ObjType == 3 ? 1000026 : 1000025);
            }
        }

        // The value is in hundredths of a percent, and "0.#" keeps at most one decimal: 1250 gives
        // "12.5%", 1200 gives "12%" and 1234 gives "12.3%".
        string percent = (value / 100.0f).ToString("0.#") + "%";
        // Every stat case has the same shape, red text between [ff2222] and the closing [-]; only
        // the text id of the attribute name differs.
        switch ((eMapAttr)content.AttrType)
        {
            case eMapAttr.MaxHp:
                return "[ff2222]" + target + Common.GetText(2000051) + change + percent + "[-]";
            case eMapAttr.MaxMp:
                return "[ff2222]" + target + Common.GetText(2000052) + change + percent + "[-]";
            case eMapAttr.Attack:
                return "[ff2222]" + target + Common.GetText(2000053) + change + percent + "[-]";
            case eMapAttr.Armor:
                return "[ff2222]" + target + Common.GetText(2000054) + change + percent + "[-]";
            case eMapAttr.HitRate:
                return "[ff2222]" + target + Common.GetText(2000127) + change + percent + "[-]";
            case eMapAttr.DodgeRate:
                return "[ff2222]" + target + Common.GetText(2000057) + change + percent + "[-]";
            case eMapAttr.BingoRate:
                return "[ff2222]" + target + Common.GetText(2000055) + change + percent + "[-]";
            case eMapAttr.MoveSpeed:
                return "[ff2222]" + target + Common.GetText(2000058) + change + percent + "[-]";
            case eMapAttr.MpRecover:
                return "[ff2222]" + target + Common.GetText(2000061) + change + percent + "[-]";
            case eMapAttr.BingoDamage:
                return "[ff2222]" + target + Common.GetText(2000056) + change + percent + "[-]";
            case eMapAttr.DamageReduce:
                return "[ff2222]" + target + Common.GetText(2000062) + change + percent + "[-]";
            case eMapAttr.DamageAdd:
                return "[ff2222]" + target + Common.GetText(2000063) + change + percent + "[-]";
            case eMapAttr.SuckBlood:
                return "[ff2222]" + target + Common.GetText(2000065) + change + percent + "[-]";
            case eMapAttr.DamageReflex:
                return "[ff2222]" + target + Common.GetText(2000064) + change + percent + "[-]";
            case eMapAttr.CDReduce:
                return "[ff2222]" + target + Common.GetText(2000066) + change + percent + "[-]";
            case eMapAttr.HpRecover:
                return "[ff2222]" + target + Common.GetText(2000060) + change + percent + "[-]";
            case eMapAttr.AttackSpeed:
                return "[ff2222]" + target + Common.GetText(2000059) + change + percent + "[-]";
            case eMapAttr.Luck:
                return "[ff2222]" + target + Common.GetText(2000067) + change + percent + "[-]";
            // The first AttrArgs entry is a SkillUpHolder key. Its description is shown in light
            // blue with the target word but with no change word or amount. Missing args or a
            // missing skill give an empty line.
            case eMapAttr.SkillUpID:
                if (content.AttrArgs != null && content.AttrArgs.Count > 0)
                {
                    SkillUpContent skill = HolderManager.m_SkillUpHolder.GetStaticInfo(content.AttrArgs[0]);
                    if (skill != null)
                    {
                        return "[8cfaff]" + target + Common.GetText(skill.Des) + "[-]";
                    }
                }
                return string.Empty;
            // This line shows fixed text and ignores the target, the change word and the value.
            case eMapAttr.DoubleBoss:
                return "[8cfaff]" + Common.GetText(1000021) + "[-]";
            // Drop effects are green and carry no target word.
            case eMapAttr.DropItemRate:
                return "[22ff22]" + Common.GetText(2500040) + change + percent + "[-]";
            case eMapAttr.DropItemNum:
                // Item and soul counts show the raw value, not a percent: a value of 2 shows as
                // "2".
                return "[22ff22]" + Common.GetText(1000022) + change + value.ToString() + "[-]";
            case eMapAttr.DropSoulRate:
                return "[22ff22]" + Common.GetText(1000023) + change + percent + "[-]";
            case eMapAttr.DropSoulNum:
                return "[22ff22]" + Common.GetText(1000024) + change + value.ToString() + "[-]";
            default:
                return string.Empty;
        }
    }
}
