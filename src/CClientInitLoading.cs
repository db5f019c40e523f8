/*
 * The client's first loading: the splash. Init (from ClientMain.Start) waits the splash time and
 * then calls ResourceManager.SplashedCompleted, which shows the loading menu, loads the shaders
 * and calls SplashCompleted here; SplashCompleted starts ResourceManager.StartDownload, the jump
 * from None to Login that loads every static table (StartLoading/EndLoading bracket the
 * requests). EndLoading queues one request more: when it comes back, all tables are in, the saved
 * account (AvatarDataManager.LoadForverData) is read and the jump ends in the Login state; at the
 * first start, while no language has been saved, the language choice opens instead and its
 * choice moves on to Login.
 */
using UnityEngine;

/// <summary>
/// 客户端启动加载(闪屏 -> 静态数据 -> 登录)
/// </summary>
public class CClientInitLoading : SingletonObject<CClientInitLoading>
{
    // 闪屏时间(秒)
    private const float SPLASH_TIME = 1.0f;

    private bool m_bStarted = false;
    private bool m_bSplashOver = false;
    private bool m_bLoading = false;
    private float m_fStartTime = 0f;

    public CClientInitLoading()
    {
    }

    /// <summary>
    /// 开始闪屏(只执行一次)
    /// </summary>
    public void Init()
    {
        if (m_bStarted)
        {
            return;
        }
        m_bStarted = true;
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(SPLASH_TIME, new RegisterEvent(OnSplashOver), new object[0]);
    }

    private void OnSplashOver(params object[] args)
    {
        SingletonObject<ResourceManager>.GetInst().SplashedCompleted();
    }

    /// <summary>
    /// 闪屏结束：开始下载(加载)静态数据
    /// </summary>
    public void SplashCompleted()
    {
        if (m_bSplashOver)
        {
            return;
        }
        m_bSplashOver = true;
        SingletonObject<ResourceManager>.GetInst().StartDownload();
    }

    /// <summary>
    /// 静态数据开始加载
    /// </summary>
    public void StartLoading()
    {
        m_bLoading = true;
        m_fStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 静态数据请求全部发出：最后一个请求回来时全部加载完成
    /// </summary>
    public void EndLoading()
    {
        LoadHelp.LoadObject("ClientInitLoading", "resources/staticdata/TipsHolder.unity3d", ThreadPriority.High, new LoadDelegate(StaticDataCompleted), false, false);
    }

    private void StaticDataCompleted(string interim, Object asset)
    {
        if (!m_bLoading)
        {
            return;
        }
        m_bLoading = false;
        MyLog.Log("static data loaded in " + (Time.realtimeSinceStartup - m_fStartTime) + "s");
        // 读取账号存档
        SingletonObject<AvatarDataManager>.GetInst().LoadForverData();
        // 首次启动先选择语言
        if (!SingletonObject<CGameConfig>.GetInst().HasSavedLanguage)
        {
            SingletonObject<ChangeLanguageMediator>.GetInst().Open();
            return;
        }
        SingletonObject<CLoadingManager>.GetInst().LoadCompleted();
    }
}
