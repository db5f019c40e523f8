/*
 * Shows a tip panel that names and describes one character attribute. SetAttrInfo passes Open a
 * callback that picks a name text and a description text for the given EnumAttr from fixed text
 * IDs. The callback can add an extra line built from arg, then moves the panel using its
 * background sprite's size. AddEvent must assign the three element fields before that callback
 * runs, because the branches write to them without null checks.
 */
using UnityEngine;

/// <summary>
/// The three fields below are the only per-instance state and are reused on every call, so each
/// SetAttrInfo overwrites what the previous one showed.
/// </summary>
public class AttrTipMediator : BaseMediator
{
    /// <summary>
    /// Background sprite whose width and height are the only inputs to the tip's position.
    /// </summary>
    CSprite spr_tipsBg;
    CLabel lab_name;
    CLabel lab_des;

    public AttrTipMediator()
        : base("panel_ui_attrtips")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // Elements are found by typed path strings, and the as casts give null instead of throwing
        // when an element is missing or has another type. A renamed prefab element therefore only
        // fails later, when SetAttrInfo writes to it.
        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg") as CSprite;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_des = panel.GetElementBase("(Label)currdes") as CLabel;
    }

    /// <summary>
    /// 设置属性信息
    /// </summary>
    /// <param name="attrType">属性类型</param>
    public void SetAttrInfo(EnumAttr attrType, string arg = "")
    {
        // The delegate captures attrType and arg, so the labels are filled when that delegate
        // runs, not necessarily during this call.
        Open(
        delegate  ()
        {
            // An EnumAttr value with no case here leaves both labels holding the previous call's
            // text. The arg suffix and the repositioning below still apply, so a non-empty arg is
            // appended to the old description again.
            switch (attrType)
            {
                // The three base attributes take descriptions 2000016 to 2000018 in case order,
                // while their names come from the 2000048 range.
                case EnumAttr.ATTR_STRENGTH:
                    {
                        lab_name.Text = Common.GetText(2000048);
                        lab_des.Text = Common.GetText(2000016);
                    }
                    break;
                case EnumAttr.ATTR_AGILITY:
                    {
                        lab_name.Text = Common.GetText(2000049);
                        lab_des.Text = Common.GetText(2000017);
                    }
                    break;
                case EnumAttr.ATTR_INTELLIGENCE:
                    {
                        lab_name.Text = Common.GetText(2000050);
                        lab_des.Text = Common.GetText(2000018);
                    }
                    break;
                // From ATTR_MAXHP down to ATTR_EXTRA_SKILL_LEVEL, the description IDs run 2800001
                // to 2800021 in case order. The name IDs do not follow case order (ATTR_DODGERATE
                // uses 2000057, ATTR_CRITRATE uses 2000055), so check each pair on its own when
                // editing.
                case EnumAttr.ATTR_MAXHP:
                    {
                        lab_name.Text = Common.GetText(2000051);
                        lab_des.Text = Common.GetText(2800001);
                    }
                    break;
                case EnumAttr.ATTR_MAXMP:
                    {
                        lab_name.Text = Common.GetText(2000052);
                        lab_des.Text = Common.GetText(2800002);
                    }
                    break;
                case EnumAttr.ATTR_ATTACK:
                    {
                        lab_name.Text = Common.GetText(2000053);
                        lab_des.Text = Common.GetText(2800003);
                    }
                    break;
                case EnumAttr.ATTR_DEFENSE:
                    {
                        lab_name.Text = Common.GetText(2000054);
                        lab_des.Text = Common.GetText(2800004);
                    }
                    break;
                case EnumAttr.ATTR_DODGERATE:
                    {
                        lab_name.Text = Common.GetText(2000057);
                        lab_des.Text = Common.GetText(2800005);
                    }
                    break;
                case EnumAttr.ATTR_CRITRATE:
                    {
                        lab_name.Text = Common.GetText(2000055);
                        lab_des.Text = Common.GetText(2800006);
                    }
                    break;
                case EnumAttr.ATTR_SPEED:
                    {
                        lab_name.Text = Common.GetText(2000058);
                        lab_des.Text = Common.GetText(2800007);
                    }
                    break;
                case EnumAttr.ATTR_MPRECOVER_VALUE:
                    {
                        lab_name.Text = Common.GetText(2000061);
                        lab_des.Text = Common.GetText(2800008);
                    }
                    break;

                case EnumAttr.ATTR_CRITHURT:
                    {
                        lab_name.Text = Common.GetText(2000056);
                        lab_des.Text = Common.GetText(2800009);
                    }
                    break;
                case EnumAttr.ATTR_HURTREDUCE:
                    {
                        lab_name.Text = Common.GetText(2000062);
                        lab_des.Text = Common.GetText(2800010);
                    }
                    break;
                case EnumAttr.ATTR_HURTADD:
                    {
                        lab_name.Text = Common.GetText(2000063);
                        lab_des.Text = Common.GetText(2800011);
                    }
                    break;
                case EnumAttr.ATTR_SUCKBLOOD:
                    {
                        lab_name.Text = Common.GetText(2000065);
                        lab_des.Text = Common.GetText(2800012);
                    }
                    break;
                case EnumAttr.ATTR_DAMAGERETURN:
                    {
                        lab_name.Text = Common.GetText(2000064);
                        lab_des.Text = Common.GetText(2800013);
                    }
                    break;
                case EnumAttr.ATTR_CD_REDUCE:
                    {
                        lab_name.Text = Common.GetText(2000066);
                        lab_des.Text = Common.GetText(2800014);
                    }
                    break;
                case EnumAttr.ATTR_HPRECOVER_VALUE:
                    {
                        lab_name.Text = Common.GetText(2000060);
                        lab_des.Text = Common.GetText(2800015);
                    }
                    break;
                case EnumAttr.ATTR_ATTACKSPEED:
                    {
                        lab_name.Text = Common.GetText(2000059);
                        lab_des.Text = Common.GetText(2800016);
                    }
                    break;
                case EnumAttr.ATTR_LUCK:
                    {
                        lab_name.Text = Common.GetText(2000067);
                        lab_des.Text = Common.GetText(2800017);
                    }
                    break;
                // The name joins two texts with no separator between them; ATTR_GETEXP below
                // appends the same 2500018 text to its own first part.
                case EnumAttr.ATTR_GETGOLD:
                    {
                        lab_name.Text = Common.GetText(1110105) + Common.GetText(2500018);
                        lab_des.Text = Common.GetText(2800018);
                    }
                    break;
                case EnumAttr.ATTR_GETEXP:
                    {
                        lab_name.Text = Common.GetText(2000076) + Common.GetText(2500018);
                        lab_des.Text = Common.GetText(2800019);
                    }
                    break;
                // These two names come from 2800022 and 2800023 rather than the 2000xxx name
                // range, and their descriptions are 2800020 and 2800021.
                case EnumAttr.ATTR_EXTRA_LEVEL:
                    {
                        lab_name.Text = Common.GetText(2800022);
                        lab_des.Text = Common.GetText(2800020);
                    }
                    break;
                case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
                    {
                        lab_name.Text = Common.GetText(2800023);
                        lab_des.Text = Common.GetText(2800021);
                    }
                    break;
                // The three usage-count cases pair names 2800025 to 2800027 with descriptions
                // 2800028 to 2800030, each description three above its name.
                case EnumAttr.ATTR_STRENGTH_USE_NUM:
                    {
                        lab_name.Text = Common.GetText(2800025);
                        lab_des.Text = Common.GetText(2800028);
                    }
                    break;
                case EnumAttr.ATTR_AGILITY_USE_NUM:
                    {
                        lab_name.Text = Common.GetText(2800026);
                        lab_des.Text = Common.GetText(2800029);
                    }
                    break;
                case EnumAttr.ATTR_INTELLIGENCE_USE_NUM:
                    {
                        lab_name.Text = Common.GetText(2800027);
                        lab_des.Text = Common.GetText(2800030);
                    }
                    break;
                // From here to ATTR_LUCKY_FRUIT, each case uses one ID for both labels, so the
                // name and description show the same text.
                case EnumAttr.ATTR_CHICKEN_STRENGTH:
                    { 
                        lab_name.Text = Common.GetText(2800031);
                        lab_des.Text = Common.GetText(2800031);
                    }
                    break;
                case EnumAttr.ATTR_CHICKEN_AGILITY:
                    {
                        lab_name.Text = Common.GetText(2800032);
                        lab_des.Text = Common.GetText(2800032);

                    }
                    break;
                case EnumAttr.ATTR_CHICKEN_INTELLIGENCE:
                    {
                        lab_name.Text = Common.GetText(2800033);
                        lab_des.Text = Common.GetText(2800033);

                    }
                    break;
                case EnumAttr.ATTR_DROGRAN_BLOOD:
                    {
                        lab_name.Text = Common.GetText(2800034);
                        lab_des.Text = Common.GetText(2800034);

                    }
                    break;
                case EnumAttr.ATTR_LUCKY_FRUIT:
                    {
                        lab_name.Text = Common.GetText(2800035);
                        lab_des.Text = Common.GetText(2800035);

                    }
                    break;
            }

            // A non-empty arg appends a comma and text 2800024 formatted with arg. A null or empty
            // arg leaves the description as the switch set it.
            if (!string.IsNullOrEmpty(arg))
            {
                lab_des.Text += "," + Common.GetTextS(2800024, arg);
            }

            // Positioning runs after the text is set and depends only on the background sprite's
            // width and height, which Common.GetTipsPos turns into the panel's local position.
            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width, spr_tipsBg.MySprite.height);
        }
        );
    }
}
