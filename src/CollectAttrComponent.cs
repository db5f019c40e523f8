/*
 * Adds one attribute row to the given list, sets its text, and keeps no reference to it.
 */

public class CollectAttrComponent
{
    public CollectAttrComponent(CDynamicComponent parent, string attr)
    {
        CPanel panel = parent.AddItem("component_collect_attr");
        CLabel lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        lab_attr.Text = attr;

    }
}
