/*
 * Sign-in and payment channels (ClientMain.SdkType, BaseSDK).
 */
public enum eSDKType
{
	Appstore = 0,
	GooglePlay = 1,
	Yijie = 2,
	Ali = 3,
	M4399 = 4,
	qihu360 = 5,
	vivo = 6,
	Huawei = 7,
	Oppo = 8,
}
