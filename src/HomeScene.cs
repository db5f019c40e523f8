/*
 * The home scene. LoadScene loads the scene of a scene info record (SceneInfoHolder: prefab path,
 * music, camera; LoadSceneObject, which the battle uses too) and CreatePlayer places the home
 * hero (CPlayer) where it was when the home was left for a battle (RecordPlayerPosition), else at
 * the scene origin. Update runs the hero each
 * frame; Release removes hero, NPCs, effects and scene. It also shows the 3D UI scenes of the menus
 * (UISceneHolder, e.g. the hero select stage): LoadUIScene loads one at a position with its fog,
 * ExitUIScene removes it and puts the fog back; UISceneState tells whether one is loading or shown.
 */
using UnityEngine;

/// <summary>
/// 主城场景
/// </summary>
public class HomeScene : SingletonObject<HomeScene>
{
    /// <summary>
    /// Set by LoadScene and cleared by Release; it stays null when the scene ID has no record, and
    /// then no scene object is loaded.
    /// </summary>
    private SceneInfoContent m_sceneInfo;
    private CObject m_sceneObj;
    /// <summary>
    /// Guards Update, Release and RecordPlayerPosition so they touch the CPlayer singleton only
    /// between CreatePlayer and Release.
    /// </summary>
    private bool m_bPlayerCreated = false;

    // 上次离开主城时玩家的位置
    private bool m_bHasLastPosition = false;
    /// <summary>
    /// Read only while m_bHasLastPosition is true, and CreatePlayer uses it once before clearing
    /// that flag.
    /// </summary>
    private Vector3 m_lastPosition = Vector3.zero;

    // UI场景
    private eUISceneState m_uiSceneState = eUISceneState.Invalid;
    /// <summary>
    /// Holds the current UI scene request, callback included, because the load may finish later in
    /// LoadUISceneCompleted, which reads position, callback and interim from here.
    /// </summary>
    private stUIScene m_uiScene;
    private UISceneContent m_uiSceneInfo;
    private stSceneFog m_lastFog;
    private bool m_bLastFog = false;
    private bool m_bFogSet = false;

    public HomeScene()
    {
    }

    /// <summary>
    /// 当前主城场景信息
    /// </summary>
    public SceneInfoContent SceneLoaderInfo
    {
        get { return m_sceneInfo; }
    }

    public eUISceneState UISceneState
    {
        get { return m_uiSceneState; }
    }

    /// <summary>
    /// 加载主城场景
    /// </summary>
    public void LoadScene(uint sceneID, bool bPlayMusic)
    {
        m_sceneInfo = HolderManager.m_SceneInfoHolder.GetStaticInfo(sceneID);
        if (m_sceneInfo == null)
        {
            MyLog.LogError("home scene info not found: " + sceneID);
            return;
        }
        m_sceneObj = LoadSceneObject(m_sceneInfo, "HomeScene", bPlayMusic);
    }

    /// <summary>
    /// 加载场景信息的场景(主城或战斗)，放在原点；加载完成后播放场景音乐(bPlayMusic)。没有场景资源时为null
    /// </summary>
    public static CObject LoadSceneObject(SceneInfoContent info, string name, bool bPlayMusic)
    {
        // An empty path or the text "0" means the record has no scene resource, so nothing is
        // created and no music plays.
        if (string.IsNullOrEmpty(info.Path) || info.Path.Equals("0"))
        {
            return null;
        }
        CObject scene = new CObject(info.Path);
        scene.Name = name;
        scene.CallBack = delegate(GameObject o, object[] args)
        {
            // Music starts only when the asset actually loaded, music was asked for and the record
            // names a music type other than 0.
            if (o != null && bPlayMusic && info.MusicTypeID != 0)
            {
                SingletonObject<CMusicManager>.GetInst().PlayMusic((uint)info.MusicTypeID);
            }
        };
        scene.LoadObject();
        return scene;
    }

    /// <summary>
    /// 创建主城玩家
    /// </summary>
    public void CreatePlayer()
    {
        // The hero ID comes from the current avatar data when there is any, else from the last
        // hero chosen in the persistent data.
        int playerID = 0;
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData != null)
        {
            playerID = avatarData.PlayerID;
        }
        else
        {
            playerID = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero;
        }
        // The recorded position is used once, because the flag is cleared right here. Example:
        // left for a battle at (5,0,3), the hero comes back at (5,0,3); if it is created again
        // without a new recording, it starts at (0,0,0).
        Vector3 position = m_bHasLastPosition ? m_lastPosition : Vector3.zero;
        m_bHasLastPosition = false;
        m_bPlayerCreated = true;
        SingletonObject<CPlayer>.GetInst().Init(playerID, position, Quaternion.identity);
    }

    /// <summary>
    /// 离开主城去战斗前记录玩家位置
    /// </summary>
    public void RecordPlayerPosition()
    {
        // Without a created hero there is no position to take, and any position recorded earlier
        // is kept.
        if (!m_bPlayerCreated)
        {
            return;
        }
        m_lastPosition = SingletonObject<CPlayer>.GetInst().GetPosition();
        m_bHasLastPosition = true;
    }

    /// <summary>
    /// 回到登录时清除记录的位置
    /// </summary>
    public void ResetLastPosition()
    {
        m_bHasLastPosition = false;
        m_lastPosition = Vector3.zero;
    }

    public void Update()
    {
        if (m_bPlayerCreated)
        {
            SingletonObject<CPlayer>.GetInst().Update();
        }
    }

    /// <summary>
    /// 释放主城(玩家、NPC、特效、场景)
    /// </summary>
    public void Release()
    {
        if (m_bPlayerCreated)
        {
            SingletonObject<CPlayer>.GetInst().Release(eObjectDestroyType.Memory);
            m_bPlayerCreated = false;
        }
        // NPCs, weather, particles and camera follow are stopped on every Release, whether or not
        // a hero or scene existed.
        SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
        SingletonObject<RainOrSnow>.GetInst().StopRain();
        SingletonObject<CParticleManager>.GetInst().Release();
        SingletonObject<CCamera>.GetInst().StopFollow();
        if (m_sceneObj != null)
        {
            // The scene's music plays on it and goes with it.
            m_sceneObj.DestroyGameObject(eObjectDestroyType.Pool);
            m_sceneObj = null;
        }
        m_sceneInfo = null;
    }

    /// <summary>
    /// 加载UI场景
    /// </summary>
    /// <param name="uiSceneID">UI场景表ID</param>
    /// <param name="position">放置位置</param>
    /// <param name="callback">加载完成回调(失败时资源为null)</param>
    /// <param name="interim">回调参数</param>
    /// <param name="bMemoryPool">是否放入缓存</param>
    public void LoadUIScene(uint uiSceneID, Vector3 position, LoadDelegate callback, string interim, bool bMemoryPool)
    {
        // Only one UI scene load runs at a time: a request made during a load is dropped and its
        // callback is never called.
        if (m_uiSceneState == eUISceneState.Loading)
        {
            return;
        }
        // A UI scene already shown is removed first, which also puts back the fog it changed.
        if (m_uiSceneState == eUISceneState.Completed)
        {
            ExitUIScene();
        }

        m_uiSceneInfo = HolderManager.m_UISceneHolder.GetStaticInfo(uiSceneID);
        m_uiScene = new stUIScene();
        m_uiScene.uiSceneID = uiSceneID;
        m_uiScene.position = position;
        m_uiScene.callback = callback;
        m_uiScene.interim = interim;
        m_uiScene.bMemoryPool = bMemoryPool;

        // With no record or no path, the state still becomes Completed and the callback gets a
        // null asset, so the caller learns of the failure at once; a later ExitUIScene resets the
        // state to Invalid.
        if (m_uiSceneInfo == null || string.IsNullOrEmpty(m_uiSceneInfo.ScenePath))
        {
            MyLog.LogError("ui scene not found: " + uiSceneID);
            m_uiSceneState = eUISceneState.Completed;
            if (callback != null)
            {
                callback(interim, null);
            }
            return;
        }

        // The state is set to Loading before LoadObject, so a completion arriving during that call
        // is still accepted by LoadUISceneCompleted.
        m_uiSceneState = eUISceneState.Loading;
        CObject scene = new CObject(m_uiSceneInfo.ScenePath, eObjectType.UIScene, LoadUISceneCompleted);
        scene.Name = "uiscene_" + uiSceneID;
        scene.IsMemoryFactory = bMemoryPool;
        scene.BornPosition = position;
        m_uiScene.pScene = scene;
        scene.LoadObject();
    }

    private void LoadUISceneCompleted(GameObject o, params object[] args)
    {
        // A completion that arrives when no load is pending, for example after ExitUIScene, is
        // ignored and its callback is not called.
        if (m_uiSceneState != eUISceneState.Loading)
        {
            return;
        }
        // Fog is switched only when an object arrived; a failed load still moves to Completed and
        // passes null to the callback.
        if (o != null)
        {
            o.transform.position = m_uiScene.position;
            o.SetActive(true);
            SetUISceneFog();
        }
        m_uiSceneState = eUISceneState.Completed;
        if (m_uiScene.callback != null)
        {
            m_uiScene.callback(m_uiScene.interim, o);
        }
    }

    private void SetUISceneFog()
    {
        // Saves the current fog before overwriting it so ExitUIScene can restore it; m_bFogSet
        // tells ExitUIScene there is something to restore.
        m_bFogSet = true;
        m_bLastFog = RenderSettings.fog;
        m_lastFog.m_mode = RenderSettings.fogMode;
        m_lastFog.m_color = RenderSettings.fogColor;
        m_lastFog.m_density = RenderSettings.fogDensity;
        m_lastFog.m_linearStart = RenderSettings.fogStartDistance;
        m_lastFog.m_linearEnd = RenderSettings.fogEndDistance;

        // A FogMode of 0 in the record turns fog off; any other value is cast to Unity's FogMode
        // (1 Linear, 2 Exponential, 3 ExponentialSquared). Colour, density and distances are
        // written either way.
        RenderSettings.fog = m_uiSceneInfo.FogMode != 0;
        if (m_uiSceneInfo.FogMode != 0)
        {
            RenderSettings.fogMode = (FogMode)m_uiSceneInfo.FogMode;
        }
        RenderSettings.fogColor = m_uiSceneInfo.FogColor;
        RenderSettings.fogDensity = m_uiSceneInfo.FogDensity;
        RenderSettings.fogStartDistance = m_uiSceneInfo.FogStart;
        RenderSettings.fogEndDistance = m_uiSceneInfo.FogEnd;
    }

    /// <summary>
    /// 退出UI场景
    /// </summary>
    public void ExitUIScene()
    {
        if (m_uiSceneState == eUISceneState.Invalid)
        {
            return;
        }
        // Set to Invalid first, so a load still in flight is ignored by LoadUISceneCompleted when
        // it finishes.
        m_uiSceneState = eUISceneState.Invalid;
        if (m_uiScene.pScene != null)
        {
            m_uiScene.pScene.DestroyGameObject(eObjectDestroyType.Memory);
            m_uiScene.pScene = null;
        }
        // Fog is restored only if SetUISceneFog ran, that is, only if a UI scene actually loaded.
        if (m_bFogSet)
        {
            m_bFogSet = false;
            RenderSettings.fog = m_bLastFog;
            RenderSettings.fogMode = m_lastFog.m_mode;
            RenderSettings.fogColor = m_lastFog.m_color;
            RenderSettings.fogDensity = m_lastFog.m_density;
            RenderSettings.fogStartDistance = m_lastFog.m_linearStart;
            RenderSettings.fogEndDistance = m_lastFog.m_linearEnd;
        }
        m_uiSceneInfo = null;
        m_uiScene.callback = null;
    }
}
