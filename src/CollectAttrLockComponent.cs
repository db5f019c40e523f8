/*
 * Adds one row from the locked-attribute template to the given list, sets its text, and keeps
 * nothing afterwards.
 */
using eProto;
using UnityEngine;

public class CollectAttrLockComponent
{

    public CollectAttrLockComponent(CDynamicComponent parent, string attr)
	{
        CPanel panel = parent.AddItem("component_collect_lock");
        CLabel lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        lab_attr.Text = attr;
    }
}
