/*
 * A delayed call queued with UnityCallBackManager.AddCallBack; gets the arguments given there.
 */
public delegate void RegisterEvent(params object[] args);
