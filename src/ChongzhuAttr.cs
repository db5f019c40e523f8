/*
 * Shows one equipment attribute as a selectable row in a dynamic list, with its current value and
 * the range that attribute can take, and reports the row's choice to EquipRemakeMediator. The
 * public SetAttr picks a localized name and a percent flag from the attribute key, then hands off
 * to the private SetAttr, which fetches the range from ItemManager and writes the label.
 * CreateParticle plays a one-shot effect on the label and schedules ReleaseEffect to remove it,
 * and m_uiCallbackIndex is the state those two share. SetCheckEnable decides whether OnClickAttr
 * acts on clicks or ignores them.
 */
using UnityEngine;

public class ChongzhuAttr
{
    /// <summary>
    /// Toggle whose click runs OnClickAttr; its Enable flag is also what OnClickAttr checks before
    /// reporting anything.
    /// </summary>
    private CCheckbox attrCheckbox;
    private CLabel lab_attr;
    /// <summary>
    /// Highlight sprite whose width is recomputed from the label's width at the end of each public
    /// SetAttr call.
    /// </summary>
    private CSprite spr_checkmark;

    /// <summary>
    /// Attribute stored by the last public SetAttr call and reported to the mediator when the row
    /// is checked; null until SetAttr has run.
    /// </summary>
    private ItemAttr m_attr;
    /// <summary>
    /// Handle of the pending ReleaseEffect timer; 0 means no timer is pending, and CreateParticle
    /// relies on that before calling RemoveCallBack.
    /// </summary>
    private uint m_uiCallbackIndex;

    /// <summary>
    /// Instantiates the row prefab under parent and looks up its parts by element name, so the row
    /// is in the list as soon as it is built but shows no text until SetAttr runs.
    /// </summary>
    public ChongzhuAttr(CDynamicComponent parent)
    {
        CPanel attrItem = parent.AddItem("component_xilian_attr");
        attrCheckbox = attrItem.GetElementBase("(Toggle)attr") as CCheckbox;
        attrCheckbox.SetClickDelegate(OnClickAttr);
        // Lets the toggle end up with no option chosen, so a checked row can go back to unchecked
        // and report null.
        attrCheckbox.MyCheckBox.optionCanBeNone = true;
        // Each row starts unchecked; OnClickAttr is not run here, so the mediator hears nothing
        // until the first click.
        attrCheckbox.IsChecked = false;
        lab_attr = attrItem.GetElementBase("(Label)attr") as CLabel;
        spr_checkmark = attrItem.GetElementBase("(Sprite)itemcheckmark1") as CSprite;
    }

    #region 属性
    public ItemAttr Attr
    {
        get { return m_attr; }
    }
    #endregion

    public void CreateParticle()
    {
        // Drops any effect still on the label so that calling this again does not stack a second
        // effect on top of the first.
        lab_attr.ReleaceParticle(eObjectDestroyType.Memory);
        // A timer left from an earlier call would otherwise fire while the new effect plays and
        // release it early.
        if (m_uiCallbackIndex != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_uiCallbackIndex);
        }
        // Loading may finish later; LoadEffectCompleted moves the effect into place once the
        // object exists.
        lab_attr.CreateParticle(10003701, LoadEffectCompleted);
        // The effect's configured Time sets how long it lives before ReleaseEffect runs; the
        // lookup uses the same id as the effect just created, so both must change together.
        UIEffectContent content = HolderManager.m_UIEffectHolder.GetStaticInfo(10003701);
        m_uiCallbackIndex = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(content.Time, ReleaseEffect);
    }

    #region ReleaseEffect
    /// <summary>
    /// Timer callback that removes the effect and clears the handle, so the next CreateParticle
    /// does not try to remove a timer that has already fired.
    /// </summary>
    private void ReleaseEffect(params object[] args)
    {
        lab_attr.ReleaceParticle(eObjectDestroyType.Memory);
        m_uiCallbackIndex = 0;
    }
    #endregion

    #region LoadEffectCompleted
    /// <summary>
    /// Runs after the effect loads and shifts it 29 units below the label's origin; both null
    /// checks cover a load that produced no object.
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
        if (lab_attr.EffectObj != null && lab_attr.EffectObj.EffectObj != null)
        {
            lab_attr.EffectObj.EffectObj.transform.localPosition = new Vector3(0f, -29f, 0f);
        }
    }
    #endregion

    #region SetAttr
    /// <summary>
    /// Writes the name and current value followed by a colour-tagged range. GetAttrRange fills
    /// minPct and maxPct by reference and returns a scale factor for this quality, attribute key
    /// and equip level; each shown bound is one fraction times that factor.
    /// </summary>
    private void SetAttr(ItemData data, ItemAttr attr, string text, double value, bool percent)
    {
        float minPct = 0f;
        float maxPct = 0f;
        double pct = SingletonObject<ItemManager>.GetInst().GetAttrRange(ref minPct, ref maxPct, data.Quality, (eEquipAttr)attr.Key, data.EquipLevel, false);
        // Flat values are cut to whole numbers. With minPct 0.8, maxPct 1.2, a factor of 50 and a
        // value of 45.9, the label reads "name + 45[22FF22](40 - 60)[-]".
        if (!percent)
        {
            lab_attr.Text = text + " + " + ((int)attr.Value).ToString() + "[22FF22](" + (int)(minPct * pct) + " - " + (int)(maxPct * pct) + ")[-]";
        }
        else
        {
            // Fractions are shown times 100 with one decimal: a value of 0.05 with minPct 0.8,
            // maxPct 1.2 and factor 0.05 reads "name+5.0%[22FF22](4.0% - 6.0%)[-]". This branch
            // uses the value argument, and every caller passes attr.Value for it.
            lab_attr.Text = text + "+" + (value * 100.0).ToString("F1") + "%[22FF22](" + (minPct * pct * 100.0).ToString("F1") + "% - " + (maxPct * pct * 100.0).ToString("F1") + "%)[-]";
        }
    }
    #endregion

    #region SetCheckEnable
    /// <summary>
    /// Sets both whether the toggle responds and the label colour, so a disabled row also looks
    /// dimmed. The RGB parts are written as 0–255 and divided by 255 because Unity's Color takes
    /// components from 0 to 1.
    /// </summary>
    public void SetCheckEnable(bool enable)
    {
        attrCheckbox.Enable = enable;
        if (enable)
        {
            lab_attr.SetColor(new Color(255 / 255f, 242 / 255f, 149 / 255f));
        }
        else
        {
            lab_attr.SetColor(new Color(142 / 255f, 142 / 255f, 142 / 255f));
        }
    }
    #endregion

    #region SetAttr
    /// <summary>
    /// Stores attr, then maps its key to a localized name and a percent flag. Percentage variants
    /// of a stat reuse the flat stat's text with the flag set, as ATTR_MAXHP and ATTR_MAXHP_PERCENT
    /// both do with 2000051. A key with no case leaves the label text as it was, but m_attr is
    /// still replaced and the checkmark is still resized.
    /// </summary>
    public void SetAttr(ItemData data, ItemAttr attr)
    {
        // Stored before the switch so that OnClickAttr reports this attribute even when its key
        // has no case below.
        m_attr = attr;
        switch ((eEquipAttr)attr.Key)
        {
            case eEquipAttr.ATTR_STRENGTH:
                {
                    SetAttr(data, attr, Common.GetText(2000048), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_AGILITY:
                {
                    SetAttr(data, attr, Common.GetText(2000049), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_INTELLIGENCE:
                {
                    SetAttr(data, attr, Common.GetText(2000050), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_MAXHP:
                {
                    SetAttr(data, attr, Common.GetText(2000051), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_MAXMP:
                {
                    SetAttr(data, attr, Common.GetText(2000052), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_ATTACK:
                {
                    SetAttr(data, attr, Common.GetText(2000053), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_DEFENSE:
                {
                    SetAttr(data, attr, Common.GetText(2000054), attr.Value, false);
                }
                break;
            // Rate-type stats from here on use the percent branch, so their values are displayed
            // times 100.
            case eEquipAttr.ATTR_CRITRATE:
                {
                    SetAttr(data, attr, Common.GetText(2000055), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_CRITHURT:
                {
                    SetAttr(data, attr, Common.GetText(2000056), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_DODGERATE:
                {
                    SetAttr(data, attr, Common.GetText(2000057), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_SPEED:
                {
                    SetAttr(data, attr, Common.GetText(2000058), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_ATTACKSPEED:
                {
                    SetAttr(data, attr, Common.GetText(2000059), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_HPRECOVER:
                {
                    SetAttr(data, attr, Common.GetText(2000060), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_MPRECOVER:
                {
                    SetAttr(data, attr, Common.GetText(2000061), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_HURTREDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000062), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_HURTADD:
                {
                    SetAttr(data, attr, Common.GetText(2000063), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_DAMAGERETURN:
                {
                    SetAttr(data, attr, Common.GetText(2000064), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_SUCKBLOOD:
                {
                    SetAttr(data, attr, Common.GetText(2000065), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_CD_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000066), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_LUCK:
                {
                    SetAttr(data, attr, Common.GetText(2000067), attr.Value, false);
                }
                break;
            // The name is built by joining two text entries; ATTR_GETEXP below does the same.
            case eEquipAttr.ATTR_GETGOLD:
                {
                    SetAttr(data, attr, Common.GetText(1110105) + Common.GetText(2500018), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_GETEXP:
                {
                    SetAttr(data, attr, Common.GetText(2000076) + Common.GetText(2500018), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_SKILLLEVEL:
                {
                    SetAttr(data, attr, Common.GetText(1500007), attr.Value, false);
                }
                break;
            case eEquipAttr.ATTR_MAXHP_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(2000051), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_MAXMP_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(2000052), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_ATTACK_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(1230505), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_DEFENCE_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(1230506), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_STRENGTH_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(1230501), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_AGILITY_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(1230502), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_INTELLIGENCE_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(1230503), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_HPRECOVER_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(2000060), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_MPRECOVER_PERCENT:
                {
                    SetAttr(data, attr, Common.GetText(2000061), attr.Value, true);
                }
                break;
            // Each race-specific reduce and add key below has its own text entry and displays as a
            // percentage.
            case eEquipAttr.ATTR_RENZU_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000106), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_JINGLING_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000107), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_AIREN_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000108), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_SHOUREN_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000109), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_WANGLING_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000110), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_CHONGZU_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000111), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_EMO_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000112), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_LONGZU_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000113), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_BIANYI_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000114), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_KUILEI_REDUCE:
                {
                    SetAttr(data, attr, Common.GetText(2000115), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_RENZU_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000116), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_JINGLING_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000117), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_AIREN_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000118), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_SHOUREN_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000119), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_WANGLING_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000120), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_CHONGZU_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000121), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_EMO_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000122), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_LONGZU_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000123), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_BIANYI_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000124), attr.Value, true);
                }
                break;
            case eEquipAttr.ATTR_KUILEI_ADD:
                {
                    SetAttr(data, attr, Common.GetText(2000125), attr.Value, true);
                }
                break;
        }
        // Sizes the highlight from the label's width after the new text is in place: a label 120
        // wide gives 120 * 2 + 50 = 290. Doing this before the switch would use the width of the
        // old text.
        spr_checkmark.MySprite.width = (int)(lab_attr.LabelSize.x * 2) + 50;
    }
    #endregion

    #region OnClickAttr
    /// <summary>
    /// Click handler: a disabled row does nothing; otherwise the checked state decides whether this
    /// row's attribute or null goes to EquipRemakeMediator.SetectChongzhuAttr.
    /// </summary>
    private void OnClickAttr(CCheckbox source = null)
    {
        if (!attrCheckbox.Enable)
        {
            return;
        }
        if (attrCheckbox.IsChecked)
        {
            // m_attr is whatever the last SetAttr stored, so it is null if SetAttr has never been
            // called.
            SingletonObject<EquipRemakeMediator>.GetInst().SetectChongzhuAttr(m_attr);
        }
        else
        {
            SingletonObject<EquipRemakeMediator>.GetInst().SetectChongzhuAttr(null);
        }
    }
    #endregion
}
