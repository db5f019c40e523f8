/*
 * Wrapper of a "(DynamicComponent)" element: a grid that screens fill at run time with copies of
 * a component prefab (a list row, a shop slot, an award icon). AddItem makes a copy of the named
 * component under the grid and wraps it in a CPanel; RemoveItem and ClearItem destroy copies, and
 * RepositionNow lays the grid out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDynamicComponent : CElementBase
{
    private List<CPanel> m_itemList = new List<CPanel>();

    public CDynamicComponent(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    /// <summary>
    /// The NGUI grid that places the items.
    /// </summary>
    public UIGrid CDynamicUIGrid
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIGrid>() : null; }
    }

    /// <summary>
    /// Adds a copy of the component prefab componentName at the end of the grid (inactive when
    /// bActive is false) and returns it as a panel.
    /// </summary>
    public CPanel AddItem(string componentName, bool bActive = true)
    {
        GameObject prefab = SingletonObject<UIManager>.GetInst().LoadComponent(componentName);
        if (prefab == null || m_elementObj == null)
        {
            MyLog.LogError("CDynamicComponent.AddItem: no component " + componentName);
            return null;
        }
        GameObject itemObj = Object.Instantiate(prefab);
        itemObj.name = componentName;
        itemObj.transform.parent = m_elementObj.transform;
        itemObj.transform.localPosition = Vector3.zero;
        itemObj.transform.localRotation = Quaternion.identity;
        itemObj.transform.localScale = Vector3.one;
        itemObj.layer = m_elementObj.layer;
        itemObj.SetActive(bActive);

        CPanel item = new CPanel(itemObj, this);
        m_itemList.Add(item);
        return item;
    }

    public void RemoveItem(CPanel item)
    {
        if (item == null)
        {
            return;
        }
        m_itemList.Remove(item);
        item.Destroy();
    }

    public void ClearItem()
    {
        for (int i = 0; i < m_itemList.Count; i++)
        {
            m_itemList[i].Destroy();
        }
        m_itemList.Clear();
    }

    public List<CPanel> GetList()
    {
        return m_itemList;
    }

    /// <summary>
    /// Lays the items out again, at once when bImmediate is true (the grid's onReposition then
    /// runs before this returns) or on the grid's next update; bResetScroll moves the scroll view
    /// around the grid back to its start.
    /// </summary>
    public void RepositionNow(bool bImmediate = false, bool bResetScroll = true)
    {
        UIGrid grid = CDynamicUIGrid;
        if (grid != null)
        {
            if (bImmediate)
            {
                grid.Reposition();
            }
            else
            {
                grid.repositionNow = true;
            }
        }
        if (bResetScroll && m_elementObj != null)
        {
            UIScrollView scrollView = m_elementObj.GetComponentInParent<UIScrollView>();
            if (scrollView != null)
            {
                scrollView.ResetPosition();
            }
        }
    }
}
