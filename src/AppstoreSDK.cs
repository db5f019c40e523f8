/*
 * iOS in-app purchase bridge. Start initializes the native store manager and
 * RequstProductInfo(int) asks native code for a product. Native code then answers by message into
 * ShowProductList, ProvideContent or CancelBuy. The shop ID chosen in ShowProductList is kept in
 * currRequestShopID and read again when ProvideContent grants the item, so a product list must
 * arrive before the success callback.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class AppstoreSDK : SingletonBehaviour<AppstoreSDK>
{
     
    /// <summary>
    /// Written by ShowProductList and read by ProvideContent. It stays null until the first product
    /// list arrives.
    /// </summary>
    string currRequestShopID;

    #region 与 xcode 交互接口
    [DllImport("__Internal")]
    private static extern void TestMsg ();
    [DllImport("__Internal")]
    private static extern void TestSendString(string s);
    [DllImport("__Internal")]
    private static extern void TestGetString();

    [DllImport("__Internal")]
    private static extern void InitIAPManager();

    [DllImport("__Internal")]
    private static extern bool IsProductAvailable();

    [DllImport("__Internal")]
    private static extern void RequstProductInfo(string s);

    [DllImport("__Internal")]
    private static extern void BuyProduct(string s);
    #endregion


    public List<string> productInfo = new List<string>();

    #region iOS 调用接口

    void IOSToU(string s)
    { 
        Debug.Log("[MsgFrom ios]" + s);
    }

    void ShowProductList(string s)
    {
        // The last tab-separated field is taken as the shop ID and bought at once. For example,
        // "a\tb\t1001" buys "1001".
        string[] szTemp = s.Split('\t');
        Debug.Log("[Buy]" + szTemp[szTemp.Length-1]);
        
        currRequestShopID = szTemp[szTemp.Length-1];

        BuyProduct(currRequestShopID);
    }

    /// <summary>
    /// 内购成功后，提供奖励
    /// </summary>
    /// <param name="s"></param>
    void ProvideContent(string s)
    {
        Debug.Log("[MsgFrom ios]proivideContent : " + s);
        // The grant uses the stored request ID, not the argument s, so the purchase is credited to
        // the most recent product request.
        int shopID = MyConvert_Convert.ToInt32(currRequestShopID);
        SingletonObject<AvatarDataManager>.GetInst().PayCallBack(shopID);
        SingletonObject<WaitingMediator>.GetInst().Close(null);
    }

    void CancelBuy(string s)
    {
        // Success and cancel both close the waiting overlay, so the UI is released either way.
        SingletonObject<WaitingMediator>.GetInst().Close(null);
    }

    #endregion
    void Start () {
        InitIAPManager();
	}
	
	void Update () {
        
	}

    /// <summary>
    /// Converts the ID to text so that it calls the native import of the same name.
    /// </summary>
    public void RequstProductInfo(int shopID)
    {
        RequstProductInfo(shopID.ToString());
    }
}
