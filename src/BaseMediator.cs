/*
 * Base of every screen. The first Open loads the screen's panel (the prefab named after the
 * screen; missing art is a blank placeholder) and the component prefabs its grids copy, puts it
 * under the UI root and wraps it in a CPanel, then runs AddEvent once. Every Open shows the panel,
 * registers the screen with UIManager and runs ResetLabelLanguage, UpdatePanel and the open
 * callback; Close hides it again. UIManager runs Update on open screens each frame.
 */
using UnityEngine;

public class BaseMediator
{
    protected string panelName;
    protected CPanel panel;
    protected bool isFirstOpen = true;
    protected eBaseMediatorState mediatorState = eBaseMediatorState.None;

    private string[] m_components;
    private PanelContent m_panelInfo;

    public BaseMediator(string panelName, params string[] components)
    {
        this.panelName = panelName;
        m_components = components;
    }

    public string PanelName
    {
        get { return panelName; }
    }

    public bool IsOpen
    {
        get { return mediatorState == eBaseMediatorState.Open; }
    }

    /// <summary>
    /// Draw order of the screen's panel.
    /// </summary>
    public int Depth
    {
        get { return panel != null ? panel.Depth : 0; }
        set
        {
            if (panel != null)
            {
                panel.Depth = value;
            }
        }
    }

    /// <summary>
    /// Loads the panel without showing it, so a later Open shows it at once.
    /// </summary>
    public void PreloadUI()
    {
        LoadPanel();
        if (!IsOpen)
        {
            panel.SetActive(false);
        }
    }

    public virtual void Open(LoadUICallback callback = null)
    {
        LoadPanel();
        panel.SetActive(true);
        mediatorState = eBaseMediatorState.Open;
        SingletonObject<UIManager>.GetInst().AddOpenWnd(this);

        ResetLabelLanguage();
        UpdatePanel();
        isFirstOpen = false;

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Hides the panel; source is the button that closed it, when a button did.
    /// </summary>
    public virtual void Close(CButton source = null)
    {
        if (panel != null)
        {
            panel.SetActive(false);
        }
        if (mediatorState == eBaseMediatorState.Open)
        {
            mediatorState = eBaseMediatorState.Close;
        }
        SingletonObject<UIManager>.GetInst().RemoveOpenWnd(this);
    }

    /// <summary>
    /// Runs each frame while the screen is open.
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// The opening effect of the screen: a pop-up panel (PanelContent.PopWindow) grows from
    /// nothing to full size.
    /// </summary>
    public virtual void OpenEffect()
    {
        if (panel == null || m_panelInfo == null || !m_panelInfo.PopWindow)
        {
            return;
        }
        UITweenControl<TweenScale> tween = panel.GetTweenScale();
        tween.RemoveEventDelegate();
        tween.Begin(panel.ElementObj, Vector3.zero, Vector3.one, 0.2f, 0f, AnimationCurveTool.CurveBaseType.SubCurve);
    }

    /// <summary>
    /// Finds the panel's elements and sets their delegates; runs once, after the panel is loaded.
    /// </summary>
    protected virtual void AddEvent()
    {
    }

    /// <summary>
    /// Writes the texts of the current language; runs on every Open.
    /// </summary>
    protected virtual void ResetLabelLanguage()
    {
    }

    /// <summary>
    /// Shows the current data; runs on every Open.
    /// </summary>
    protected virtual void UpdatePanel()
    {
    }

    /// <summary>
    /// Lets go of what the screen holds beyond its panel (effects, grid items, timers); UIManager
    /// runs it when all screens are closed for a scene change.
    /// </summary>
    protected virtual void Release()
    {
        if (panel != null)
        {
            panel.ReleaceParticle(eObjectDestroyType.Memory);
        }
    }

    /// <summary>
    /// Called by UIManager: Release for a screen whose panel has been loaded.
    /// </summary>
    internal void ReleaseWnd()
    {
        if (panel != null)
        {
            Release();
        }
    }

    /// <summary>
    /// Loads the panel on first use (or again if its object was destroyed) and runs AddEvent.
    /// </summary>
    private void LoadPanel()
    {
        if (panel != null && panel.ElementObj != null)
        {
            return;
        }
        UIManager uiManager = SingletonObject<UIManager>.GetInst();
        m_panelInfo = UIManager.GetPanelInfo(panelName);
        GameObject panelObj = uiManager.CreatePanelObject(panelName, m_panelInfo);
        panel = new CPanel(panelObj);
        isFirstOpen = true;
        if (m_panelInfo != null)
        {
            panel.Depth = m_panelInfo.Depth;
        }
        if (m_components != null)
        {
            for (int i = 0; i < m_components.Length; i++)
            {
                uiManager.LoadComponent(m_components[i]);
            }
        }
        uiManager.AddLoadedWnd(this);
        AddEvent();
    }
}
