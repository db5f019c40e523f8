/*
 * The home scene. LoadScene loads the scene of a scene info record (SceneInfoHolder: prefab path,
 * music, camera) and CreatePlayer places the home hero (CPlayer) where it was when the home was
 * left for a battle (RecordPlayerPosition), else at the scene origin. Update runs the hero each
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
    private SceneInfoContent m_sceneInfo;
    private GameObject m_sceneObj;
    private int m_loadIndex = 0;
    private CSound m_music;
    private bool m_bPlayMusic = true;
    private bool m_bPlayerCreated = false;

    // 上次离开主城时玩家的位置
    private bool m_bHasLastPosition = false;
    private Vector3 m_lastPosition = Vector3.zero;

    // UI场景
    private eUISceneState m_uiSceneState = eUISceneState.Invalid;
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
        m_bPlayMusic = bPlayMusic;
        if (m_sceneInfo == null)
        {
            MyLog.LogError("home scene info not found: " + sceneID);
            return;
        }
        ++m_loadIndex;
        if (!string.IsNullOrEmpty(m_sceneInfo.Path) && !m_sceneInfo.Path.Equals("0"))
        {
            LoadHelp.LoadObject(m_loadIndex.ToString(), m_sceneInfo.Path, ThreadPriority.High, LoadSceneCompleted);
        }
    }

    private void LoadSceneCompleted(string interim, Object asset)
    {
        if (m_sceneInfo == null || interim != m_loadIndex.ToString() || asset == null)
        {
            return;
        }
        m_sceneObj = GameObject.Instantiate(asset) as GameObject;
        if (m_sceneObj == null)
        {
            return;
        }
        m_sceneObj.name = "HomeScene";
        m_sceneObj.transform.position = Vector3.zero;
        if (m_bPlayMusic && m_sceneInfo.MusicTypeID != 0)
        {
            m_music = SingletonObject<CMusicManager>.GetInst().CreateSound(m_sceneObj, (uint)m_sceneInfo.MusicTypeID);
        }
    }

    /// <summary>
    /// 创建主城玩家
    /// </summary>
    public void CreatePlayer()
    {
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
        ++m_loadIndex;
        if (m_bPlayerCreated)
        {
            SingletonObject<CPlayer>.GetInst().Release(eObjectDestroyType.Memory);
            m_bPlayerCreated = false;
        }
        SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
        SingletonObject<RainOrSnow>.GetInst().StopRain();
        SingletonObject<CParticleManager>.GetInst().Release();
        SingletonObject<CCamera>.GetInst().StopFollow();
        if (m_music != null)
        {
            m_music.Stop();
            m_music = null;
        }
        if (m_sceneObj != null)
        {
            GameObject.Destroy(m_sceneObj);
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
        if (m_uiSceneState == eUISceneState.Loading)
        {
            return;
        }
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

        m_uiSceneState = eUISceneState.Loading;
        CObject scene = new CObject(m_uiSceneInfo.ScenePath);
        scene.Name = "uiscene_" + uiSceneID;
        scene.CallBack = LoadUISceneCompleted;
        scene.IsMemoryFactory = bMemoryPool;
        scene.ObjectType = eObjectType.UIScene;
        scene.BornPosition = position;
        m_uiScene.pScene = scene;
        scene.LoadObject();
    }

    private void LoadUISceneCompleted(GameObject o, params object[] args)
    {
        if (m_uiSceneState != eUISceneState.Loading)
        {
            return;
        }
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
        m_bFogSet = true;
        m_bLastFog = RenderSettings.fog;
        m_lastFog.m_mode = RenderSettings.fogMode;
        m_lastFog.m_color = RenderSettings.fogColor;
        m_lastFog.m_density = RenderSettings.fogDensity;
        m_lastFog.m_linearStart = RenderSettings.fogStartDistance;
        m_lastFog.m_linearEnd = RenderSettings.fogEndDistance;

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
        m_uiSceneState = eUISceneState.Invalid;
        if (m_uiScene.pScene != null)
        {
            m_uiScene.pScene.DestroyGameObject(eObjectDestroyType.Memory);
            m_uiScene.pScene = null;
        }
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
