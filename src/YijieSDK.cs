/*
 * Drives a native offline SDK library, passing it the current Android activity taken from
 * UnityPlayer.currentActivity. Init and Pay hand the native side that activity pointer. Pay and
 * the exit dialog also name the "ClientMain" GameObject and the method it should message back with
 * its result. PayResult parses the returned JSON and, on code "0", notifies AvatarDataManager with
 * the inherited shop id and runs the inherited callback. Quit opens the native exit UI, whose
 * reply reaches ExitResult, which closes the application.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class YijieSDK : BaseSDK
{

	[DllImport("sfunityoffline")]
	private static extern void onInit(System.IntPtr context);

	[DllImport("sfunityoffline")]
	private static extern void onInit_listener(System.IntPtr context, string gameObject, string listener);


	[DllImport("sfunityoffline")]
	private static extern void onExit(System.IntPtr context);

	[DllImport("sfunityoffline")]
	private static extern void onExitWithUI(System.IntPtr context, string gameObject, string runtimeScriptMethod);

	[DllImport("sfunityoffline")]
	private static extern void pay(System.IntPtr context, string id, string gameObject, string runtimeScriptMethod);

	[DllImport("sfunityoffline")]
	private static extern int isPaid(System.IntPtr context, string id);

	[DllImport("sfunityoffline")]
	private static extern void viewMoreGames(System.IntPtr context);

	[DllImport("sfunityoffline")]
	private static extern int isMusicEnabled(System.IntPtr context);

	[DllImport("sfunityoffline")]
	private static extern void onPause(System.IntPtr context);

	[DllImport("sfunityoffline")]
	private static extern void onResume(System.IntPtr context);

	[DllImport("sfunityoffline")]
	private static extern void setPaid(System.IntPtr context, string id);

	[DllImport("sfunityoffline")]
	private static extern void extend(System.IntPtr context, string data, string gameObject, string listener);

	public YijieSDK() :
	base(eSDKType.Yijie, String.Empty)
	{
	}

	/// <summary>
	/// Status text written by PayResult for each recognized result code.
	/// </summary>
	string str = "show result";
	public override void Init()
	{
		// The activity handle is fetched fresh on each call, and the using blocks release the Java
		// references afterwards.
		using (AndroidJavaClass wxLoginHelper = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = wxLoginHelper.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				onInit(currentActivity.GetRawObject());
			}
			
		}
	}

	//内购
	public override void Pay(int shopID, Action callback)
	{
		base.Pay(shopID, callback);
		using (AndroidJavaClass wxLoginHelper = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = wxLoginHelper.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The native purchase uses item id "0" whatever shopID was, and reports its
				// outcome to ClientMain.PayResult.
				pay(currentActivity.GetRawObject(), "0", "ClientMain", "PayResult");
			}
			
		}
	}

	public void onExitWithUI()
	{
		using (AndroidJavaClass wxLoginHelper = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = wxLoginHelper.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				onExitWithUI(currentActivity.GetRawObject(), "ClientMain", "ExitResult");
			}
		}
	}

	void initResult(String result)
	{
		using (AndroidJavaClass wxLoginHelper = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = wxLoginHelper.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				int info = isMusicEnabled(currentActivity.GetRawObject());
			}
		}
	}

	public override void PayResult(String result)
	{
		Debug.Log("------------PayResult=" + result);
		SFJSONObject json = new SFJSONObject(result);
		string result2 = (string)json.get("result");
		string customParams = (string)json.get("customParams");

		// "0" means success, "1" failure and "2" cancel; any other code changes nothing.
		if ("0" == result2)
		{
			str = "pay result = pay success " + customParams;
			SingletonObject<AvatarDataManager>.GetInst().PayCallBack(m_nShopID);
			// The callback is optional, so a purchase made without one still completes the
			// AvatarDataManager notification.
			if(m_payCallback != null)
			{
				m_payCallback();
			}
		}
		else if ("1" == result2)
		{
			str = "pay result = pay failure" + customParams;
		}
		else if ("2" == result2)
		{
			str = "pay result = pay cancel" + customParams;
		}
	}
	private void ExitResult(String result)
	{
		//退出框架
		Debug.Log("ExitResult: result:" + result);
		Debug.Log("ExitResult ####### Application.Quit ");
		// The application ends only after the native exit UI has answered through this method.
		Application.Quit();
	}
	//退出
	public override void Quit()
	{
		// No immediate exit; the native dialog decides and calls ExitResult on ClientMain.
		this.onExitWithUI();
	}
}
