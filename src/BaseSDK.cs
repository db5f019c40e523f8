/*
 * Common base for platform SDK bindings. It holds one pending purchase (shop ID and callback) set
 * by Pay and starts Umeng analytics in Init. When the platform answers, PayResult grants the shop
 * item, runs the callback and reports the payment. The shown subclasses override Init, Pay and
 * Quit, and call base.Pay first so PayResult can find the purchase. Login and ad hooks default to
 * empty bodies, with isLogined true and IsCanPlayAd false.
 */
using System;
using UnityEngine;

public abstract class BaseSDK : MonoBehaviour
{
    private eSDKType m_sdkType;
    /// <summary>
    /// Only one purchase is tracked. A second Pay before a result overwrites both the callback and
    /// the shop ID.
    /// </summary>
    protected Action m_payCallback;
    protected string GA_KEY = "YOUR_UMENG_APP_KEY";
    protected string m_gaChannelID;
    protected int m_nShopID;

    protected int m_totalPayNum;

    public BaseSDK(eSDKType type, string gaChannelID)
    {
        m_sdkType = type;
        m_gaChannelID = gaChannelID;
    }

    public virtual void Init()
    {
        // GooglePlay builds skip Umeng. Every other type starts it with the channel ID given to
        // the constructor.
        if (m_sdkType == eSDKType.GooglePlay)
        {
            Debug.Log("Google play don't need init umeng");
        }
        else
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId(GA_KEY, m_gaChannelID);
        }
    }

    public virtual bool isLogined()
    {
        return true;
    }

    public virtual void Login()
    { }

    public virtual void Pay(int shopID, Action callback)
    {
        m_payCallback = callback;
        m_nShopID = shopID;
    }
    
    /// <summary>
    /// 是否允许播放广告
    /// </summary>
    /// <returns></returns>
    public virtual bool IsCanPlayAd()
    {
        return false;
    }
    
    /// <summary>
    /// 应用进来词调用SDK的充值回调
    /// </summary>
    public virtual void DelayCheckOrder()
    { }
    
    public virtual void ShowAd()
    { }

    /// <summary>
    /// 看视频获得合剂
    /// </summary>
    public virtual void ShowVideoAd()
    { }

    public void ShowVideoAdFinished(string result)
    {
        // Only the exact string "1" counts as a watched video. Any other result grants nothing.
        if (result.Equals("1"))
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalAdvertisingSponsor += 30;
        }
        else
        {
        }
    }

    public virtual void Quit()
    {
        UnityEngine.Application.Quit();
    }
    
    public void PopQuit()
    {
        // Shows an OK/Cancel dialog with text 9000008. Only OK quits, and Cancel just closes the
        // dialog.
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
            Common.GetText(9000008),
            delegate(PopFrameMediator.ClickType clickType ) {
            if(clickType == PopFrameMediator.ClickType.clickOk)
            {
                UnityEngine.Application.Quit();
            }
        }, true);
    }

    public virtual void PayResult(string result)
    {
        // Only "1" grants the item and runs the callback. Other results still fall through to the
        // analytics report below.
        if (result.Equals("1"))
        {
            SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
            if (m_payCallback != null)
            {
                m_payCallback();
            }
        }

        // The report uses the first price and the first entry of the first item list, so the shop
        // entry needs those lists to be non-empty.
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(m_nShopID);

        if (shopInfo != null)
            Umeng.GA.Pay(shopInfo.Price[0], Umeng.GA.PaySource.支付宝, shopInfo.GetItem[0].list[0]);
    }
}
