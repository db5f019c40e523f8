/*
 * One affix line of an equipment tip: the affix name and its value, as a whole number or, for
 * rate affixes, a percentage (the names are the ones the remake screen shows).
 */
using UnityEngine;

/// <summary>
/// Built once per affix line; the constructor both adds the panel and fills it, so no object is
/// kept after construction beyond its fields.
/// </summary>
public class EquipTipComponent
{
    private CPanel m_panel;
    private CLabel m_attr_key;
    private CLabel m_attr_value;

    public EquipTipComponent(CDynamicComponent parent, eEquipAttr attrType, double value)
    {
        // Adds a new item from the "component_equip_tip" template to the parent list; the two
        // labels are found by their element names in that item.
        m_panel = parent.AddItem("component_equip_tip");
        m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;

        bool bPercent = false;
        // GetAttrName sets bPercent through ref, choosing which of the two formats below is used.
        m_attr_key.Text = GetAttrName(attrType, ref bPercent);
        if (bPercent)
        {
            // The value is taken as a fraction and shown with one decimal: 0.125 gives "+12.5%",
            // 0.1234 gives "+12.3%"; "F1" uses the current culture's decimal separator.
            m_attr_value.Text = "+" + (value * 100.0).ToString("F1") + "%";
        }
        else
        {
            // The cast drops the fraction toward zero, so 35.8 shows as "+35".
            m_attr_value.Text = "+" + ((int)value).ToString();
        }
    }

    /// <summary>
    /// Returns the localized name from Common.GetText; bPercent starts true, so every case that
    /// does not clear it is shown as a percentage.
    /// </summary>
    private static string GetAttrName(eEquipAttr attrType, ref bool bPercent)
    {
        bPercent = true;
        switch (attrType)
        {
            // Base stats are flat numbers.
            case eEquipAttr.ATTR_STRENGTH: bPercent = false; return Common.GetText(2000048);
            case eEquipAttr.ATTR_AGILITY: bPercent = false; return Common.GetText(2000049);
            case eEquipAttr.ATTR_INTELLIGENCE: bPercent = false; return Common.GetText(2000050);
            case eEquipAttr.ATTR_MAXHP: bPercent = false; return Common.GetText(2000051);
            case eEquipAttr.ATTR_MAXMP: bPercent = false; return Common.GetText(2000052);
            case eEquipAttr.ATTR_ATTACK: bPercent = false; return Common.GetText(2000053);
            case eEquipAttr.ATTR_DEFENSE: bPercent = false; return Common.GetText(2000054);
            // Crit, dodge, speed and attack speed are percentages.
            case eEquipAttr.ATTR_CRITRATE: return Common.GetText(2000055);
            case eEquipAttr.ATTR_CRITHURT: return Common.GetText(2000056);
            case eEquipAttr.ATTR_DODGERATE: return Common.GetText(2000057);
            case eEquipAttr.ATTR_SPEED: return Common.GetText(2000058);
            case eEquipAttr.ATTR_ATTACKSPEED: return Common.GetText(2000059);
            // Recovery is flat here, while the _PERCENT recovery entries reuse these same text
            // ids, so only the % sign tells them apart.
            case eEquipAttr.ATTR_HPRECOVER: bPercent = false; return Common.GetText(2000060);
            case eEquipAttr.ATTR_MPRECOVER: bPercent = false; return Common.GetText(2000061);
            case eEquipAttr.ATTR_HURTREDUCE: return Common.GetText(2000062);
            case eEquipAttr.ATTR_HURTADD: return Common.GetText(2000063);
            case eEquipAttr.ATTR_DAMAGERETURN: return Common.GetText(2000064);
            case eEquipAttr.ATTR_SUCKBLOOD: return Common.GetText(2000065);
            case eEquipAttr.ATTR_CD_REDUCE: return Common.GetText(2000066);
            case eEquipAttr.ATTR_LUCK: bPercent = false; return Common.GetText(2000067);
            // Gold and experience names are built from two text entries joined, sharing the same
            // second entry.
            case eEquipAttr.ATTR_GETGOLD: return Common.GetText(1110105) + Common.GetText(2500018);
            case eEquipAttr.ATTR_GETEXP: return Common.GetText(2000076) + Common.GetText(2500018);
            // Skill level is a flat count.
            case eEquipAttr.ATTR_SKILLLEVEL: bPercent = false; return Common.GetText(1500007);
            // Shares its text id with ATTR_MAXHP, as ATTR_MAXMP_PERCENT does with ATTR_MAXMP; only
            // the % format differs.
            case eEquipAttr.ATTR_MAXHP_PERCENT: return Common.GetText(2000051);
            case eEquipAttr.ATTR_MAXMP_PERCENT: return Common.GetText(2000052);
            case eEquipAttr.ATTR_ATTACK_PERCENT: return Common.GetText(1230505);
            case eEquipAttr.ATTR_DEFENCE_PERCENT: return Common.GetText(1230506);
            case eEquipAttr.ATTR_STRENGTH_PERCENT: return Common.GetText(1230501);
            case eEquipAttr.ATTR_AGILITY_PERCENT: return Common.GetText(1230502);
            case eEquipAttr.ATTR_INTELLIGENCE_PERCENT: return Common.GetText(1230503);
            case eEquipAttr.ATTR_HPRECOVER_PERCENT: return Common.GetText(2000060);
            case eEquipAttr.ATTR_MPRECOVER_PERCENT: return Common.GetText(2000061);
            // Per-race reduce and add entries are all percentages, with text ids in runs
            // 2000106–2000115 and 2000116–2000125.
            case eEquipAttr.ATTR_RENZU_REDUCE: return Common.GetText(2000106);
            case eEquipAttr.ATTR_JINGLING_REDUCE: return Common.GetText(2000107);
            case eEquipAttr.ATTR_AIREN_REDUCE: return Common.GetText(2000108);
            case eEquipAttr.ATTR_SHOUREN_REDUCE: return Common.GetText(2000109);
            case eEquipAttr.ATTR_WANGLING_REDUCE: return Common.GetText(2000110);
            case eEquipAttr.ATTR_CHONGZU_REDUCE: return Common.GetText(2000111);
            case eEquipAttr.ATTR_EMO_REDUCE: return Common.GetText(2000112);
            case eEquipAttr.ATTR_LONGZU_REDUCE: return Common.GetText(2000113);
            case eEquipAttr.ATTR_BIANYI_REDUCE: return Common.GetText(2000114);
            case eEquipAttr.ATTR_KUILEI_REDUCE: return Common.GetText(2000115);
            case eEquipAttr.ATTR_RENZU_ADD: return Common.GetText(2000116);
            case eEquipAttr.ATTR_JINGLING_ADD: return Common.GetText(2000117);
            case eEquipAttr.ATTR_AIREN_ADD: return Common.GetText(2000118);
            case eEquipAttr.ATTR_SHOUREN_ADD: return Common.GetText(2000119);
            case eEquipAttr.ATTR_WANGLING_ADD: return Common.GetText(2000120);
            case eEquipAttr.ATTR_CHONGZU_ADD: return Common.GetText(2000121);
            case eEquipAttr.ATTR_EMO_ADD: return Common.GetText(2000122);
            case eEquipAttr.ATTR_LONGZU_ADD: return Common.GetText(2000123);
            case eEquipAttr.ATTR_BIANYI_ADD: return Common.GetText(2000124);
            case eEquipAttr.ATTR_KUILEI_ADD: return Common.GetText(2000125);
            // An unknown attribute gets an empty name and a flat number.
            default: bPercent = false; return string.Empty;
        }
    }
}
