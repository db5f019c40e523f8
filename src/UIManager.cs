/*
 * Owner of the NGUI interface. Init builds the UI root (a 1024 by 768 layout scaled to the screen)
 * with one camera per eUICameraType, each with bottom, center and top anchors that panels hang
 * under. It loads the panel and component prefabs the screens ask for, keeps the list of open
 * screens (Update and LateUpdate run them, CloseAllWnd closes them) and every screen ever loaded,
 * locks and unlocks taps, and passes gold and diamond changes to the open screens that show them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManager : SingletonObject<UIManager>
{
    private const float LAYOUT_WIDTH = 1024f;
    private const float LAYOUT_HEIGHT = 768f;
    private const string PANEL_PATH = "uiresources/panel/";
    private const string COMPONENT_PATH = "uiresources/component/";
    private const string FONT_PATH = "uiresources/font/font_ui";

    private static Dictionary<string, PanelContent> s_panelInfoCache = new Dictionary<string, PanelContent>();

    private GameObject m_uiRoot;
    private Dictionary<eUICameraType, Camera> m_cameraDict = new Dictionary<eUICameraType, Camera>();
    private Dictionary<string, GameObject> m_componentDict = new Dictionary<string, GameObject>();
    private List<BaseMediator> m_openList = new List<BaseMediator>();
    private List<BaseMediator> m_loadedList = new List<BaseMediator>();
    private Font m_font;
    private bool m_bLocked;
    private int m_screenWidth;
    private int m_screenHeight;

    public void Init()
    {
        CreateRoot();
        if (m_font == null)
        {
            m_font = Resources.Load(FONT_PATH, typeof(Font)) as Font;
        }
    }

    /// <summary>
    /// Runs the open screens (a screen may close itself or open another while it runs).
    /// </summary>
    public void Update()
    {
        List<BaseMediator> openList = new List<BaseMediator>(m_openList);
        for (int i = 0; i < openList.Count; i++)
        {
            if (openList[i].IsOpen)
            {
                openList[i].Update();
            }
        }
    }

    /// <summary>
    /// Follows a change of the screen size: the root scale and the cameras' aspect.
    /// </summary>
    public void LateUpdate()
    {
        if (m_uiRoot == null)
        {
            return;
        }
        if (Screen.width != m_screenWidth || Screen.height != m_screenHeight)
        {
            ApplyScreenSize();
        }
    }

    /// <summary>
    /// Closes every open screen; with bRelease each loaded screen also lets go of what it holds
    /// (a scene change).
    /// </summary>
    public void CloseAllWnd(bool bRelease)
    {
        List<BaseMediator> openList = new List<BaseMediator>(m_openList);
        for (int i = 0; i < openList.Count; i++)
        {
            openList[i].Close(null);
        }
        m_openList.Clear();
        if (bRelease)
        {
            List<BaseMediator> loadedList = new List<BaseMediator>(m_loadedList);
            for (int i = 0; i < loadedList.Count; i++)
            {
                loadedList[i].ReleaseWnd();
            }
        }
    }

    /// <summary>
    /// Locks (true) or unlocks (false) the taps on the whole interface.
    /// </summary>
    public void IsLockNGUIEvent(bool bLock)
    {
        m_bLocked = bLock;
        foreach (KeyValuePair<eUICameraType, Camera> kvp in m_cameraDict)
        {
            if (kvp.Value != null)
            {
                UICamera uiCamera = kvp.Value.GetComponent<UICamera>();
                if (uiCamera != null)
                {
                    uiCamera.enabled = !bLock;
                }
            }
        }
    }

    public bool IsLocked
    {
        get { return m_bLocked; }
    }

    public Camera GetCamera(eUICameraType type)
    {
        CreateRoot();
        Camera camera = null;
        m_cameraDict.TryGetValue(type, out camera);
        return camera;
    }

    /// <summary>
    /// Width of the screen in layout units over the 1024 layout width (1 on a 4:3 screen).
    /// </summary>
    public float GetUIScale()
    {
        return GetScreenSize().x / LAYOUT_WIDTH;
    }

    /// <summary>
    /// Size of the screen in layout units: 768 high, as wide as the screen's aspect makes it.
    /// </summary>
    public Vector2 GetScreenSize()
    {
        float height = Screen.height > 0 ? Screen.height : LAYOUT_HEIGHT;
        return new Vector2(LAYOUT_HEIGHT * Screen.width / height, LAYOUT_HEIGHT);
    }

    public Font GetFont()
    {
        if (m_font == null)
        {
            m_font = Resources.Load(FONT_PATH, typeof(Font)) as Font;
        }
        return m_font;
    }

    /// <summary>
    /// The PanelHolder row of the panel named panelName, or null.
    /// </summary>
    public static PanelContent GetPanelInfo(string panelName)
    {
        if (string.IsNullOrEmpty(panelName))
        {
            return null;
        }
        PanelContent info = null;
        if (s_panelInfoCache.TryGetValue(panelName, out info) && HolderManager.m_PanelHolder.GetStaticInfo(info.Key) == info)
        {
            return info;
        }
        info = null;
        foreach (KeyValuePair<int, PanelContent> kvp in HolderManager.m_PanelHolder.GetDict())
        {
            if (kvp.Value.PanelName == panelName)
            {
                info = kvp.Value;
                break;
            }
        }
        if (info != null)
        {
            s_panelInfoCache[panelName] = info;
        }
        return info;
    }

    /// <summary>
    /// True while the pointer is over an interface element, so world clicks are left alone.
    /// </summary>
    public bool MouseInNGUI()
    {
        return UICamera.hoveredObject != null;
    }

    public void SetCommonGold(int gold)
    {
        for (int i = 0; i < m_openList.Count; i++)
        {
            ResourceMediator resourceMediator = m_openList[i] as ResourceMediator;
            if (resourceMediator != null)
            {
                resourceMediator.SetGold(gold);
            }
        }
    }

    public void SetCommonDiamond(int diamond)
    {
        for (int i = 0; i < m_openList.Count; i++)
        {
            ResourceMediator resourceMediator = m_openList[i] as ResourceMediator;
            if (resourceMediator != null)
            {
                resourceMediator.SetDiamond(diamond);
            }
        }
    }

    /// <summary>
    /// Makes the panel object of panelName under the camera and anchor its PanelHolder row names
    /// (UIType is the camera, AnchorDot 0/1/2 the bottom/center/top anchor).
    /// </summary>
    internal GameObject CreatePanelObject(string panelName, PanelContent info)
    {
        CreateRoot();
        GameObject prefab = Resources.Load(PANEL_PATH + panelName, typeof(GameObject)) as GameObject;
        GameObject panelObj = Object.Instantiate(prefab);
        panelObj.name = panelName;

        eUICameraType cameraType = eUICameraType.OrthographicOne;
        string anchor = "center";
        if (info != null)
        {
            if (m_cameraDict.ContainsKey((eUICameraType)info.UIType))
            {
                cameraType = (eUICameraType)info.UIType;
            }
            if (info.AnchorDot == 0)
            {
                anchor = "bottom";
            }
            else if (info.AnchorDot == 2)
            {
                anchor = "top";
            }
        }
        Transform parent = m_cameraDict[cameraType].transform.Find(anchor);
        panelObj.transform.parent = parent;
        panelObj.transform.localPosition = Vector3.zero;
        panelObj.transform.localRotation = Quaternion.identity;
        panelObj.transform.localScale = Vector3.one;
        return panelObj;
    }

    /// <summary>
    /// The component prefab componentName (loaded on first use) that dynamic grids copy.
    /// </summary>
    internal GameObject LoadComponent(string componentName)
    {
        GameObject prefab = null;
        if (m_componentDict.TryGetValue(componentName, out prefab) && prefab != null)
        {
            return prefab;
        }
        prefab = Resources.Load(COMPONENT_PATH + componentName, typeof(GameObject)) as GameObject;
        if (prefab != null)
        {
            m_componentDict[componentName] = prefab;
        }
        return prefab;
    }

    internal void AddOpenWnd(BaseMediator mediator)
    {
        if (!m_openList.Contains(mediator))
        {
            m_openList.Add(mediator);
        }
    }

    internal void RemoveOpenWnd(BaseMediator mediator)
    {
        m_openList.Remove(mediator);
    }

    internal void AddLoadedWnd(BaseMediator mediator)
    {
        if (!m_loadedList.Contains(mediator))
        {
            m_loadedList.Add(mediator);
        }
    }

    /// <summary>
    /// Builds the UI root and its cameras once (again if the root was destroyed).
    /// </summary>
    private void CreateRoot()
    {
        if (m_uiRoot != null)
        {
            return;
        }
        m_cameraDict.Clear();
        m_openList.Clear();

        // Named as the scene named it (SystemOpenMediator finds "UIRoot(2D)(1)/UICamera").
        m_uiRoot = new GameObject("UIRoot(2D)(1)");
        UIRoot root = m_uiRoot.AddComponent<UIRoot>();
        root.scalingStyle = UIRoot.Scaling.Constrained;
        root.manualHeight = (int)LAYOUT_HEIGHT;
        Object.DontDestroyOnLoad(m_uiRoot);

        CreateCamera(eUICameraType.OrthographicOne, "UICamera", true, 10f);
        CreateCamera(eUICameraType.OrthographicTwo, "UICameraTwo", true, 11f);
        CreateCamera(eUICameraType.OrthographicThree, "UICameraThree", true, 12f);
        CreateCamera(eUICameraType.PerspectiveOne, "UIPerspectiveCamera", false, 13f);
        CreateCamera(eUICameraType.PerspectiveTwo, "UIPerspectiveCameraTwo", false, 14f);
        CreateCamera(eUICameraType.PerspectiveThree, "UIPerspectiveCameraThree", false, 15f);
        ApplyScreenSize();
        IsLockNGUIEvent(m_bLocked);
    }

    private void CreateCamera(eUICameraType type, string name, bool bOrthographic, float depth)
    {
        GameObject cameraObj = new GameObject(name);
        cameraObj.transform.parent = m_uiRoot.transform;
        cameraObj.transform.localPosition = Vector3.zero;
        cameraObj.transform.localScale = Vector3.one;

        Camera camera = cameraObj.AddComponent<Camera>();
        camera.orthographic = bOrthographic;
        camera.orthographicSize = 1f;
        camera.depth = depth;
        camera.clearFlags = CameraClearFlags.Depth;
        camera.nearClipPlane = -10f;
        camera.farClipPlane = 10f;
        cameraObj.AddComponent<UICamera>();
        if (type == eUICameraType.OrthographicOne)
        {
            cameraObj.AddComponent<AnchorCamera>();
        }

        string[] anchors = new string[] { "bottom", "center", "top" };
        for (int i = 0; i < anchors.Length; i++)
        {
            GameObject anchorObj = new GameObject(anchors[i]);
            anchorObj.transform.parent = cameraObj.transform;
            anchorObj.transform.localPosition = Vector3.zero;
            anchorObj.transform.localScale = Vector3.one;
        }
        m_cameraDict[type] = camera;
    }

    /// <summary>
    /// Scales the root so 768 layout units fill the screen height and places the anchors at the
    /// bottom, middle and top of the screen.
    /// </summary>
    private void ApplyScreenSize()
    {
        m_screenWidth = Screen.width;
        m_screenHeight = Screen.height;
        float scale = 2f / LAYOUT_HEIGHT;
        m_uiRoot.transform.localScale = new Vector3(scale, scale, scale);
        float halfHeight = LAYOUT_HEIGHT / 2f;
        foreach (KeyValuePair<eUICameraType, Camera> kvp in m_cameraDict)
        {
            Transform cameraTrans = kvp.Value.transform;
            cameraTrans.Find("bottom").localPosition = new Vector3(0f, -halfHeight, 0f);
            cameraTrans.Find("center").localPosition = Vector3.zero;
            cameraTrans.Find("top").localPosition = new Vector3(0f, halfHeight, 0f);
        }
    }
}
