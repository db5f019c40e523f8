/*
 * Sends vivo channel requests to the Java side through ExternalInterface.callJavaMethod. Each call
 * passes a method name and one string argument, empty except for Pay, which first resolves the
 * shop item through the shop holder.
 */
using UnityEngine;
using System;
//
//vivo渠道SDK初始化
//
public class VivoSDK : BaseSDK
{
	public VivoSDK() :
	base(eSDKType.vivo, "3000")
	{
	}

	public override void Init()
	{
		base.Init ();
		Debug.Log ("InitVivoSDK");

		SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Init", string.Empty);
	}

	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);
		ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (content == null)
			return;
		
		// Builds a "~"-separated argument; for Price[0] of 6 it becomes "6.00~Name~Name~1", with
		// the localized name used twice.
		SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", content.Price[0] + ".00~" + Common.GetText(content.Name) + "~" + Common.GetText(content.Name) + "~1");
	}

	public override void Quit()
	{
		SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
	}

	public override void ShowVideoAd()
	{
		base.ShowVideoAd();
		SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("PlayInterstialVideo", string.Empty);
	}
}
