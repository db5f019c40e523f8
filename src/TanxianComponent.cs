/*
 * One selectable row in the expedition list. It clones the row template into the given list, joins
 * its toggle to the TanxianSelect group, binds dragging to the list's scroll view and shows the
 * expedition's name. Checking the toggle pushes this row's index and data into TanxianMediator,
 * which fills the detail area.
 */
using UnityEngine;

/**
 * tanxian
 * */
public class TanxianComponent
{
    private CCheckbox checkbox_select = null;
    private CLabel lab_name = null;

    private int m_index = 0;
    private TanxianData m_data = null;

    public TanxianComponent(CDynamicComponent parent, UIScrollView scrollView, TanxianData data, int index, int selectIndex)
    {
        CPanel panel = parent.AddItem("component_tanxian_select", true);
        m_index = index;
        m_data = data;

        checkbox_select = panel.GetElementBase("(Toggle)select", true) as CCheckbox;
        checkbox_select.SetStateChange(OnStateChange, eToggleGroup.TanxianSelect);
        // optionCanBeNone is allowed only while the first state is set, so a row can start
        // unchecked; after that the group always keeps one row checked.
        checkbox_select.MyCheckBox.optionCanBeNone = true;
        if (selectIndex == index)
        {
            // Set false and then true so the change to checked really happens and the state
            // callback fires, even if the toggle began checked.
            checkbox_select.IsChecked = false;
            checkbox_select.IsChecked = true;
        }
        else
        {
            checkbox_select.IsChecked = false;
        }
        checkbox_select.MyCheckBox.optionCanBeNone = false;
        UIDragScrollView dragScrollView = checkbox_select.ElementObj.GetComponent<UIDragScrollView>();
        if (null == dragScrollView)
        {
            dragScrollView = checkbox_select.ElementObj.AddComponent<UIDragScrollView>();
        }
        dragScrollView.scrollView = scrollView;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        SetInfo(data);
    }

    private void OnStateChange(CCheckbox checkbox, bool state)
    {
        // Only a check is acted on; the uncheck of the previously selected row is ignored.
        if (state)
        {
            SingletonObject<TanxianMediator>.GetInst().SelectIndex = m_index;
            SingletonObject<TanxianMediator>.GetInst().SetData(m_data);
        }
    }

    private void SetInfo(TanxianData data)
    {
        // A null entry leaves the template's default name text.
        if (data == null)
        {
            return;
        }
        lab_name.Text = SingletonObject<TanxianManager>.GetInst().GetTanxianName(data.TanxianID);
    }

}
