/*
 * Binding for eSDKType.qihu360 with analytics channel "5000". Init does only the BaseSDK analytics
 * setup, Pay sends an order string to the Java activity, and Quit calls the activity's Quit.
 */
using System;
using UnityEngine;

public class Qihu360SDK : BaseSDK
{
    public Qihu360SDK() : base(eSDKType.qihu360, "5000")
    {

    }

    public override void Init()
    {
        base.Init();
    }

    public override void Pay(int shopID, Action callback)
    {
        base.Pay(shopID, callback);
        ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (shopInfo == null)
        {
            return;
        }
        // "00" is appended to the price text, so price 6 with name X and key K becomes "600~X~K",
        // scaling whole units by 100.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", (shopInfo.Price[0].ToString()) + "00~" + Common.GetText(shopInfo.Name) + "~"+shopInfo.Key);
    }

    public override void Quit()
    {
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }
}
