/*
 * Drives the panel_ui_loading screen. AddEvent binds the labels, textures and buttons and sets
 * their click handlers, and each UpdatePanel reloads the background and logo from Resources and
 * fits the background to the screen width. Close unloads both of those textures again. The info
 * label shows a random loading tip on every update after the first. Pressing Begin either shows a
 * pop-up or closes the panel and moves the game to role selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMediator : BaseMediator
{
    #region vars
    /// <summary>
    /// Background widget, sized by AdjuestBgSize to a 1024×768 frame scaled to the screen width.
    /// </summary>
    CUITexture _loadingMap;
    CUITexture _logo;
    CLabel _mapIntro;
    CButton btn_beginGame;
    CButton btn_continue;
    CButton btn_setting;
    CButton btn_ktplayer;
    CLabel lab_version;
    BackgroundAnchor _backgroundAnchor;

    /// <summary>
    /// Kept so ReleaseTexture can unload the same assets that SetBGPath and UpdatePanel loaded.
    /// </summary>
    Texture _bgTexture;
    Texture _logoTexture;

    Vector3 _levtPos = new Vector3(-316f, -206.2687f, 0f);
    /// <summary>
    /// True until the first UpdatePanel runs. That update skips RandomTips, and every later update
    /// replaces the info label with a random tip.
    /// </summary>
    bool m_firstLoading = true;
    #endregion

    public MainMediator()
        : base("panel_ui_loading", null)
    {
    }

    #region implementation
    protected override void AddEvent()
    {
        // The panel must hold each named element with the expected type, because the as casts give
        // null otherwise and the SetClickDelegate calls below dereference the buttons.
        _loadingMap = panel.GetElementBase("(Texture)load_map", true) as CUITexture;
        _logo = panel.GetElementBase("(Texture)logo", true) as CUITexture;
        _mapIntro = panel.GetElementBase("(Label)info", true) as CLabel;
        btn_beginGame = panel.GetElementBase("(Button)begin", true) as CButton;
        btn_beginGame.SetClickDelegate(OnBeginClick);

        btn_continue = panel.GetElementBase("(Button)continue", true) as CButton;
        btn_continue.SetClickDelegate(OnContinueClick);

        btn_setting = panel.GetElementBase("(Button)set", true) as CButton;
        btn_setting.SetClickDelegate(OnSettingClick);

        btn_ktplayer = panel.GetElementBase("(Button)ktplay", true) as CButton;
        btn_ktplayer.SetClickDelegate(OnKTPlayerClick);

        lab_version = panel.GetElementBase("(Label)version", true) as CLabel;
    }

    protected override void ResetLabelLanguage()
    {
        // The null checks let this run before AddEvent has bound the buttons. Each caption comes
        // from Common.GetText by numeric id.
        base.ResetLabelLanguage();
        if (btn_beginGame != null)
            btn_beginGame.Text = Common.GetText(2000001);
        if (btn_continue != null)
            btn_continue.Text = Common.GetText(2000002);
        if (btn_setting != null)
            btn_setting.Text = Common.GetText(2000003);
        if (btn_ktplayer != null)
            btn_ktplayer.Text = Common.GetText(2000004);
    }

    private void OnBeginClick(CButton btn)
    {
        // If the flag is 0 and TotalPay is at least 80000, the player gets a pop-up instead of
        // entering the game, and only an OK click runs the Show call. For example, TotalPay 80000
        // with flag 1 goes straight to role selection.
        byte whiteAccount = SingletonObject<AvatarDataManager>.GetInst().ForverData.IsWhiteAccount;
        Debug.Log("whiteAccount =======" + whiteAccount);
        if (whiteAccount == 0 && SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay >= 80000)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000062), (PopFrameMediator.ClickType clickType) => 
            { 
                if (PopFrameMediator.ClickType.clickOk == clickType)
                {
                    KTPlay.Show();
                }
            }, true);
        }
        else
        {
            // Close runs first and also unloads the background and logo. The role-selection UI is
            // then preloaded before the state switches to ChooseRole.
            Close();
            SingletonObject<SelectRoleMediator>.GetInst().PreloadUI();
            SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.ChooseRole);
        }

    }

    private void OnContinueClick(CButton btn)
    {

    }

    private void OnSettingClick(CButton btn)
    {
        SingletonObject<PauseGameMediator>.GetInst().Open(false);
    }

    private void OnKTPlayerClick(CButton btn)
    {

    }

    /// <summary>
    /// This has no null checks, so AddEvent must have run first. The ktplay button stays hidden and
    /// the info label stays visible whether bShow is true or false.
    /// </summary>
    public void ShowMainMenu(bool bShow)
    {
        if (bShow)
        {
            ResetLabelLanguage();
            _mapIntro.Text = Common.GetText(9000011);
        }
        btn_beginGame.SetActive(bShow);
        btn_setting.SetActive(bShow);
        btn_ktplayer.SetActive(false);
        _mapIntro.SetActive(true);
        _logo.SetActive(bShow);
        lab_version.SetActive(bShow);
    }
    #region resource

    #region background

    /// <summary>
    /// Converts the UI camera's full-screen scale from world units into the panel's local units, so
    /// x is the screen width in panel units. It returns (1,1) when the UICamera child has no
    /// AnchorCamera.
    /// </summary>
    Vector2 GetScreenSize()
    {
        GameObject root = panel.ElementObj.transform.root.gameObject;
        //first : from root.uicamera get screensize.
        Vector2 fullScreenSize = Vector2.one;
        Transform uiCameraTransform = root.transform.FindChild("UICamera");
        AnchorCamera uiCam = uiCameraTransform.GetComponent<AnchorCamera>();
        if (uiCam != null)
        {
            Vector3 fullSize = uiCam.GetFullScreenScale();
            fullSize = uiCam.WorldScaleToLoaclScale(panel.ElementObj.transform, fullSize);
            fullScreenSize = new Vector2(fullSize.x, fullSize.y);
        }
        return fullScreenSize;
    }

    /// <summary>
    /// 按全屏scale1024*768贴图
    /// </summary>
    void AdjuestBgSize()
    {
        float fixFactor = 0;
        if (_loadingMap != null)
        {
            _loadingMap.MyTexture.MakePixelPerfect();
            // With a screen width of 1280 panel units, fixFactor is 1.25 and the map becomes
            // 1280×960. The size set by MakePixelPerfect above is overwritten.
            fixFactor = GetScreenSize().x / 1024f;
            var currentWidth = Mathf.RoundToInt(1024f * fixFactor);
            var currentHeight = Mathf.RoundToInt(768f * fixFactor);
            _loadingMap.MyTexture.width = currentWidth;
            _loadingMap.MyTexture.height = currentHeight;
        }
    }
    #endregion
    #endregion
    #region update

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if(!m_firstLoading)
        {
            RandomTips();
        }
        m_firstLoading = false;
        // The background is loaded again on every update, since Close unloads it.
        SetBGPath();

        lab_version.Text = "Ver:" + SingletonBehaviour<ClientMain>.GetInst().Version;
        _logoTexture = (Texture)Resources.Load("logo", typeof(Texture));
        // A Free aspect source lets MakePixelPerfect take both dimensions from the newly loaded
        // logo.
        _logo.MyTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        _logo.texture = _logoTexture;
        _logo.MakePixelPerfect();
    }

    void RandomTips()
    {
        // Copies the tip values into an array so a random index can be picked. A null or empty
        // table leaves the label unchanged.
        Dictionary<int, TipsContent> dic = HolderManager.m_TipsHolder.GetDict();

        if (dic == null || dic.Count <= 0)
            return;
        TipsContent[] content = new TipsContent[dic.Count];
        dic.Values.CopyTo(content, 0);

        if (content != null && content.Length > 0)
        {
            int max = content.Length;

            // The integer Range excludes max, so with 5 tips the index is 0 to 4.
            int rand = UnityEngine.Random.Range(0, max);
            if (_mapIntro != null)
                _mapIntro.Text = Common.GetText(content[rand].Loadtips);
        }
    }

    public void SetBGPath()
    {
        _bgTexture = (Texture)Resources.Load("loading_01", typeof(Texture));
        SetBGTexture(_bgTexture);
    }

    public void SetBGTexture(Texture t)
    {
        if (_loadingMap != null)
        {
            _loadingMap.texture = t;
        }
        // Runs even when _loadingMap is null, in which case it does nothing.
        AdjuestBgSize();
    }

    public void ReleaseTexture()
    {
        // Clears the widgets' references before the assets they show are unloaded.
        _loadingMap.texture = null;
        Resources.UnloadAsset(_bgTexture);
        _bgTexture = null;

        _logo.texture = null;
        Resources.UnloadAsset(_logoTexture);
        _logoTexture = null;
    }
    #endregion
    public override void Close(CButton source = null)
    {
        // The base close runs before the textures are freed, and UpdatePanel loads them again the
        // next time it runs.
        base.Close(source);
        ReleaseTexture();
    }
    #endregion
}
