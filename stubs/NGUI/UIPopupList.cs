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
