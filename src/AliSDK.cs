/*
 * Android payment SDK binding for eSDKType.Ali. Init, Pay and Quit run the BaseSDK steps first,
 * then forward to the Java activity through ExternalInterface.callJavaMethod.
 */
using System;
using UnityEngine;

public class AliSDK : BaseSDK
{
    /// <summary>
    /// Registers the type Ali and the analytics channel "11000". BaseSDK.Init passes that channel
    /// to Umeng because the type is not GooglePlay.
    /// </summary>
    public AliSDK() : base(eSDKType.Ali, "11000")
    {

    }

    public override void Init()
    {
        base.Init();
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Init", string.Empty);
    }

    public override void Pay(int shopID, Action callback)
    {
        // base.Pay runs before the lookup, so m_nShopID and the callback are stored for PayResult
        // even when the shop entry is missing.
        base.Pay(shopID, callback);
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (shopInfo == null)
        {
            return;
        }
        // The argument is the localized name, the first price entry and the shop key joined by
        // '~'. For example, name X, price 6 and key K give "X~6~K".
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetText(shopInfo.Name) + "~" + shopInfo.Price[0] + "~" + shopInfo.Key);
    }

    public override void Quit()
    {
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }

}
