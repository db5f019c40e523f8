/*
 * The game camera. Init makes the camera object once (kept across scenes). SetCameraEffect takes
 * a camera record (CameraHolder: offset from the followed object, euler rotation, field of view,
 * follow speed) and a followed object; Update keeps the camera at that offset, snapping for
 * eCAMERAFOLLOW.DIRECT or when the speed is 0, else easing toward it. The effect callback runs once
 * the camera has reached its place.
 */
using UnityEngine;

/// <summary>
/// 游戏主相机
/// </summary>
public class CCamera : SingletonObject<CCamera>
{
    private GameObject m_cameraObj;
    private Camera m_camera;

    private CameraContent m_cameraInfo;
    private Transform m_followTrans;
    private eCAMERAFOLLOW m_followType = eCAMERAFOLLOW.DIRECT;
    private bool m_bFollow = false;
    private RegisterEvent m_effectCallback;
    private object[] m_effectArgs;

    public CCamera()
    {
    }

    public void Init()
    {
        if (m_cameraObj != null)
        {
            return;
        }
        m_cameraObj = new GameObject("MainCamera");
        m_cameraObj.tag = "MainCamera";
        m_camera = m_cameraObj.AddComponent<Camera>();
        m_camera.fieldOfView = 45f;
        m_camera.nearClipPlane = 0.3f;
        m_camera.farClipPlane = 500f;
        m_cameraObj.AddComponent<AudioListener>();
        GameObject.DontDestroyOnLoad(m_cameraObj);
    }

    public Camera GetCamera()
    {
        return m_camera;
    }

    public GameObject GetCameraObj()
    {
        return m_cameraObj;
    }

    /// <summary>
    /// 设置相机效果
    /// </summary>
    /// <param name="uiCameraID">相机表ID</param>
    /// <param name="callback">相机到位后的回调</param>
    /// <param name="args">回调参数</param>
    /// <param name="followObj">跟随目标</param>
    /// <param name="followType">跟随方式</param>
    /// <param name="bFollow">是否持续跟随</param>
    /// <param name="bResetFOV">是否使用表里的视野</param>
    public void SetCameraEffect(uint uiCameraID, RegisterEvent callback, object[] args, GameObject followObj, eCAMERAFOLLOW followType, bool bFollow, bool bResetFOV)
    {
        Init();
        m_cameraInfo = HolderManager.m_CameraHolder.GetStaticInfo(uiCameraID);
        m_followTrans = followObj == null ? null : followObj.transform;
        m_followType = followType;
        m_bFollow = bFollow;
        m_effectCallback = callback;
        m_effectArgs = args;

        if (m_cameraInfo != null && bResetFOV && m_cameraInfo.FieldOfView > 0f)
        {
            m_camera.fieldOfView = m_cameraInfo.FieldOfView;
        }
        if (m_followType == eCAMERAFOLLOW.DIRECT)
        {
            Place(1f);
        }
        else
        {
            Place(0f);
        }
    }

    /// <summary>
    /// 离开场景时停止跟随
    /// </summary>
    public void StopFollow()
    {
        m_followTrans = null;
        m_bFollow = false;
        m_effectCallback = null;
        m_effectArgs = null;
    }

    public void Update()
    {
        if (m_cameraObj == null || m_followTrans == null)
        {
            return;
        }
        if (!m_bFollow && m_effectCallback == null)
        {
            return;
        }
        float rate = 1f;
        if (m_followType != eCAMERAFOLLOW.DIRECT && m_cameraInfo != null && m_cameraInfo.FollowSpeed > 0f)
        {
            rate = Mathf.Clamp01(m_cameraInfo.FollowSpeed * Time.deltaTime);
        }
        Place(rate);
    }

    /// <summary>
    /// 向目标位置移动 rate(0~1) 的距离；到位后执行一次回调
    /// </summary>
    private void Place(float rate)
    {
        if (m_followTrans == null)
        {
            RunCallback();
            return;
        }
        Vector3 offset = m_cameraInfo == null ? new Vector3(0f, 10f, -10f) : m_cameraInfo.Offset;
        Vector3 euler = m_cameraInfo == null ? new Vector3(45f, 0f, 0f) : m_cameraInfo.Rotation;
        Vector3 target = m_followTrans.position + offset;
        Transform camTrans = m_cameraObj.transform;
        if (rate >= 1f || (m_cameraInfo != null && m_cameraInfo.FollowSpeed <= 0f))
        {
            camTrans.position = target;
        }
        else
        {
            camTrans.position = Vector3.Lerp(camTrans.position, target, rate);
        }
        camTrans.eulerAngles = euler;
        if (Vector3.Distance(camTrans.position, target) < 0.05f)
        {
            RunCallback();
        }
    }

    private void RunCallback()
    {
        if (m_effectCallback == null)
        {
            return;
        }
        RegisterEvent callback = m_effectCallback;
        object[] args = m_effectArgs;
        m_effectCallback = null;
        m_effectArgs = null;
        callback(args);
    }
}
