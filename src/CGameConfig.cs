/*
 * The player's game settings: the display language (which Common.GetText follows) and the battle
 * options of the settings screen (damage numbers, summoning, auto continue after a defeat, auto
 * sell or split of drops and the qualities it takes). They belong to the device, not to a hero,
 * so they are kept in PlayerPrefs under their own keys, read before any save prefix exists, and
 * written as soon as they change.
 */
using UnityEngine;

public class CGameConfig : SingletonObject<CGameConfig>
{
    private const string KEY_LANGUAGE = "cfg_language";
    private const string KEY_SHOW_FLYWORD = "cfg_showflyword";
    private const string KEY_FORBID_SUMMON = "cfg_forbidsummon";
    private const string KEY_FAIL_CONTINUE = "cfg_failcontinue";
    private const string KEY_AUTO_SELL = "cfg_autosell";
    private const string KEY_AUTO_SELL_QUALITY = "cfg_autosellquality";

    private eLanguageType m_languageType = eLanguageType.SimpleChinese;
    private bool m_bShowFlyWord = true;
    private bool m_bForbidSummon = false;
    private bool m_bFailContinue = false;
    /// <summary>
    /// 0 关闭, 1 自动出售, 2 自动分解
    /// </summary>
    private byte m_byAutoSell = 0;
    /// <summary>
    /// 自动出售的品质: bit (1 << (quality - 1)), 128 = 果实
    /// </summary>
    private int m_nAutoSellQuality = 0;

    /// <summary>
    /// 当前语言
    /// </summary>
    public eLanguageType LanguageType
    {
        get { return m_languageType; }
    }

    /// <summary>
    /// 是否已选过语言(首次启动时没有)
    /// </summary>
    public bool HasSavedLanguage
    {
        get { return PlayerPrefs.HasKey(KEY_LANGUAGE); }
    }

    /// <summary>
    /// 是否显示飘字
    /// </summary>
    public bool ShowFlyWord
    {
        get { return m_bShowFlyWord; }
        set
        {
            m_bShowFlyWord = value;
            SaveInt(KEY_SHOW_FLYWORD, value ? 1 : 0);
        }
    }

    /// <summary>
    /// 是否禁止召唤佣兵
    /// </summary>
    public bool ForbidSummon
    {
        get { return m_bForbidSummon; }
        set
        {
            m_bForbidSummon = value;
            SaveInt(KEY_FORBID_SUMMON, value ? 1 : 0);
        }
    }

    /// <summary>
    /// 失败后自动继续
    /// </summary>
    public bool FailContinue
    {
        get { return m_bFailContinue; }
        set
        {
            m_bFailContinue = value;
            SaveInt(KEY_FAIL_CONTINUE, value ? 1 : 0);
        }
    }

    public byte AutoSell
    {
        get { return m_byAutoSell; }
        set
        {
            m_byAutoSell = value;
            SaveInt(KEY_AUTO_SELL, value);
        }
    }

    public int AutoSellQuality
    {
        get { return m_nAutoSellQuality; }
        set
        {
            m_nAutoSellQuality = value;
            SaveInt(KEY_AUTO_SELL_QUALITY, value);
        }
    }

    /// <summary>
    /// 启动时确定语言: the saved choice, else the system language
    /// </summary>
    public void InitLanguage()
    {
        if (PlayerPrefs.HasKey(KEY_LANGUAGE))
        {
            int saved = PlayerPrefs.GetInt(KEY_LANGUAGE);
            if (IsLanguage(saved))
            {
                m_languageType = (eLanguageType)saved;
                return;
            }
        }
        m_languageType = ComManager.GetSystemLanguage();
    }

    /// <summary>
    /// 回到登录时重新读取设置
    /// </summary>
    public void Init()
    {
        m_bShowFlyWord = LoadInt(KEY_SHOW_FLYWORD, 1) != 0;
        m_bForbidSummon = LoadInt(KEY_FORBID_SUMMON, 0) != 0;
        m_bFailContinue = LoadInt(KEY_FAIL_CONTINUE, 0) != 0;
        int autoSell = LoadInt(KEY_AUTO_SELL, 0);
        m_byAutoSell = (byte)(autoSell >= 0 && autoSell <= 2 ? autoSell : 0);
        m_nAutoSellQuality = LoadInt(KEY_AUTO_SELL_QUALITY, 0);
    }

    /// <summary>
    /// 切换语言并保存；the caller then goes back to the login state so every screen is rebuilt
    /// </summary>
    public void ChangeLanguage(eLanguageType type)
    {
        if (!IsLanguage((int)type))
        {
            return;
        }
        m_languageType = type;
        SaveInt(KEY_LANGUAGE, (int)type);
    }

    private bool IsLanguage(int value)
    {
        switch ((eLanguageType)value)
        {
            case eLanguageType.SimpleChinese:
            case eLanguageType.English:
            case eLanguageType.TraditionalChinese:
            case eLanguageType.Korean:
            case eLanguageType.YinDu:
            case eLanguageType.YueNan:
            case eLanguageType.TaiGuo:
                return true;
        }
        return false;
    }

    private int LoadInt(string key, int defaultValue)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return defaultValue;
    }

    private void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
