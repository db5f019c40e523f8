/*
 * Unity-side bridge to native code. callJavaMethod invokes a named method with one string argument
 * on the current Android activity and does nothing on other platforms. The class also keeps a
 * device ID string, set through SetMacAddress, which LoginInit reads with GetID and reduces to a
 * three-character key with GetEncryptionKey.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class ExternalInterface : SingletonBehaviour<ExternalInterface>
{
    [DllImport("__Internal")]
    private static extern string GetIphoneADID();

    /// <summary>
    /// Empty until SetMacAddress is called, so GetID returns an empty string before that.
    /// </summary>
    private string m_macAddress = string.Empty;
    private string m_phoneIMSI;

    public void GetMacAddress()
    {
    }

    public void SetMacAddress(string address)
    {
        Debug.Log("SetMacAddress:" + address);
        m_macAddress = address;
    }

    public void callJavaMethod(string method, string arg)
    {
        // On iOS and desktop the call is dropped without any effect.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call(method, arg);
                }
            }
        }
    }

    public string GetID()
    {
        return m_macAddress;
    }
    
    public string GetEncryptionKey(string id)
    {
        if (string.IsNullOrEmpty(id) || id.Length < 1)
        {
            return string.Empty;
        }
        // Takes the first, last and middle character (index Length/2). For example, "abcdef" gives
        // "a" + "f" + "d" = "afd", and a one-character ID "x" gives "xxx".
        return id.Substring(0, 1) + id.Substring(id.Length - 1, 1) + id.Substring(id.Length / 2, 1);
    }

    //检测是否IOS越狱
    public bool IsJailBreak()
    {
        return false;
    }
}
