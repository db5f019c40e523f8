/*
 * Base of the UI model stages (AvatarLoading, NpcLoading, EquipLoading): a stage root in the world
 * with a model node, and (after Init) its own camera that renders the model into the render
 * texture of a UI texture. A subclass queues its asset paths between AddStart and AddOver; when
 * all are loaded PreloadCompleted runs and the subclass loads its model under GetParent. Update
 * (run every frame by RenderAvatarMgr) calls loadComplete once the model is under GetParent; a
 * stage made with bLoop false renders that one picture and then turns its camera off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI模型舞台
/// </summary>
public abstract class StageLoading
{
    // 模型加载完成回调
    public Action loadComplete;
    // 背景加载完成回调
    protected RegisterEvent loadCompleteCallBack;

    /// <summary>
    /// Set only here through Init(int), which also builds the stage root but neither places it nor
    /// adds a camera.
    /// </summary>
    protected int avatarID = 0;
    protected string m_animatorPath = string.Empty;
    protected CAnimator myAnimator;
    // 背景模型
    protected CObject loadObj;
    // 模型在舞台上的位置
    protected Vector3 localPosition = Vector3.zero;
    protected Quaternion localRotation = Quaternion.identity;

    /// <summary>
    /// With m_bLoop false, Update turns the camera off a few frames after loadComplete; m_bLimit
    /// picks the render texture size in SetUITexture.
    /// </summary>
    private bool m_bLoop;
    private bool m_bLimit;
    private bool m_bSpinMouse;

    /// <summary>
    /// Built on demand by CreateRoot and destroyed by Release; the model node and the camera both
    /// hang under it, so destroying it takes them too.
    /// </summary>
    private GameObject m_stageRoot;
    private Transform m_modelParent;
    /// <summary>
    /// Also marks that Init has run: Init returns early while it is set, and Release clears it so
    /// Init can build a fresh camera.
    /// </summary>
    private GameObject m_cameraObj;
    private Camera m_camera;
    private RenderTexture m_renderTexture;
    private CUITexture m_uiTexture;
    /// <summary>
    /// -1 means no depth has been given; SetUITexture applies the stored depth only when it is 0 or
    /// more.
    /// </summary>
    private int m_depth = -1;

    private List<string> m_loadList = new List<string>();
    /// <summary>
    /// m_waitCount counts down the callbacks still due for the current batch; m_loadBatch numbers
    /// the batches, and its string goes to LoadHelp as a tag so that answers from an earlier batch,
    /// or after Release, can be told apart and dropped.
    /// </summary>
    private int m_waitCount = 0;
    private int m_loadBatch = 0;
    private bool m_bPreloaded = false;
    private bool m_bLoadCompleted = false;
    private bool m_bReleased = false;
    private int m_renderFrames = 0;

    /// <param name="bLoop">true 每帧渲染；false 模型加载后只渲染一张</param>
    /// <param name="bLimit">true 贴图大小按UI贴图；false 按屏幕</param>
    /// <param name="bSpinMouse">模型是否可以用鼠标旋转</param>
    public StageLoading(bool bLoop, bool bLimit, bool bSpinMouse = true)
    {
        m_bLoop = bLoop;
        m_bLimit = bLimit;
        m_bSpinMouse = bSpinMouse;
    }

    /// <summary>
    /// 创建舞台和渲染相机
    /// </summary>
    public void Init()
    {
        // The root must exist first, because the camera is parented to it.
        CreateRoot();
        if (m_cameraObj != null)
        {
            return;
        }
        // RenderAvatarMgr keeps one slot per stage, and a stage that already holds one gets the
        // same slot back; slot 0 sits at the stage origin and slot 1 sits 100 units further along
        // x.
        m_stageRoot.transform.position = SingletonObject<RenderAvatarMgr>.GetInst().AllocStagePosition(this);
        m_cameraObj = new GameObject("StageCamera");
        m_cameraObj.transform.parent = m_stageRoot.transform;
        m_cameraObj.transform.localPosition = Vector3.zero;
        m_cameraObj.transform.localRotation = Quaternion.identity;
        m_camera = m_cameraObj.AddComponent<Camera>();
        m_camera.clearFlags = CameraClearFlags.SolidColor;
        // Zero alpha keeps everything around the model transparent in the UI texture.
        m_camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        // The camera sees only layer 11, so a model appears only when it is on that layer.
        m_camera.cullingMask = 1 << 11;
        m_camera.fieldOfView = 30f;
        m_camera.depth = 1;
        // A UI texture given before Init was stored without a render texture, because the setter
        // needs the camera; it is applied now.
        if (m_uiTexture != null)
        {
            SetUITexture = m_uiTexture;
        }
    }

    /// <summary>
    /// 记录模型ID；没有调用Init()时模型放在世界原点的舞台下
    /// </summary>
    protected void Init(int id)
    {
        avatarID = id;
        CreateRoot();
    }

    /// <summary>
    /// Runs at most once per stage life; it clears m_bReleased so a released stage can be used
    /// again and registers with RenderAvatarMgr, which ignores a stage it already holds.
    /// </summary>
    private void CreateRoot()
    {
        if (m_stageRoot != null)
        {
            return;
        }
        m_bReleased = false;
        m_stageRoot = new GameObject("StageLoading");
        GameObject model = new GameObject("model");
        m_modelParent = model.transform;
        m_modelParent.parent = m_stageRoot.transform;
        m_modelParent.localPosition = Vector3.zero;
        m_modelParent.localRotation = Quaternion.identity;
        SingletonObject<RenderAvatarMgr>.GetInst().AddStage(this);
    }

    public Camera GetCamera
    {
        get { return m_camera; }
    }

    public Transform CameraTrans
    {
        get { return m_cameraObj == null ? null : m_cameraObj.transform; }
    }

    /// <summary>
    /// 模型的父节点
    /// </summary>
    public Transform GetParent
    {
        get
        {
            // Creating the root here lets a subclass parent its model before Init has run.
            CreateRoot();
            return m_modelParent;
        }
    }

    /// <summary>
    /// 渲染到的UI贴图
    /// </summary>
    public CUITexture SetUITexture
    {
        set
        {
            m_uiTexture = value;
            if (m_uiTexture == null || m_camera == null)
            {
                return;
            }
            // By default the render texture matches the screen; with m_bLimit and a UI texture of
            // positive size it takes that size, so 256 by 512 gives an aspect of 0.5.
            int width = Screen.width;
            int height = Screen.height;
            if (m_bLimit && m_uiTexture.MyTexture != null && m_uiTexture.MyTexture.width > 0 && m_uiTexture.MyTexture.height > 0)
            {
                width = m_uiTexture.MyTexture.width;
                height = m_uiTexture.MyTexture.height;
            }
            // Any earlier render texture is detached from the camera and destroyed before the new
            // one replaces it.
            ReleaseRenderTexture();
            m_renderTexture = new RenderTexture(width, height, 16);
            m_camera.targetTexture = m_renderTexture;
            m_camera.aspect = width / (float)height;
            m_uiTexture.texture = m_renderTexture;
            if (m_depth >= 0)
            {
                m_uiTexture.MyTexture.depth = m_depth;
            }
        }
    }

    /// <summary>
    /// UI贴图的层级
    /// </summary>
    public int Depth
    {
        set
        {
            // Kept so that a later SetUITexture can apply it as well.
            m_depth = value;
            if (m_uiTexture != null && m_uiTexture.MyTexture != null)
            {
                m_uiTexture.MyTexture.depth = value;
            }
        }
    }

    public bool bSpinMouse
    {
        set { m_bSpinMouse = value; }
    }

    public void SetAspect(float aspect)
    {
        // A zero or negative aspect is ignored; a later SetUITexture sets the aspect again from
        // the texture size.
        if (m_camera != null && aspect > 0f)
        {
            m_camera.aspect = aspect;
        }
    }

    /// <summary>
    /// 舞台的世界坐标
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        CreateRoot();
        m_stageRoot.transform.position = position;
    }

    /// <summary>
    /// 开始一组预加载
    /// </summary>
    protected void AddStart()
    {
        m_loadList.Clear();
        m_bPreloaded = false;
        m_bLoadCompleted = false;
        m_renderFrames = 0;
        if (m_camera != null)
        {
            // A non-looping stage may have turned its camera off after the last model, so a new
            // batch turns it back on.
            m_camera.enabled = true;
        }
    }

    /// <summary>
    /// 加入一个预加载资源(空路径和"0"忽略)
    /// </summary>
    protected void AddLoadState(string path)
    {
        if (string.IsNullOrEmpty(path) || path.Equals("0"))
        {
            return;
        }
        m_loadList.Add(path);
    }

    /// <summary>
    /// 开始加载这组资源，全部完成后调用PreloadCompleted
    /// </summary>
    protected void AddOver()
    {
        // The batch number goes up before any load starts, so answers still pending from the
        // previous AddOver no longer match; an empty list finishes at once.
        ++m_loadBatch;
        m_waitCount = m_loadList.Count;
        if (m_waitCount == 0)
        {
            FinishPreload();
            return;
        }
        // Loading from a copy keeps this loop unaffected if m_loadList changes inside a load
        // callback.
        List<string> paths = new List<string>(m_loadList);
        string batch = m_loadBatch.ToString();
        for (int i = 0; i < paths.Count; i++)
        {
            LoadHelp.LoadObject(batch, paths[i], ThreadPriority.Normal, PreloadAssetCompleted);
        }
    }

    private void PreloadAssetCompleted(string interim, UnityEngine.Object asset)
    {
        if (m_bReleased || interim != m_loadBatch.ToString())
        {
            return;
        }
        // Each queued path counts once, repeats included, so PreloadCompleted runs only after that
        // many matching answers.
        --m_waitCount;
        if (m_waitCount == 0)
        {
            FinishPreload();
        }
    }

    private void FinishPreload()
    {
        // m_bPreloaded keeps PreloadCompleted to one run per batch.
        if (m_bReleased || m_bPreloaded)
        {
            return;
        }
        m_bPreloaded = true;
        PreloadCompleted();
    }

    /// <summary>
    /// 资源预加载完成：子类在这里创建模型
    /// </summary>
    public abstract void PreloadCompleted();

    /// <summary>
    /// 模型可用鼠标旋转
    /// </summary>
    protected void AddSpinMouse(GameObject obj)
    {
        // Needs the camera, so spinning works only on a stage that has run Init.
        if (!m_bSpinMouse || obj == null || m_camera == null)
        {
            return;
        }
        MuoseSpin spin = obj.GetComponent<MuoseSpin>();
        if (spin == null)
        {
            spin = obj.AddComponent<MuoseSpin>();
        }
        spin.mCamera = m_camera;
        spin.speed = 10f;
        spin.enabled = true;
    }

    /// <summary>
    /// 加载背景模型到舞台
    /// </summary>
    protected void CreateStage(string stagePath)
    {
        if (string.IsNullOrEmpty(stagePath) || stagePath.Equals("0"))
        {
            return;
        }
        CreateRoot();
        // The old background is destroyed before a new one loads, so a stage holds at most one.
        if (loadObj != null)
        {
            loadObj.DestroyGameObject(eObjectDestroyType.Memory);
        }
        loadObj = new CObject(stagePath, eObjectType.Partner, LoadStageCompleted, 11);
        loadObj.LoadObject();
    }

    private void LoadStageCompleted(GameObject o, params object[] args)
    {
        if (o == null || m_bReleased)
        {
            return;
        }
        // The background goes under the stage root, not the model node, so it does not count as
        // the model in Update.
        o.transform.parent = m_stageRoot.transform;
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        if (loadCompleteCallBack != null)
        {
            loadCompleteCallBack(o);
        }
    }

    /// <summary>
    /// 每帧由RenderAvatarMgr调用
    /// </summary>
    public void Update()
    {
        if (m_bReleased)
        {
            return;
        }
        // The first frame after preloading in which the model node has any child raises
        // loadComplete, once per batch; AddStart resets the flag.
        if (m_bPreloaded && !m_bLoadCompleted && m_modelParent != null && m_modelParent.childCount > 0)
        {
            m_bLoadCompleted = true;
            if (loadComplete != null)
            {
                loadComplete();
            }
        }
        if (m_bLoadCompleted && !m_bLoop && m_camera != null && m_camera.enabled)
        {
            // 不循环渲染：加载完成后渲染几帧就关掉相机，贴图保留最后一张
            ++m_renderFrames;
            // The camera renders on the first two counted frames and is turned off on the third,
            // leaving the last picture in the render texture.
            if (m_renderFrames > 2)
            {
                m_camera.enabled = false;
            }
        }
        if (myAnimator != null)
        {
            myAnimator.Update();
        }
    }

    public virtual void Release(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
    {
        // Raising the batch number makes preload answers still in flight miss the check in
        // PreloadAssetCompleted; m_bReleased stops Update and the background callback.
        m_bReleased = true;
        ++m_loadBatch;
        if (loadObj != null)
        {
            loadObj.DestroyGameObject(destroyType);
            loadObj = null;
        }
        // The UI texture is cleared only while it still shows this stage's render texture.
        if (m_uiTexture != null && m_uiTexture.texture == m_renderTexture)
        {
            m_uiTexture.texture = null;
        }
        ReleaseRenderTexture();
        SingletonObject<RenderAvatarMgr>.GetInst().RemoveStage(this);
        if (m_stageRoot != null)
        {
            GameObject.Destroy(m_stageRoot);
        }
        m_stageRoot = null;
        m_modelParent = null;
        m_cameraObj = null;
        m_camera = null;
        m_bPreloaded = false;
        m_bLoadCompleted = false;
    }

    private void ReleaseRenderTexture()
    {
        if (m_renderTexture == null)
        {
            return;
        }
        if (m_camera != null)
        {
            // The camera lets go of the texture before the texture is released and destroyed.
            m_camera.targetTexture = null;
        }
        m_renderTexture.Release();
        UnityEngine.Object.Destroy(m_renderTexture);
        m_renderTexture = null;
    }
}
