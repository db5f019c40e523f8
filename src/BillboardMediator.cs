/*
 * Base for mediators whose panel items follow world positions. It keeps a scene camera and one
 * dynamic component, and converts world points into panel positions. UpdatePosition does nothing
 * until SetCamera has supplied a camera.
 */
using UnityEngine;

public class BillboardMediator : BaseMediator {
    protected CDynamicComponent m_pDymComponent;
    protected Camera m_sceneCamera;
    private string m_dynamicComponent;

     public BillboardMediator(string name, string dynamicComponent, string[] components = null)
        : base(name, components)
    {
        m_dynamicComponent = dynamicComponent;
    }

    protected override void AddEvent()
    {
        m_pDymComponent = panel.GetElementBase(m_dynamicComponent,true) as CDynamicComponent;
    }

    /// <summary>
    /// 设置一个投射需要的摄像机
    /// </summary>
    /// <param name="camera">投射的摄像机</param>
    public void SetCamera(Camera camera)
    {
        m_sceneCamera = camera;
    }

    public Camera GetCamera()
    {
        if (m_sceneCamera != null)
        {
            return m_sceneCamera;
        }
        MyLog.LogError("the scene camera is null ,");
        return null;
    }
    public void UpdatePosition(CPanel panel, Vector3 worldPos)
    {
        if (null == m_sceneCamera)
        {
            return;
        }
        // Closed mediators and missing or inactive panels are skipped, leaving the panel where it
        // was.
        if (!IsOpen)
        {
            return;
        }
        if (panel == null)
        {
            return;
        }
        if (panel.ElementObj == null)
        {
            return;
        }
        if (!panel.IsActive())
        {
            return;
        }

        Vector3 temp = new Vector3(worldPos.x, worldPos.y, worldPos.z);
        Vector3 ScreenPos = m_sceneCamera.WorldToScreenPoint(temp);

        // Screen y is flipped to count from the top, then both axes are scaled to a 1024 by 768
        // layout. A point at (960, 270) on a 1920 by 1080 screen becomes y 810, giving factors 0.5
        // and 0.75, so (512, 576).
        Vector3 pos = new Vector3(ScreenPos.x, Screen.height - ScreenPos.y, ScreenPos.z);

        float xFactor = pos.x / Screen.width;
        float yFactor = pos.y / Screen.height;
        panel.Position = new Vector2((xFactor * 1024), (yFactor * 768));
    }

    public void SetPanelScale(CPanel panel,Vector3 scale)
    {
        if (panel != null)
        {
            panel.LocalScale = scale;
        }
    }

    public void RemoveItem(CPanel panel)
    {
        if (m_pDymComponent != null)
        {
            m_pDymComponent.RemoveItem(panel);
        }
    }

    public void ClearItem()
    {
        if (m_pDymComponent != null)
        {
            m_pDymComponent.ClearItem();
        }
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);
    }
}
