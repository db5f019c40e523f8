/*
 * Android SDK binding for eSDKType.M4399 with analytics channel "8000". Init and Pay forward to
 * the Java activity after the BaseSDK steps. Quit shows the game's own confirm dialog through
 * PopQuit instead of calling the platform.
 */
using System;
using UnityEngine;

public class M4399SDK : BaseSDK
{
    public M4399SDK() : base(eSDKType.M4399, "8000")
    {

    }

    public override void Init()
    {
        base.Init();
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Init", string.Empty);
    }

    public override void Pay(int shopID, Action callback)
    {
        base.Pay(shopID, callback);
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (shopInfo == null)
        {
            return;
        }
        // The argument is the first price then the localized name, with no shop key. For example,
        // 6 and X give "6~X".
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", (shopInfo.Price[0]) + "~" + Common.GetText(shopInfo.Name));
    }

    public override void Quit()
    {
        PopQuit();
    }
}
