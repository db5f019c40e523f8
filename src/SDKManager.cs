/*
 * Picks the channel SDK that ClientMain.SdkType names and passes the game's sign-in, payment, ad
 * and quit requests to it. The channel component is added to the ClientMain object, because the
 * channel's native side answers by messages sent to the GameObject named "ClientMain". Billing,
 * ads and sign-in are outside services: on this platform their natives are not reached (the
 * platform branches keep them off), so no purchase is confirmed and no ad is watched here; a
 * confirmed purchase only ever comes back through the channel's PayResult / ProvideContent.
 */
using System;
using UnityEngine;

public class SDKManager : SingletonObject<SDKManager>
{
    private eSDKType m_sdkType = eSDKType.Appstore;
    private BaseSDK m_sdk = null;
    private bool m_bInit = false;
    /// <summary>
    /// Set when the player asked to quit; the pause that the channel's exit dialog causes must not
    /// open the pause screen.
    /// </summary>
    private bool m_bPressExit = false;

    public eSDKType SDKType
    {
        get
        {
            if (!m_bInit && SingletonBehaviour<ClientMain>.GetInst() != null)
            {
                return SingletonBehaviour<ClientMain>.GetInst().SdkType;
            }
            return m_sdkType;
        }
    }

    /// <summary>
    /// 初始化渠道SDK
    /// </summary>
    public void Init()
    {
        if (m_bInit)
        {
            return;
        }
        ClientMain clientMain = SingletonBehaviour<ClientMain>.GetInst();
        if (clientMain == null)
        {
            return;
        }
        m_bInit = true;
        m_sdkType = clientMain.SdkType;
        GameObject go = clientMain.gameObject;

        switch (m_sdkType)
        {
            case eSDKType.Appstore:
                // The store bridge calls its natives from Start, so it exists only on the device.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (go.GetComponent<AppstoreSDK>() == null)
                    {
                        go.AddComponent<AppstoreSDK>();
                    }
                }
                break;
            case eSDKType.Ali:
                m_sdk = go.AddComponent<AliSDK>();
                break;
            case eSDKType.M4399:
                m_sdk = go.AddComponent<M4399SDK>();
                break;
            case eSDKType.qihu360:
                m_sdk = go.AddComponent<Qihu360SDK>();
                break;
            case eSDKType.vivo:
                m_sdk = go.AddComponent<VivoSDK>();
                break;
            case eSDKType.Yijie:
                m_sdk = go.AddComponent<YijieSDK>();
                break;
            default:
                // 没有对应渠道的包不接入SDK
                Debug.Log("SDKManager: no channel SDK for " + m_sdkType);
                break;
        }

        if (m_sdk != null && IsChannelReachable())
        {
            m_sdk.Init();
        }
    }

    /// <summary>
    /// 登录渠道
    /// </summary>
    public void Login()
    {
        if (m_sdk != null && IsChannelReachable())
        {
            m_sdk.Login();
        }
    }

    /// <summary>
    /// 充值；callback runs only when the channel confirms the purchase (BaseSDK.PayResult).
    /// </summary>
    public void Pay(int shopID, Action callback = null)
    {
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (shopInfo == null)
        {
            Debug.Log("SDKManager.Pay: no shop entry " + shopID);
            return;
        }

        if (m_sdkType == eSDKType.Appstore && m_sdk == null)
        {
            AppstoreSDK appstore = SingletonBehaviour<AppstoreSDK>.GetInst();
            if (appstore != null && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The store answers with ProvideContent or CancelBuy, and both close the wait.
                SingletonObject<WaitingMediator>.GetInst().Open();
                appstore.RequstProductInfo(shopID);
            }
            else
            {
                Debug.Log("SDKManager.Pay: the store is not reachable on " + Application.platform);
            }
            return;
        }

        if (m_sdk == null)
        {
            Debug.Log("SDKManager.Pay: no channel SDK for " + m_sdkType);
            return;
        }

        if (IsChannelReachable())
        {
            m_sdk.Pay(shopID, callback);
        }
        else
        {
            Debug.Log("SDKManager.Pay: the channel is not reachable on " + Application.platform);
        }
    }

    /// <summary>
    /// 是否可以播放视频广告
    /// </summary>
    public bool IsCanPlayAd()
    {
        if (m_sdk == null || !IsChannelReachable())
        {
            return false;
        }
        return m_sdk.IsCanPlayAd();
    }

    public void ShowAd()
    {
        if (m_sdk != null && IsChannelReachable())
        {
            m_sdk.ShowAd();
        }
    }

    public void ShowVideoAd()
    {
        if (m_sdk != null && IsChannelReachable())
        {
            m_sdk.ShowVideoAd();
        }
    }

    /// <summary>
    /// 进入主城时检查渠道未到账的订单
    /// </summary>
    public void DelayCheckOrder()
    {
        if (m_sdk != null && IsChannelReachable())
        {
            m_sdk.DelayCheckOrder();
        }
    }

    /// <summary>
    /// 返回键退出游戏：渠道有退出界面则由渠道处理
    /// </summary>
    public void QuitGame()
    {
        m_bPressExit = true;
        if (m_sdk != null)
        {
            if (IsChannelReachable())
            {
                m_sdk.Quit();
            }
            return;
        }
        SingletonBehaviour<ClientMain>.GetInst().QuitGame();
    }

    /// <summary>
    /// True once after a quit request, so the pause that follows it is not taken for the player
    /// leaving the game.
    /// </summary>
    public bool CheckPressExit()
    {
        bool pressed = m_bPressExit;
        m_bPressExit = false;
        return pressed;
    }

    /// <summary>
    /// The Yijie channel calls its native library directly, so it is reached only on Android; the
    /// other channels go through ExternalInterface, which itself calls Java only on Android.
    /// </summary>
    private bool IsChannelReachable()
    {
        if (m_sdkType == eSDKType.Yijie)
        {
            return Application.platform == RuntimePlatform.Android;
        }
        return true;
    }
}
