/*
 * Shows a tip for one road entry looked up by ID. The tip holds an icon, a name, a description
 * with tagged arguments, and the prerequisite roads colored by whether GodRoadManager reports them
 * active. It also shows an optional item cost. SetRoadInfo does all of this in the callback handed
 * to Open, using fields AddEvent assigned, and finishes by positioning the panel from the
 * background sprite's size.
 */
using UnityEngine;

public class GodRoadTipMediator : BaseMediator
{
    CSprite spr_tipsBg;
    CSprite spr_icon;
    CLabel lab_name;
    CLabel lab_describe;
    CLabel lab_condition;

    CLabel lab_costNum;
    CUITexture tex_costItem;
    CLabel lab_cost;

    public GodRoadTipMediator()
        : base("panel_ui_godroadtips")
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg") as CSprite;
        spr_icon = panel.GetElementBase("(Sprite)icon") as CSprite;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe") as CLabel;
        lab_condition = panel.GetElementBase("(Label)condition") as CLabel;
        lab_costNum = panel.GetElementBase("(Label)costcum") as CLabel;
        tex_costItem = panel.GetElementBase("(Texture)costicon") as CUITexture;
        lab_cost = panel.GetElementBase("(Label)cost") as CLabel;
    }

    /// <summary>
    /// 设置天道属性信息
    /// </summary>
    /// <param name="uiRoadID">天道ID</param>
    public void SetRoadInfo(int uiRoadID)
    {
        Open(
        delegate()
        {
            // An unknown ID returns before any element is touched, so the panel keeps what the
            // previous call showed.
            GodRoadContent godRoadContent = HolderManager.m_GodRoadHolder.GetStaticInfo(uiRoadID);
            if (godRoadContent == null)
            {
                return;
            }

            GodRoadManager godRoadManager = SingletonObject<GodRoadManager>.GetInst();

            //图标
            if (godRoadContent.Icon.Equals("0"))
            {
                // An Icon value of "0" falls back to a fixed sprite sized 76x85; any other value
                // becomes the sprite name at 105x105.
                spr_icon.spriteName = "btn_dragonspirit1";
                spr_icon.SetWidthHeight(76, 85);
            }
            else
            {
                spr_icon.spriteName = godRoadContent.Icon;
                spr_icon.SetWidthHeight(105, 105);
            }

            //名称 
            lab_name.Text = Common.GetText(godRoadContent.Name);

            //描述
            string[] argList = new string[godRoadContent.DescribeArgs.Count];
            // Each description argument is wrapped in a [22ff22] color tag closed by [-], then
            // passed as a format argument to the description text.
            for (int i = 0, iLen = godRoadContent.DescribeArgs.Count; i < iLen; i++)
            {
                argList[i] = "[22ff22] " + godRoadContent.DescribeArgs[i] + " [-]";
            }

            lab_describe.Text = Common.GetTextS((uint)godRoadContent.Describe, argList);

            //开启条件
            string roadCondition = Common.GetText(4200001) + ":  ";

            string sep = string.Empty;
            for (int i = 0, iLen = godRoadContent.Conditions.Count; i < iLen; i++)
            {
                // The separator depends on the size of the group being listed: text 1810007 for
                // more than one road, 4200003 otherwise. After the loops, sep holds only the last
                // group's value.
                if (godRoadContent.Conditions[i].list.Count > 1)
                {
                    sep = Common.GetText(1810007);
                }
                else
                {
                    sep = Common.GetText(4200003);
                }

                for (int j = 0, jLen = godRoadContent.Conditions[i].list.Count; j < jLen; j++)
                {
                    GodRoadContent conditionContent = HolderManager.m_GodRoadHolder.GetStaticInfo(godRoadContent.Conditions[i].list[j]);
                    if (conditionContent == null)
                    {
                        continue;
                    }

                    // Each name gets the [22ff22] tag when IsRoadActive is true and [ff2222]
                    // otherwise. Roads missing from the holder are skipped entirely.
                    if (godRoadManager.IsRoadActive(godRoadContent.Conditions[i].list[j]))
                    {
                        roadCondition += "[22ff22] " + Common.GetText(conditionContent.Name);
                    }
                    else
                    {
                        roadCondition += "[ff2222] " + Common.GetText(conditionContent.Name);
                    }

                    // Every appended name is followed by its group's separator, so the string ends
                    // with one surplus separator.
                    roadCondition += " [-] " + sep + " ";
                }
            }

            // Cuts at the last occurrence of the final separator. For A and B in one group with
            // separator S, "prefix A [-] S B [-] S " becomes "prefix A [-] S B [-] ". With no
            // conditions, sep stays empty and only the prefix shows.
            if (!string.IsNullOrEmpty(sep))
            {
                int lastIndex = roadCondition.LastIndexOf(sep);
                if (lastIndex != -1)
                {
                    roadCondition = roadCondition.Substring(0, lastIndex);
                }
                else
                {
                    // Reached when the final separator never appears in the string, for example
                    // when no condition name was appended.
                    roadCondition += Common.GetText(4200004);
                }
            }

            lab_condition.Text = roadCondition;

            // A positive cost shows the cost texts and the icon of fixed item 49000007. If that
            // item is missing from the holder, the texture keeps its previous image. A zero or
            // negative cost clears all three cost elements.
            if (godRoadContent.CostItemNUm > 0)
            {
                lab_cost.Text = Common.GetText(4200002);

                lab_costNum.Text = "X " + godRoadContent.CostItemNUm.ToString();

                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(49000007);
                if (itemContent != null)
                {
                    UITool.LoadIconTexture(tex_costItem, itemContent.m_icon, eResType.ItemOrEquip);
                }
            }
            else
            {
                lab_cost.Text = string.Empty;
                lab_costNum.Text = string.Empty;
                tex_costItem.texture = null;
            }

            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width, spr_tipsBg.MySprite.height);
        }
        );
    }
}
