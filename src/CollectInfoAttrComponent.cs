/*
 * One row of the detail view's attribute list. It shows the quality that unlocks the attribute,
 * written in that quality's colour, and the attribute text. SetInfo greys both labels when the
 * attribute is locked and makes them white otherwise.
 */
using eProto;
using UnityEngine;

public class CollectInfoAttrComponent
{

    private CLabel lab_lock;
    private CLabel lab_attr;

	public CollectInfoAttrComponent(CDynamicComponent parent)
	{
        CPanel panel = parent.AddItem("component_collectinfo_attr");
        lab_lock = panel.GetElementBase("(Label)quality") as CLabel;
        lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
	}

    public void SetInfo(int quality, string attr, bool locked)
    {
        if (locked)
        {
            lab_lock.SetColor(new Color(0.5f, 0.5f,0.5f));
            lab_attr.SetColor(new Color(0.5f, 0.5f, 0.5f));
        }
        else
        {
            lab_lock.SetColor(Color.white);
            lab_attr.SetColor(Color.white);
        }

        string qualityColor = string.Empty;
        Color color = Common.GetQualityColor((byte)quality);
        // The quality name is wrapped in NGUI colour markup; the closing [-] returns the label to
        // its own colour after the name.
        qualityColor = "[" + Common.GetColorString(color) + "]" + Common.GetColorName((byte)quality) + "[-]";
        // The coloured name is inserted into the text template 5200006.
        lab_lock.Text = Common.GetTextS(5200006, qualityColor);
        lab_attr.Text = attr;
    }
}
