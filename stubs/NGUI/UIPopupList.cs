// Stand-in for NGUI's UIPopupList: a drop-down list of text items; choosing one (setting value) runs onChange. The list opens with no visible rows here.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    /// <summary>
    /// The list whose onChange delegates are running.
    /// </summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mSelectedItem;
    private bool mOpen = false;

    /// <summary>
    /// The chosen item; setting it runs onChange.
    /// </summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;
            if (mSelectedItem != null)
            {
                TriggerCallbacks();
            }
        }
    }

    /// <summary>
    /// The data stored with the chosen item, or null.
    /// </summary>
    public object data
    {
        get
        {
            int index = items.IndexOf(mSelectedItem);
            return index > -1 && index < itemData.Count ? itemData[index] : null;
        }
    }

    public bool isOpen
    {
        get { return mOpen; }
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text)
    {
        items.Add(text);
        itemData.Add(null);
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    public void RemoveItem(string text)
    {
        int index = items.IndexOf(text);
        if (index != -1)
        {
            items.RemoveAt(index);
            if (index < itemData.Count)
            {
                itemData.RemoveAt(index);
            }
        }
    }

    protected void TriggerCallbacks()
    {
        if (current != this)
        {
            UIPopupList old = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = old;
        }
    }

    /// <summary>
    /// Opens the list when it has items.
    /// </summary>
    public void Show()
    {
        if (enabled && NGUITools.GetActive(gameObject) && items.Count > 0)
        {
            mOpen = true;
        }
    }

    public void Close()
    {
        mOpen = false;
    }

    protected virtual void OnClick()
    {
        if (mOpen)
        {
            Close();
        }
        else
        {
            Show();
        }
    }

    protected virtual void OnDisable()
    {
        Close();
    }
}
