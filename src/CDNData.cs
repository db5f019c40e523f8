/*
 * The login notice. RequestNotice fetches it once at start and GetNotice hands it to the notice
 * screen when the login state begins ('@' marks a line break in it).
 */
using System;
using System.IO;
using UnityEngine;

public class CDNData : SingletonObject<CDNData>
{
    private const string NOTICE_FILE_ENV = "GAME_NOTICE_FILE";

    private static string m_notice = string.Empty;

    /// <summary>
    /// 请求客户端主公告
    /// </summary>
    public void RequestNotice()
    {
        // The CDN can't be had: the notice comes from the local file named by GAME_NOTICE_FILE; unset or missing = no notice (empty).
        m_notice = string.Empty;
        string path = Environment.GetEnvironmentVariable(NOTICE_FILE_ENV);
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            return;
        }
        try
        {
            m_notice = File.ReadAllText(path).Trim();
        }
        catch (Exception e)
        {
            Debug.Log("CDNData: notice file not read: " + e.Message);
            m_notice = string.Empty;
        }
    }

    /// <summary>
    /// 公告内容, empty when there is none
    /// </summary>
    public static string GetNotice()
    {
        return m_notice;
    }
}
