/*
 * Shows one attribute row of a tarot card, one per TarotData entry. The row fades in from alpha 0
 * over 0.2 s. SetAttr chooses the label text by TarotType and usually appends GetValueStr.
 * GetValueStr multiplies TarotValue by Multiple and formats the result according to TarotKey.
 * TarotComponent calls SetAttr again after Multiple changes, so the text always reflects the
 * current multiplier.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class TarotAttrComponent
{
    private CLabel lab_attr;
    private TarotData m_data;

    /// <summary>
    /// SetAttr runs at once, so the row shows whatever Multiple the entry holds at creation.
    /// </summary>
    public TarotAttrComponent(CDynamicComponent parentComponent, TarotData data)
    {
        CPanel pItem = parentComponent.AddItem("component_tarot_attr", true);

        lab_attr = pItem.GetElementBase("(Label)attr") as CLabel;
        lab_attr.SetAlpha = 0f;

        TweenAlpha begin = TweenAlpha.Begin(lab_attr.ElementObj, 0.2f, 1f);

        m_data = data;

        SetAttr();

    }

    public void SetAttr()
    {
        // The stored TarotType is cast to the enum; a type not listed below leaves the template's
        // label text unchanged.
        switch ((eTarotEffectType)m_data.TarotType)
        {
            case eTarotEffectType.GetGold:
                lab_attr.Text = Common.GetText(2500026) + GetValueStr(m_data);
                break;
            case eTarotEffectType.GetExp:
                lab_attr.Text = Common.GetText(2500027) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Attack:
                lab_attr.Text = Common.GetText(2000053) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Defence:
                lab_attr.Text = Common.GetText(2000054) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Binggo:
                lab_attr.Text = Common.GetText(2000055) + GetValueStr(m_data);
                break;
            case eTarotEffectType.BinggoDamage:
                lab_attr.Text = Common.GetText(2000056) + GetValueStr(m_data);
                break;
            case eTarotEffectType.HurtReduce:
                lab_attr.Text = Common.GetText(2000062) + GetValueStr(m_data);
                break;
            case eTarotEffectType.HurtAdd:
                lab_attr.Text = Common.GetText(2000063) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Dodge:
                lab_attr.Text = Common.GetText(2000057) + GetValueStr(m_data);
                break;
            case eTarotEffectType.HpRecover:
                lab_attr.Text = Common.GetText(2000060) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MpRecover:
                lab_attr.Text = Common.GetText(2000061) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SuckBlood:
                lab_attr.Text = Common.GetText(2000065) + GetValueStr(m_data);
                break;
            case eTarotEffectType.DamageReturn:
                lab_attr.Text = Common.GetText(2000064) + GetValueStr(m_data);
                break;
            case eTarotEffectType.CdReduce:
                lab_attr.Text = Common.GetText(2500029) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Strength:
                lab_attr.Text = Common.GetText(2000048) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Agility:
                lab_attr.Text = Common.GetText(2000049) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Intelligence:
                lab_attr.Text = Common.GetText(2000050) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Lucky:
                lab_attr.Text = Common.GetText(2000067) + GetValueStr(m_data);
                break;
            case eTarotEffectType.AttackSpeed:
                lab_attr.Text = Common.GetText(2000059) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MoveSpeed:
                lab_attr.Text = Common.GetText(2000058) + GetValueStr(m_data);
                break;
            // Has its own format: the product TarotValue * Multiple, after a green word when
            // positive, or after a red word with its absolute value when zero or negative. A
            // suffix text follows. Example: value -1 with Multiple 2 shows the red word and 2.
            case eTarotEffectType.AddSkillLevel:
                if (m_data.TarotValue > 0)
                {
                    lab_attr.Text = Common.GetText(1500007) + " [22ff22]" + Common.GetText(2500007) + "[-] " + (m_data.TarotValue * m_data.Multiple) + Common.GetText(2500012);
                    break;
                }
                lab_attr.Text = Common.GetText(1500007) + " [ff2222]" + Common.GetText(2500010) + "[-] " + Mathf.Abs(m_data.TarotValue * m_data.Multiple) + Common.GetText(2500012);
                break;
            case eTarotEffectType.RefreshPrice:
                lab_attr.Text = Common.GetText(2500013) + GetValueStr(m_data);
                break;
            // Same sign-based format as AddSkillLevel, with no suffix.
            case eTarotEffectType.DropNum:
                if (m_data.TarotValue > 0)
                {
                    lab_attr.Text = Common.GetText(2500014) + " [22ff22]" + Common.GetText(2500007) + "[-] " + (m_data.TarotValue * m_data.Multiple);
                    break;
                }
                lab_attr.Text = Common.GetText(2500014) + " [ff2222]" + Common.GetText(2500010) + "[-] " + Mathf.Abs(m_data.TarotValue * m_data.Multiple);
                break;
            case eTarotEffectType.ItemDropRate:
                lab_attr.Text = Common.GetText(2500040) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterMoveSpeed:
                lab_attr.Text = Common.GetText(2500030) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterAttack:
                lab_attr.Text = Common.GetText(2500031) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterDefence:
                lab_attr.Text = Common.GetText(2500032) + GetValueStr(m_data);
                break;
            // This case and MonsterAddHP show a fixed text with no value.
            case eTarotEffectType.MonsterPoison:
                lab_attr.Text = Common.GetText(2500015);
                break;
            case eTarotEffectType.MonsterAddHP:
                lab_attr.Text = Common.GetText(2500024);
                break;
            case eTarotEffectType.MonsterHP:
                lab_attr.Text = Common.GetText(2500016) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterAttackSpeed:
                lab_attr.Text = Common.GetText(2500025) + GetValueStr(m_data);
                break;
            case eTarotEffectType.JewelOdds:
                lab_attr.Text = Common.GetText(2500033) + GetValueStr(m_data);
                break;
            case eTarotEffectType.EquipStrengthPrice:
                lab_attr.Text = Common.GetText(2500034) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SkillLearnPrice:
                lab_attr.Text = Common.GetText(2500035) + GetValueStr(m_data);
                break;
            case eTarotEffectType.ShopItemPrice:
                lab_attr.Text = Common.GetText(2500036) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SoldierPrice:
                lab_attr.Text = Common.GetText(2500037) + GetValueStr(m_data);
                break;
            case eTarotEffectType.LotteryPrice:
                lab_attr.Text = Common.GetText(2500038) + GetValueStr(m_data);
                break;
        }
    }

    /// <summary>
    /// The color comes from whether the static card is inverted, not from the sign of the value;
    /// the sign picks the word. A missing static entry returns an empty string, so the row shows
    /// only the attribute name.
    /// </summary>
    string GetValueStr(TarotData data)
    {
        TarotContent tarotContent = HolderManager.m_TarotHolder.GetStaticInfo(data.TarotID);
        if (tarotContent == null)
        {
            return string.Empty;
        }
        int tarotKey = data.TarotKey;
        // The multiplier is applied here; TarotValue 5 with Multiple 3 gives 15.
        int tarotValue = data.TarotValue * data.Multiple;
        string str = string.Empty;

        string colorTag = string.Empty;
        if (tarotContent.Isinvert)
        {
            colorTag = " [ff2222] ";
        }
        else
        {
            colorTag = " [22ff22] ";
        }

        // Keys 1 and 3 use one pair of words and key 2 another; keys 1 and 2 add "%" and key 3
        // does not. Any other key returns an empty string. A value of zero takes the else word.
        // Example: key 1, value -4, Multiple 2 gives -8, so the else word then "8%".
        if (tarotKey == 1)
        {
            if (tarotValue > 0)
            {
                // The " [-] " closes the color, so only the word is colored and the number shows
                // in the label's own color.
                str = colorTag + Common.GetText(2500018) + " [-] " + Mathf.Abs(tarotValue) + "%";
            }
            else
            {
                str = colorTag + Common.GetText(2500019) + " [-] " + Mathf.Abs(tarotValue) + "%";
            }
        }
        else if (tarotKey == 2)
        {
            if (tarotValue > 0)
            {
                str = colorTag + Common.GetText(2500007) + " [-] " + Mathf.Abs(tarotValue) + "%";
            }
            else
            {
                str = colorTag + Common.GetText(2500010) + " [-] " + Mathf.Abs(tarotValue) + "%";
            }
        }
        else if (tarotKey == 3)
        {
            if (tarotValue > 0)
            {
                str = colorTag + Common.GetText(2500018) + " [-] " + Mathf.Abs(tarotValue);
            }
            else
            {
                str = colorTag + Common.GetText(2500019) + " [-] " + Mathf.Abs(tarotValue);
            }
        }
        return str;
    }
}
