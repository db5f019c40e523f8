/*
 * Loads assets by their bundle path and hands each to the caller's LoadDelegate with the caller's
 * interim tag. Requests are answered in the order they were made on the next Update (ClientMain
 * pumps it every 20 ms), or at once when asked for. A static table
 * (resources/staticdata/<Holder>.unity3d) is answered with the FileStreamHolder that
 * Common.LoadLocalCSV builds from Assets/csv/<Holder>.csv; any other path is art the project does
 * not ship, answered with the engine's blank placeholder (a Texture2D for .tex, else a
 * GameObject).
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public static class LoadHelp
{
    private class LoadRequest
    {
        public string interim;
        public string path;
        public LoadDelegate callback;
        public bool bKeep;
    }

    private const string STATIC_DATA_DIR = "resources/staticdata/";
    private const string SKILL_ICON_DIR = "skillicon";

    /// <summary>
    /// When set, table CSVs are read under Application.persistentDataPath instead of the current
    /// directory.
    /// </summary>
    public static bool m_bUsePersistentDataPath = false;

    private static List<LoadRequest> m_requestList = new List<LoadRequest>();
    /// <summary>
    /// Assets loaded with bKeep, by path; a later request for the path gets the same asset.
    /// </summary>
    private static Dictionary<string, Object> m_keptDict = new Dictionary<string, Object>();

    /// <summary>
    /// Asks for the asset at path; callback (may be null) gets (interim, asset). bSync answers
    /// before returning instead of on the next Update; bKeep keeps the asset for later requests
    /// of the same path. Nothing loads in the background here, so priority changes no order.
    /// </summary>
    public static void LoadObject(string interim, string path, ThreadPriority priority, LoadDelegate callback, bool bSync = false, bool bKeep = false)
    {
        LoadRequest request = new LoadRequest();
        request.interim = interim;
        request.path = path;
        request.callback = callback;
        request.bKeep = bKeep;
        if (bSync)
        {
            Answer(request);
        }
        else
        {
            m_requestList.Add(request);
        }
    }

    /// <summary>
    /// Answers every request made before this call, oldest first; requests made by the callbacks
    /// wait for the next Update.
    /// </summary>
    public static void Update()
    {
        if (m_requestList.Count == 0)
        {
            return;
        }
        List<LoadRequest> requests = m_requestList;
        m_requestList = new List<LoadRequest>();
        foreach (LoadRequest request in requests)
        {
            Answer(request);
        }
    }

    /// <summary>
    /// Forgets the kept skill icons, so they are loaded anew when next asked for.
    /// </summary>
    public static void RemoveAllSkillIcon()
    {
        List<string> paths = new List<string>();
        foreach (KeyValuePair<string, Object> pair in m_keptDict)
        {
            if (pair.Key.Contains(SKILL_ICON_DIR))
            {
                paths.Add(pair.Key);
            }
        }
        foreach (string path in paths)
        {
            Resources.UnloadAsset(m_keptDict[path]);
            m_keptDict.Remove(path);
        }
    }

    private static void Answer(LoadRequest request)
    {
        Object asset = null;
        if (IsStaticData(request.path))
        {
            asset = LoadStaticData(request.path);
            if (asset == null)
            {
                MyLog.LogError("LoadHelp: no static table for " + request.path);
                return;
            }
        }
        else
        {
            asset = LoadArt(request.path, request.bKeep);
        }
        if (request.callback != null)
        {
            request.callback(request.interim, asset);
        }
    }

    private static bool IsStaticData(string path)
    {
        return path != null && path.StartsWith(STATIC_DATA_DIR);
    }

    private static FileStreamHolder LoadStaticData(string path)
    {
        string holdName = Path.GetFileNameWithoutExtension(path);
        string csvPath = "Assets/csv/" + holdName + ".csv";
        if (m_bUsePersistentDataPath)
        {
            csvPath = Application.persistentDataPath + "/" + csvPath;
        }
        return Common.LoadLocalCSV(csvPath, holdName);
    }

    private static Object LoadArt(string path, bool bKeep)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        Object asset = null;
        if (m_keptDict.TryGetValue(path, out asset) && asset != null)
        {
            return asset;
        }
        System.Type type = path.EndsWith(".tex") ? typeof(Texture2D) : typeof(GameObject);
        asset = Resources.Load(path, type);
        if (bKeep)
        {
            m_keptDict[path] = asset;
        }
        else
        {
            Resources.UnloadAsset(asset);
        }
        return asset;
    }
}
