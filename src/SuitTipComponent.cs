/*
 * Fills one suit block in a tip list and stacks its lines downward from a running offset.
 * SetSuitInfo writes the suit name with an owned/total count and lists up to six parts in two
 * columns, colored by whether ownList contains them. It then shows up to three bonus lines from
 * suits of the same SuitType, each lit when enough of that suit's parts are owned. heightOffset is
 * passed by ref so the caller can place the next block below.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuitTipComponent
{
    CLabel lab_suitName;
    CLabel[] lab_suitParts;     //套装部件
    CLabel[] lab_suitAttrs;     //套装属性

    CPanel m_panel;

    public SuitTipComponent(CDynamicComponent parent)
    {
        m_panel = parent.AddItem("component_suit_tips");
        lab_suitName = m_panel.GetElementBase("(Label)suitname") as CLabel;
        lab_suitParts = new CLabel[6];

        for (int i = 0; i < 6; i++)
        {
            lab_suitParts[i] = m_panel.GetElementBase("(Label)suitpart" + (i + 1).ToString()) as CLabel;
        }

        lab_suitAttrs = new CLabel[3];
        for (int i = 0; i < 3; i++)
        {
            lab_suitAttrs[i] = m_panel.GetElementBase("(Label)suitattr" + (i + 1).ToString()) as CLabel;
        }
    }

    public void SetPosition(Vector3 position)
    {
        m_panel.ElementObj.transform.localPosition = position;
    }

    /// <summary>
    /// Each line is placed at y = -heightOffset, and the offset then grows by that label's height
    /// plus 5. A further 20 is added at the end.
    /// </summary>
    public void SetSuitInfo(int suitID, List<int> ownList, ref int heightOffset)
    {
        SuitContent theContent = HolderManager.m_SuitHolder.GetStaticInfo(suitID);
        // An unknown suit returns without touching heightOffset or any label.
        if (theContent == null)
        {
            return;
        }

        lab_suitName.Text = Common.GetText(theContent.SuitName) + " " + Common.GetText(1000018) + "(" + ownList.Count.ToString() + "/" + theContent.EquipList.Count + ")";
        lab_suitName.ElementObj.transform.localPosition = new Vector3(lab_suitName.ElementObj.transform.localPosition.x, -heightOffset, lab_suitName.ElementObj.transform.localPosition.z);
        heightOffset += lab_suitName.MyLabel.height + 5;

        for (int i = 0; i < 6; i++)
        {
            if (i >= theContent.EquipList.Count)
            {
                // Parts past the suit's list are blanked but not moved. Only six labels exist, so
                // a longer list shows its first six.
                lab_suitParts[i].Text = string.Empty;
            }
            else
            {
                EquipContent itemContent = HolderManager.m_EquipHolder.GetStaticInfo(theContent.EquipList[i]);
                // A part missing from the equip holder keeps its previous text but is still
                // colored and moved.
                if (itemContent != null)
                {
                    lab_suitParts[i].Text = Common.GetText(itemContent.Name);
                }

                if (!ownList.Contains(theContent.EquipList[i]))
                {
                    lab_suitParts[i].SetColor(new Color(0.5f, 0.5f, 0.5f));
                }
                else
                {
                    lab_suitParts[i].SetColor(new Color(34.0f / 255.0f, 1, 34.0f / 255.0f));
                }

                lab_suitParts[i].ElementObj.transform.localPosition = new Vector3(lab_suitParts[i].ElementObj.transform.localPosition.x, -heightOffset, lab_suitParts[i].ElementObj.transform.localPosition.z);

                // Parts sit in pairs on one row, so indices 0 and 1 share a y and the offset
                // advances after each odd index. With three parts, it advances once after index 1,
                // and the odd-count step below adds the row index 2 occupies.
                if (i % 2 == 1)
                {
                    heightOffset += lab_suitParts[i].MyLabel.height + 5;
                }
            }
        }

        if (theContent.EquipList.Count % 2 != 0)
        {

            heightOffset += lab_suitParts[0].MyLabel.height + 5;
        }

        for (int i = 0; i < lab_suitAttrs.Length; i++)
        {
            lab_suitAttrs[i].Text = string.Empty;
        }

        //只取对应的属性
        Dictionary<int, SuitContent> dict = HolderManager.m_SuitHolder.GetDict();
        int showIndex = 0;
        // Bonus lines come from every suit sharing this SuitType, in the dictionary's enumeration
        // order. Past the third match, showIndex keeps counting but nothing more is shown.
        foreach (var itr in dict)
        {
            if (itr.Value.SuitType != theContent.SuitType)
            {
                continue;
            }

            if (showIndex < lab_suitAttrs.Length)
            {
                int activeNum = 0;
                for (int j = 0; j < itr.Value.EquipList.Count; j++)
                {
                    if (ownList.Contains(itr.Value.EquipList[j]))
                    {
                        activeNum++;
                    }
                }

                // A bonus turns green (34,255,34) when the owned count of that suit's own parts
                // reaches NeedNum, and gray otherwise.
                if (activeNum >= itr.Value.NeedNum)
                {
                    lab_suitAttrs[showIndex].SetColor(new Color(34.0f / 255.0f, 1, 34.0f / 255.0f));
                }
                else
                {
                    lab_suitAttrs[showIndex].SetColor(new Color(0.5f, 0.5f, 0.5f));
                }

                lab_suitAttrs[showIndex].Text = "(" + itr.Value.NeedNum.ToString() + Common.GetText(1000019) + ")" + Common.GetText(itr.Value.DescribeID);
                lab_suitAttrs[showIndex].ElementObj.transform.localPosition = new Vector3(lab_suitAttrs[showIndex].ElementObj.transform.localPosition.x, -heightOffset, lab_suitAttrs[showIndex].ElementObj.transform.localPosition.z);

                heightOffset += lab_suitAttrs[showIndex].MyLabel.height + 5;
            }

            showIndex++;
        }

        heightOffset += 20;
    }
}
