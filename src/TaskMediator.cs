/*
 * Drives the story dialogue panel. InitPanel is called once per line of dialogue. It clears the
 * typed text, frees any earlier 3D portrait and places the name tag and portrait at the left or
 * right edge, using half the scaled screen width. It then loads an NPC or player model into the
 * portrait texture, gives the text to the typewriter component and applies a layout. AddEvent must
 * run first, because it resolves every widget the other methods use. At most one of
 * m_avatarLoading and m_npcLoading is alive at a time. PlotBgAlphaTo cross-fades two background
 * textures, and its finish callbacks empty the slot that faded out.
 */
using UnityEngine;
 
public class TaskMediator : BaseMediator
{
    public enum DialogType
    {
        None,
        HomeNpc,
        Battle,
    }

    CLabel m_labDialogText;
    CLabel m_labNpcName;
    GameObject npcNameObj;
    GameObject m_bottomObj;
    CSprite m_sprNameBg;
    GameObject m_rightTipObj;
    CSprite m_sprBottomBg;
    CUITexture m_cuiTexture;
    CUITexture m_cuiTexture2;
    /// <summary>
    /// Shared by every background fade. Each PlotBgAlphaTo call resets its delegates before it
    /// registers a new finish callback.
    /// </summary>
    UITweenControl<TweenAlpha> tweenAlphaControl;
    TypeWriteEffectExtend typeWriteEffect;
    CPlayer m_cPlayer;
    int m_dialogIndex;
    /// <summary>
    /// Starts true and is cleared the first time a fade finds only the main background filled. That
    /// first fade brings the main background in; later ones in the same case fade it out.
    /// </summary>
    bool isFristColorTo = true;
    CButton _btnFull;
    AvatarLoading m_avatarLoading;
    NpcLoading m_npcLoading;
    CUITexture m_avatarTexture;

    /// <summary>
    /// Side chosen by the latest InitPanel, set before any loader is created. The load-complete
    /// callbacks read it to turn and place the model.
    /// </summary>
    eNpcNameType npcNameType;
    /// <summary>
    /// Local camera position for the player's portrait. CreatSelfAvatar scales only x, by
    /// Screen.width / 1024, so 0.5 becomes 1.0 on a screen 2048 pixels wide.
    /// </summary>
    Vector3 playerCameraPos = new Vector3(0.5f, 0.8f, 0.9178f);

    public TaskMediator() : base("panel_ui_task", null)
    {
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // Cached each time the panel updates.
        m_cPlayer = SingletonObject<CPlayer>.GetInst();
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // Widgets are resolved by name once. _btnFull is used below without a null check, so the
        // prefab has to contain (Button)fullscreen.
        m_bottomObj = panel.ElementObj.transform.FindChild("bottom").gameObject;
        m_labDialogText = panel.GetElementBase("(Label)dialoguetext", true) as CLabel;
        // Reuses a typewriter component that is already on the label and adds one only when none
        // is found, so the label never carries two.
        typeWriteEffect = m_labDialogText.ElementObj.gameObject.GetComponent<TypeWriteEffectExtend>();
        if(typeWriteEffect == null)
        {
            typeWriteEffect = m_labDialogText.ElementObj.gameObject.AddComponent<TypeWriteEffectExtend>();
        }

        m_labNpcName = panel.GetElementBase("(Label)npcname", true) as CLabel;
        if (m_labNpcName != null)
        {
            // The label's parent is kept so that InitPanel moves the name label and its background
            // together.
            npcNameObj = m_labNpcName.ElementObj.transform.parent.gameObject;
        }
        m_rightTipObj = m_bottomObj.transform.FindChild("tipobj").gameObject;
        m_avatarTexture = panel.GetElementBase("(Texture)modle", true) as CUITexture;
        m_cuiTexture = panel.GetElementBase("(Texture)plotbg", true) as CUITexture;
        m_cuiTexture2 = panel.GetElementBase("(Texture)plotbg2", true) as CUITexture;
        tweenAlphaControl = panel.GetTweenAlpha();
        m_sprNameBg = panel.GetElementBase("(Sprite)namedi", true) as CSprite;
        m_sprBottomBg = panel.GetElementBase("(Sprite)dibutextdi", true) as CSprite;
        _btnFull = panel.GetElementBase("(Button)fullscreen", true) as CButton;
        _btnFull.SetClickDelegate(OnFullScreen, 0, true, false);
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)tip", 9000005);
    }

    void OnFullScreen(CButton source = null)
    {
        // A tap on the full-screen button does nothing during an in-game story.
        if (CBaseStory.IsInGameStory)
        {
            return;
        }

        // Outside a story, a tap closes the panel only for a default dialog. The flag is cleared
        // first, so the next dialog needs it set again.
        if (SingletonObject<NpcUIManager>.GetInst().bShowDefaultDialog)
        {
            SingletonObject<NpcUIManager>.GetInst().bShowDefaultDialog = false;
            Close();
            return;
        }
    }

    /// <summary>
    /// Converts the anchor camera's full-screen scale into the local space of the bottom
    /// background's parent and rounds each axis up, so 1279.2 by 719.6 becomes 1280 by 720. Without
    /// an AnchorCamera it logs an error and returns (1, 1), which makes screenHalfX 0.5 in
    /// InitPanel.
    /// </summary>
    Vector2 GetScreenRealSize()
    {
        Vector2 screenRealSize = Vector2.one;
        GameObject uiRoot = m_sprBottomBg.ElementObj.transform.root.gameObject;
        AnchorCamera anchorCamera = uiRoot.transform.FindChild("UICamera").GetComponent<AnchorCamera>();

        if (anchorCamera != null)
        {
            Vector3 fullScreenSclae = anchorCamera.GetFullScreenScale();
            fullScreenSclae = anchorCamera.WorldScaleToLoaclScale(m_sprBottomBg.ElementObj.transform.parent, fullScreenSclae);

            int x = Mathf.CeilToInt(fullScreenSclae.x);
            int y = Mathf.CeilToInt(fullScreenSclae.y);
            screenRealSize = new Vector2(x, y);
        }
        else
        {
            MyLog.LogError("Task Mdiator Can't Without AnchorCamera!Please Check Panel.xls!It's Can't Be Put in 3D UI.");
        }

        return screenRealSize;
    }

    public void InitPanel(int npcid, string diatext, string npcname = "", eDialogType type = eDialogType.Normal, eNpcNameType npcnameType = eNpcNameType.Left)
    {
        // Both the typewriter source and the label are emptied so no text from the previous line
        // shows before typing restarts.
        typeWriteEffect.mText = string.Empty;
        m_labDialogText.Text = string.Empty;

        var screen = GetScreenRealSize();
        npcNameType = npcnameType;
        // Freed before the switch, so a None layout shows no leftover model and Left or Right
        // starts from an empty texture.
        ReleaseAvatar();
        string name = string.Empty;
        m_dialogIndex++;
        float screenHalfX = screen.x / 2;

        // The tip sits 200 units in from the right edge: at a width of 1280, screenHalfX is 640
        // and x is 440.
        m_rightTipObj.transform.localPosition = new Vector3(screenHalfX - 200, -34.6f, 0);
        m_avatarTexture.MyTexture.width = Screen.width;

        switch (npcnameType)
        {
            // None shows a name but no portrait, and it does not move the name tag, which stays on
            // its previous side. npcid 0 clears the name, -1 means the local player, and any other
            // id is looked up first among home NPCs and then in the monster table.
            case eNpcNameType.None:
                if(npcid == 0)
                {
                    m_labNpcName.Text = string.Empty;
                }
                else
                {
                    // Close reopens this panel again when the game is in the Home state.
                    SingletonObject<HomeMainMediator>.GetInst().Close();
                    if (npcid == -1)
                    {
                        var uin = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
                        var content = HolderManager.m_PlayerHolder.GetStaticInfo(uin);
                        if (content != null)
                            name = Common.GetText(content.NpcName);
                    }
                    else
                    {
                        CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans((uint)npcid);
                        if (npc != null)
                        {
                            name = Common.GetText(npc.homeNpcLoader.Name);
                        }
                        else
                        {
                            MonsterContent content = HolderManager.m_MonsterHolder.GetStaticInfo((uint)npcid);
                            if (content != null)
                            {
                                name = Common.GetText(content.NpcName);
                            }
                        }
                    }
                    m_labNpcName.Text = name;
                }
                break;
            case eNpcNameType.Left:
                    //平移一定距离
                    npcNameObj.transform.localPosition = new Vector3(-screenHalfX + 200, -4.88f, 0);
                    // Left and right mirror each other: the left side uses -screenHalfX + 200 and
                    // the right side uses screenHalfX - 200. The portrait sits at y 480.58 and the
                    // name tag at -4.88.
                    m_avatarTexture.LocalPosition = new Vector3(-screenHalfX + 200, 480.58f, 0);
                    // name is still empty here; CreatAvatar resolves it from npcid.
                    CreatAvatar(npcid, name, npcname, npcnameType);
                break;
            case eNpcNameType.Right:
                npcNameObj.transform.localPosition = new Vector3(screenHalfX - 200, -4.88f, 0);

                 m_avatarTexture.LocalPosition = new Vector3(screenHalfX - 200, 480.58f, 0);
                CreatAvatar(npcid, name, npcname, npcnameType);
                break;
        }
        
        

        SetDialogText(diatext);
        // The layout is applied after the text, using the same rounded screen size as the
        // positions above.
        SetUIActive(type,screen);
    }
        
    /// <summary>
    /// Resolves the display name in the same order as the None case. It then builds the player's
    /// model for -1 and an NPC model for any other id. If no lookup matches, the name label ends up
    /// empty.
    /// </summary>
    void CreatAvatar(int npcid, string name, string npcname, eNpcNameType type = eNpcNameType.None)
    {
        SingletonObject<HomeMainMediator>.GetInst().Close();
        if (npcid == -1)
        {
            var uin = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
            var content = HolderManager.m_PlayerHolder.GetStaticInfo(uin);
            if (content != null)
                name = Common.GetText(content.NpcName);
            CreatSelfAvatar(type);
        }
        else
        {
            CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans((uint)npcid);
            if (npc != null)
            {
                name = Common.GetText(npc.homeNpcLoader.Name);
            }
            else
            {
                MonsterContent content = HolderManager.m_MonsterHolder.GetStaticInfo((uint)npcid);
                if (content != null)
                {
                    name = Common.GetText(content.NpcName);
                }
            }
            CreatNpc((uint)npcid, type);
        }
        m_labNpcName.Text = name;
    }

    private void SetUIActive(eDialogType type,Vector2 screen)
    {
        // Every layout sets the label's position, width and font size. Normal shows the label
        // through SetBottomActive(true) and leaves the plot backgrounds as they were. Its width
        // scales with the UI: 1024 at scale 1, 768 at 0.75.
        switch (type)
        {
            case eDialogType.Normal:
                SetBottomActive(true);
                m_labDialogText.ElementObj.transform.localPosition = new Vector3(40,175.01f,0);
                m_labDialogText.MyLabel.width = (int)(1024f * SingletonObject<UIManager>.GetInst().GetUIScale());
                m_labDialogText.MyLabel.fontSize = 20;
                break;
            case eDialogType.BlackDialog:
                SetBottomActive(false);
                SetDialogTextActive(true);
                SetPlotBgActive(false);

                m_labDialogText.MyLabel.width = 574;
                // Centres a fixed 574-wide label: at a screen x of 1280 its x becomes 640 - 287 =
                // 353.
                m_labDialogText.ElementObj.transform.localPosition
                = new Vector3(screen.x / 2 - m_labDialogText.MyLabel.width / 2f, 521f, 0);

                m_labDialogText.MyLabel.fontSize = 20;
                break;
            case eDialogType.PlotWithoutDialog:
                // Hiding the bottom also hides the label, and this case never shows it again. It
                // also frees the portrait loaders.
                SetBottomActive(false);
                SetPlotBgActive(false);

                m_labDialogText.ElementObj.transform.localPosition = new Vector3(40, 175.01f, 0);
                m_labDialogText.MyLabel.width = (int)(1024f * SingletonObject<UIManager>.GetInst().GetUIScale());
                m_labDialogText.MyLabel.fontSize = 20;
                break;
            case eDialogType.PlotWithBg:
                SetBottomActive(false);
                SetDialogTextActive(true);
                SetPlotBgActive(true);

                m_labDialogText.ElementObj.transform.localPosition = new Vector3(152, 461, 0);
                m_labDialogText.MyLabel.width = 1013;
                m_labDialogText.MyLabel.fontSize = 20;
                break;

        }
    }

    public void SetDialogText(string text)
    {
        // Resetting mOffset restarts typing from the first character of the new text.
        typeWriteEffect.mText = text;
        typeWriteEffect.mOffset = 0;
    }

    /// <summary>
    /// Hiding the bottom also hides the label and releases the portrait loaders. The fields keep
    /// their references until ReleaseAvatar or the next portrait load replaces them.
    /// </summary>
    public void SetBottomActive(bool isactive)
    {
        if (m_bottomObj != null)
        {
            m_bottomObj.SetActive(isactive);
        }
       
        if (m_labDialogText != null)
        {
            m_labDialogText.SetActive(isactive);
        }

        //头像隐藏降低消耗
        if(!isactive)
        {
            if (m_avatarLoading != null)
            {
                m_avatarLoading.Release();
            }
            if (m_npcLoading != null)
            {
                m_npcLoading.Release();
            }
        }
    }

    public void SetDialogTextActive(bool isactive)
    {
        if (m_labDialogText != null)
        {
            m_labDialogText.SetActive(isactive);
        }
    }

    public void SetPlotBgActive(bool isactive)
    {
        if (m_cuiTexture != null)
        {
            m_cuiTexture.SetActive(isactive);
        }
        if (m_cuiTexture2 != null)
        {
            m_cuiTexture2.SetActive(isactive);
        }
    }

    /// <summary>
    /// Exposes only the main background; the second slot stays private.
    /// </summary>
    public CUITexture plotBG { get { return m_cuiTexture; } }
    /// <summary>
    /// 剧情面板背景淡入淡出
    /// </summary>
    /// <param name="texture">新的背景纹理</param>
    /// <param name="time"></param>
    public void PlotBgAlphaTo(Texture2D texture, float time)
    {
       // main records whether the new texture went into the main slot, which is used only when the
       // main slot was empty. Trace: a first call with A puts A in the main slot and fades it in.
       // A call with B puts B in the second slot, fades the main slot out, and OnAlphaEnd empties
       // it. A call with C puts C back in the main slot, fades the second slot out, and
       // OnAlphaEnd2 empties it. So slots alternate, and each call finds one free.
       bool main = false;
        if (m_cuiTexture.texture != null)
        {
            main = false;
            m_cuiTexture2.texture = texture;
        }
        else
        {
            main = true;
            m_cuiTexture.texture = texture;
        }
        
        
        if (m_cuiTexture.texture != null)
        {
            // Both slots are filled, so the slot that held the old background fades out while the
            // new one fades in.
            if (m_cuiTexture2.texture != null)
            {
                tweenAlphaControl.RemoveEventDelegate();
                tweenAlphaControl.SetFinishDelegate();
                if (main)
                {
                    tweenAlphaControl.Begin(m_cuiTexture2.ElementObj,
                        new Color(1,1,1,1), new Color(1, 1, 1, 0), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj,
                        new Color(1,1,1,0), new Color(1, 1, 1, 1), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd2);
                }
                else
                {
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj,
                        new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.Begin(m_cuiTexture2.ElementObj,
                        new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd);
                }
              
            }
            else
            {
                // Only the main slot is filled. This happens on the very first call, or when null
                // is passed while the main slot is showing a background.
                tweenAlphaControl.RemoveEventDelegate();
                tweenAlphaControl.SetFinishDelegate();
                if (isFristColorTo)
                {
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj,
                        new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.Begin(m_cuiTexture2.ElementObj,
                        new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd2);
                    isFristColorTo = false;
                }
                else
                {
                    // Later calls with null fade the current main background out, and OnAlphaEnd
                    // then empties its slot.
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj,
                        new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd);
                }
            }
        }
        else if(m_cuiTexture2.texture != null)
        {
            // The main slot is empty and null was passed while the second slot holds a background.
            // The second slot fades from 0 to full, and the main widget's alpha is set straight to
            // 0.
            tweenAlphaControl.Begin(m_cuiTexture2.ElementObj,
                new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), time, 0, AnimationCurveTool.CurveBaseType.AddCurve);
            m_cuiTexture.MyTexture.color = new Color(1, 1, 1, 0);
        }
    }

    void OnAlphaEnd2()
    {
        // Emptying the faded-out slot is what lets the next PlotBgAlphaTo put its texture there.
        m_cuiTexture2.texture = null;
    }

    void OnAlphaEnd()
    {
        m_cuiTexture.texture = null;
    }

    /// <summary>
    /// 增加或减少透明度
    /// </summary>
    /// <param name="isAscending">是否增加透明度</param>
    /// <param name="target">目标透明度</param>
    /// <param name="speed">达到目标透明度的速度</param>
    /// <returns></returns>
    public bool AlphaTo(bool isAscending,float target,float speed)
    {
        // Moves the main background's alpha by speed per call toward target, so it is meant to be
        // called repeatedly. With alpha 0.2, target 1 and speed 0.3, three calls give 0.5, 0.8 and
        // 1.1; the fourth call stops at the check.
        if(isAscending)
        {
            if (m_cuiTexture.MyTexture.color.a >= target)
            {
                return true;
            }
            m_cuiTexture.MyTexture.color += new Color(0, 0, 0, speed);
        }
        else
        {
            if (m_cuiTexture.MyTexture.color.a <= target)
            {
                return true;
            }
            m_cuiTexture.MyTexture.color -= new Color(0, 0, 0, speed);
        }

        return false;
    }

    public override void Close(CButton source = null)
    {
        // Besides the base close, this resets everything InitPanel set up, so the next dialogue
        // starts clean.
        base.Close(source);

        //一并重置
        m_labDialogText.Text = string.Empty;
        typeWriteEffect.mText = string.Empty;
        typeWriteEffect.mOffset = 0;

        m_dialogIndex = 0;

        // InitPanel and CreatAvatar close the home main panel, so it is reopened here, but only in
        // the Home state.
        if (global::SingletonBehaviour<global::ClientMain>.GetInst().GetCurrentState() == global::eGameState.Home)
        {
            SingletonObject<HomeMainMediator>.GetInst().Open();
        }

        ReleaseAvatar();

        // The label is moved back to y 176 and keeps the x set by the last layout.
        m_labDialogText.ElementObj.transform.localPosition = new Vector3(m_labDialogText.ElementObj.transform.localPosition.x, 176f, 0);
        
    }

    /// <summary>
    /// Frees whichever loader exists and sets the field to null, so a load-complete callback that
    /// arrives later returns early. Resetting the texture clears the portrait image.
    /// </summary>
    void ReleaseAvatar()
    {
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release();
            m_avatarLoading = null;
        }
        if (m_npcLoading != null)
        {
            m_npcLoading.Release();
            m_npcLoading = null;
        }
        if (m_avatarTexture != null)
        {
            m_avatarTexture.ResetTexture();
        }
    }

    /// <summary>
    /// Builds the NPC portrait. The model is placed at (1000, 0, 0) and drawn by the loader's
    /// camera at depth 19, which is bound to m_avatarTexture. OnLoadFinish then turns the model
    /// according to the side.
    /// </summary>
    void CreatNpc(uint npcid, eNpcNameType type = eNpcNameType.None)
    {
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release();
            m_avatarLoading = null;
        }
        if (m_npcLoading != null)
        {
            m_npcLoading.Release();
            m_npcLoading = null;
        }

        // After the releases above, the field is always null here, so every call creates a fresh
        // loader.
        if (m_npcLoading == null)
        {
            m_npcLoading = new NpcLoading(true, true);
        }
        m_npcLoading.Init();
        m_npcLoading.bSpinMouse = false;
        m_npcLoading.SetUITexture = m_avatarTexture;
        // The callback reads npcNameType, which InitPanel has already set.
        m_npcLoading.loadComplete = OnLoadFinish;
        m_npcLoading.CreatNpc(npcid);
        m_npcLoading.SetPosition(new Vector3(1000, 0, 0));
        
        m_npcLoading.GetCamera.depth = 19;
    }

    void OnLoadFinish()
    {
        if(m_npcLoading == null || null == m_npcLoading.avatarObj)
        {
            return;
        }
        // Left turns the model to a yaw of 160 and right to 190, with different offsets. When the
        // camera is missing or the side is None, the model is only tilted 5 degrees and turned to
        // 180.
        if (npcNameType == eNpcNameType.Left && null != m_npcLoading.CameraTrans)
        {
            m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(0f, 160f, 0f);
            m_npcLoading.avatarObj.transform.localPosition = new Vector3(-0.06f, -0.83f, 4.71f);
        }
        else if (npcNameType == eNpcNameType.Right && null != m_npcLoading.CameraTrans)
        {
            m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(0f, 190f, 0f);
            m_npcLoading.avatarObj.transform.localPosition = new Vector3(0.79f, -2.96f, 4.71f);
        }
        else
        {
            m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(5f, 180f, 0f);
        }
    }

    /// <summary>
    /// Follows the same pattern as CreatNpc, but loads the local player's model by PlayerID.
    /// </summary>
    void CreatSelfAvatar(eNpcNameType type = eNpcNameType.None)
    {
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release();
            m_avatarLoading = null;
        }
        if (m_npcLoading != null)
        {
            m_npcLoading.Release();
            m_npcLoading = null;
        }
        AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        int namekid = data.PlayerID;

        if (m_avatarLoading == null)
        {
            m_avatarLoading = new AvatarLoading(true, true);
        }
        m_avatarLoading.Init();
        m_avatarLoading.SetUITexture = m_avatarTexture;
        m_avatarLoading.bSpinMouse = false;
        m_avatarLoading.loadComplete = LoadAvatarCompleted;
        m_avatarLoading.CreatPartner(namekid);
        m_avatarLoading.SetPosition(new Vector3(1000, 0, 0));
        
        m_avatarLoading.GetCamera.depth = 19;

        Vector3 pos = playerCameraPos;

        // Only x is scaled to the screen width: at 1024 pixels it stays 0.5, and at 1280 it
        // becomes 0.625.
        m_avatarLoading.CameraTrans.localPosition = new Vector3(pos.x*Screen.width/1024, pos.y, pos.z);
        // The viewport starts 0.64 of the screen to the left, which moves the rendered model
        // sideways within the texture.
        m_avatarLoading.GetCamera.rect = new Rect(-0.64f, 0f, 1f, 1f);
    }

    /// <summary>
    /// Mirrors OnLoadFinish for the player's model. The right side uses y -3.56 instead of the
    /// NPC's -2.96.
    /// </summary>
    void LoadAvatarCompleted()
    {
        if(m_avatarLoading == null)
        {
            return;
        }
        if (npcNameType == eNpcNameType.Left && null != m_avatarLoading.CameraTrans)
        {
            m_avatarLoading.avatarObj.transform.localEulerAngles = new Vector3(0f, 160f, 0f);
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-0.06f, -0.83f, 4.71f);
        }
        else if (npcNameType == eNpcNameType.Right && null != m_avatarLoading.CameraTrans)
        {
            m_avatarLoading.avatarObj.transform.localEulerAngles = new Vector3(0f, 190f, 0f);
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(0.79f, -3.56f, 4.71f);
        }
        else
        {
            m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(5f, 180f, 0f);
        }
    }

    /// <summary>
    /// Sets the portrait width to the distance from the portrait's parent to the name background's
    /// x minus half its scaled width. With the background at x 100, width 200 and scale 1, and the
    /// parent at x -300, the edge is 0 and the width is 300. The pivot is switched to Left for the
    /// resize and then back to Center.
    /// </summary>
    void AdjustUiTexture()
    {
        m_avatarTexture.MyTexture.pivot = UIWidget.Pivot.Left;
        Vector3 orginPos = m_sprNameBg.ElementObj.transform.localPosition;
        float sprNameBgWidth = m_sprNameBg.LocalScale.x * m_sprNameBg.MySprite.width;
        Vector3 nameRightPos = new Vector3(orginPos.x + (-sprNameBgWidth / 2), orginPos.y, orginPos.z);
        float partway = m_avatarTexture.ElementObj.transform.parent.transform.localPosition.x;
        float distance = nameRightPos.x - partway;
        m_avatarTexture.MyTexture.width = Mathf.Abs(Mathf.RoundToInt(distance));
        m_avatarTexture.MyTexture.pivot = UIWidget.Pivot.Center;

    }
}
