/*
 * Maps the device language to the game's eLanguageType. On Android, when Unity reports system
 * language value 6, the current activity's GetSysLangue method supplies a region code that chooses
 * simplified or traditional. Everywhere else Unity's SystemLanguage is switched on directly, with
 * English as the fallback.
 */
using UnityEngine;

public class ComManager : MonoBehaviour
{
    public static eLanguageType GetSystemLanguage()
    {
        eLanguageType type = eLanguageType.English;

        SystemLanguage systemLanguage = Application.systemLanguage;

        // In this branch the result depends only on the activity's answer: "cn" gives simplified,
        // "hk" or "tw" give traditional, and anything else also gives simplified.
        if (Application.platform == RuntimePlatform.Android && (int)systemLanguage == 6)
        {
            string language = string.Empty;
            // IOS 不需要这句代码
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls a method on the current Android activity, so the Java side must define
                    // GetSysLangue.
                    language = jo.Call<string>("GetSysLangue");
                }
            }

            if (language.Equals("cn"))
            {
                return eLanguageType.SimpleChinese;
            }
            else if (language.Equals("hk") || language.Equals("tw"))
            {
                return eLanguageType.TraditionalChinese;
            }
            else
            {
                return eLanguageType.SimpleChinese;
            }
        }
        else
        {
            switch (systemLanguage)
            {
                // Chinese without a script variant is treated as simplified. Languages not listed
                // fall to English.
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    type = eLanguageType.SimpleChinese;
                    break;
                case SystemLanguage.ChineseTraditional:
                    type = eLanguageType.TraditionalChinese;
                    break;
                case SystemLanguage.English:
                    type = eLanguageType.English;
                    break;
                case SystemLanguage.Korean:
                    type = eLanguageType.Korean;
                    break;
                case SystemLanguage.Vietnamese:
                    type = eLanguageType.YueNan;
                    break;
				case SystemLanguage.Indonesian:
					type = eLanguageType.YinDu;
					break;
                case SystemLanguage.Thai:
                    type = eLanguageType.TaiGuo;
                    break;
                default:
                    type = eLanguageType.English;
                    break;
            }

            return type;
        }
    }
}
