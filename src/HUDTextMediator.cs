/*
 * Short on-screen system tips. AddEvent finds the HUDText component under top/SystemTextTips, sets
 * its font from UIManager and clips the panel to a strip at that text. Tips are added inside the
 * Open callback, and the panel depth is then reset from its configured panel info. UpdatePanel
 * only logs, so ShowTextTip is the intended entry point. One overload drops tips that arrive
 * within an interval of the last accepted one.
 */
using UnityEngine;

public class HUDTextMediator : BaseMediator
{
    /// <summary>
    /// Passed to HUDText.Add as each tip's stay time.
    /// </summary>
    const float staytime = 0f;

    private HUDText m_hudText;

    /// <summary>
    /// The Time.time of the last tip accepted by the interval overload; only that overload uses it.
    /// </summary>
    private float mTime = 0.0f;

    public HUDTextMediator()
        : base("panel_ui_systip")
    { }

    protected override void AddEvent()
    {
        base.AddEvent();

        GameObject hudText = panel.FindChild("top/SystemTextTips");

        if (null != hudText)
        {
            m_hudText = hudText.GetComponent<HUDText>();
            m_hudText.trueTypeFont = SingletonObject<UIManager>.GetInst().GetFont();
        }
        else
        {
            MyLog.LogError("Error : can not fine gameobject SystemTextTips");
        }

        UIPanel cUiPanel = base.panel.GetUIPanel;
        if (cUiPanel != null)
        {
            GameObject top = panel.FindChild("top");
            // The clip centre y is the tip text's local y + top's local y + 26. The region is the
            // full screen width and 120 high.
            float top_y = (hudText.transform.localPosition.y + top.transform.localPosition.y + 26);  //锚点在底部
            cUiPanel.clipping = UIDrawCall.Clipping.SoftClip;
            cUiPanel.baseClipRegion = new Vector4(0, top_y, UnityEngine.Screen.width, 120);
        }
    }

    protected override void UpdatePanel()
    {
        MyLog.LogError("Error : can function ShowTextTip please");
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
    }

    public void ShowTextTip(string tiptext,Color color)
    {
        Open(() => 
            {
                if (m_hudText != null)
                {
                    m_hudText.Add(tiptext, color, staytime);
                }

                FixedDepth();
            });
    }

    public void ShowTextTip(string tiptext, Color color,float intervalTime)
    {
        Open(() =>
        {
            // With an interval of 2, a tip at 5.0 is shown, one at 6.5 is dropped, and one at 7.1
            // is shown. mTime starts at 0, so a tip in the first 2 seconds of play is dropped too.
            if (Time.time - mTime < intervalTime)
            {
                return;
            }
            mTime = Time.time;
            if (m_hudText != null)
            {
                m_hudText.Add(tiptext, color, staytime);
            }

            FixedDepth();
        });
    }

    /// <summary>
    /// Defaults the colour to white.
    /// </summary>
    public void ShowTextTip(string tiptext)
    {
        ShowTextTip(tiptext, Color.white);
        FixedDepth();
    }

    /// <summary>
    /// Resets Depth to the depth configured in the panel info, and changes nothing when no info is
    /// found.
    /// </summary>
    private void FixedDepth()
    {
        PanelContent info = UIManager.GetPanelInfo(panelName);
        if (null != info)
        {
            Depth = info.Depth;
        }
    }
}
