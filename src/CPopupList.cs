/*
 * Wrapper of a "(PopupList)" element: an NGUI popup list whose entries the screen fills. Picking
 * an entry (SetSelection, or the list's own choice) shows it on the list's label and calls the
 * selection-change delegate with the chosen text.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPopupList : CElementBase
{
    public delegate void SelectionChangeDelegate(CPopupList popupList, string value);

    private SelectionChangeDelegate m_selectionChange;
    private string m_lastValue;

    public CPopupList(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
        UIPopupList list = MyPopupList;
        if (list != null)
        {
            EventDelegate.Add(list.onChange, OnListChange);
        }
    }

    public UIPopupList MyPopupList
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIPopupList>() : null; }
    }

    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    /// <summary>
    /// Replaces the entries of the list.
    /// </summary>
    public void SetText(List<string> items)
    {
        UIPopupList list = MyPopupList;
        if (list == null)
        {
            return;
        }
        list.items.Clear();
        if (items != null)
        {
            list.items.AddRange(items);
        }
    }

    public List<string> GetItem()
    {
        UIPopupList list = MyPopupList;
        return list != null ? list.items : new List<string>();
    }

    /// <summary>
    /// Picks entry index (nothing happens for an index outside the list).
    /// </summary>
    public void SetSelection(int index)
    {
        UIPopupList list = MyPopupList;
        if (list == null || index < 0 || index >= list.items.Count)
        {
            return;
        }
        list.value = list.items[index];
        OnListChange();
    }

    public void SetSelectionChange(SelectionChangeDelegate selectionChange)
    {
        m_selectionChange = selectionChange;
    }

    private void OnListChange()
    {
        UIPopupList list = MyPopupList;
        if (list == null || list.value == m_lastValue)
        {
            return;
        }
        m_lastValue = list.value;
        UILabel label = m_elementObj.GetComponentInChildren<UILabel>(true);
        if (label != null)
        {
            label.text = m_lastValue;
        }
        if (m_selectionChange != null)
        {
            m_selectionChange(this, m_lastValue);
        }
    }
}
