/*
 * Loading helpers shared by the states: PreloadUIScene starts loading a UI scene's asset early
 * (the hero-select scene while the login menu shows), so the later LoadUIScene finds it loaded.
 */
using UnityEngine;

/// <summary>
/// 加载公共方法
/// </summary>
public static class CLoadingCommon
{
    /// <summary>
    /// 预加载UI场景资源
    /// </summary>
    public static void PreloadUIScene(uint uiSceneID)
    {
        UISceneContent content = HolderManager.m_UISceneHolder.GetStaticInfo(uiSceneID);
        if (content == null || string.IsNullOrEmpty(content.ScenePath))
        {
            return;
        }
        LoadHelp.LoadObject(string.Empty, content.ScenePath, ThreadPriority.Low, null);
    }
}
