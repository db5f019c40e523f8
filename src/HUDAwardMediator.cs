/*
 * Reward pop-up panel. ShowAward opens the panel and, inside the open callback, builds a
 * HUDAwardComponent row and hands it to the HUDGameObject animator on the dynamic component.
 * AddEvent attaches that animator, points it at the same container so it can remove finished rows,
 * and clips the panel to a soft strip above the "top" object. Close clears all rows, and IsEmpty
 * reports whether any remain.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 掉落奖励界面
/// </summary>
public class HUDAwardItem
{
    public uint id;

    public float number;
}

public class HUDAwardMediator : BaseMediator
{
    const float staytime = 0.5f;

    private HUDGameObject m_hudAward;

    private int awardCount = 0;


    private int awardCount2 = 0;

    private uint m_callbackindex = 0;

    private int awardIndex = 0;
    private int awardIndex2 = 0;

    private Dictionary<int, float> m_awardDic = new Dictionary<int, float>();

    private List<HUDAwardItem> m_awardItems = new List<HUDAwardItem>();


    /// <summary>
    /// Set in AddEvent. HUDAwardComponent adds its rows here, and HUDGameObject removes them from
    /// here.
    /// </summary>
    public CDynamicComponent _cdynamicAwardObj { get; set; }

    public HUDAwardMediator()
        : base("panel_ui_publicaward", new string[] { "component_publicaward" })
    { }

    protected override void AddEvent()
    {
        base.AddEvent();

        _cdynamicAwardObj = panel.GetElementBase("(DynamicComponent)publicaward", true) as CDynamicComponent;

        if (null != _cdynamicAwardObj)
        {
            // Reuses or attaches the animator on the container object. Its ItemCDynamicComponent
            // must be set, because Delete removes rows through it.
            m_hudAward = _cdynamicAwardObj.ElementObj.GetComponent<HUDGameObject>();
        }

        if (m_hudAward == null)
        {
            m_hudAward = _cdynamicAwardObj.ElementObj.AddComponent<HUDGameObject>();
        }
        m_hudAward.ItemCDynamicComponent = _cdynamicAwardObj;

        UIPanel uiPanel = base.panel.GetUIPanel;
        if (uiPanel != null)
        {
            GameObject top = panel.FindChild("top");
            if (null != _cdynamicAwardObj)
            {
                // The clip region is 700×80, centred at x 0 and y = top's local y + 26. A top at y
                // 200 centres the strip at 226.
                float top_y = (top.transform.localPosition.y + 26);  //锚点在底部
                uiPanel.clipping = UIDrawCall.Clipping.SoftClip;
                uiPanel.baseClipRegion = new Vector4(0, top_y, 700, 80);
            }
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);

        _cdynamicAwardObj.ClearItem();
    }

    /// <summary>
    /// Returns true when the container is missing, its list is null, or no rows are left.
    /// </summary>
    public bool IsEmpty()
    {
        if (_cdynamicAwardObj == null)
        {
            return true;
        }

        List<CPanel> pPanellist = _cdynamicAwardObj.GetList();
        if (pPanellist == null)
        {
            return true;
        }

        return pPanellist.Count == 0;
    }

    /// <summary>
    /// The row is built inside the Open callback so AddEvent has run and the container exists. A
    /// stay of 0 starts movement at creation time.
    /// </summary>
    public void ShowAward(int itemID, byte quality, long number = 1)
    { 
        Open(() =>
        {
            if (m_hudAward != null)
            {
                HUDAwardComponent itempoint = new HUDAwardComponent(this, itemID, quality, number);

                m_hudAward.Add(itempoint, 0f);
            }
        });
    }
}
