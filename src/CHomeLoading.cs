/*
 * Loads the home scene (started from a CLoadingManager jump): EnterScene queues the steps that
 * release the scene being left, load the home scene of the given scene info (SceneInfoHolder) and
 * create the home hero. The jump ends when the hero's model is in: CPlayer then sets the Home state.
 */
using UnityEngine;

/// <summary>
/// 主城场景加载
/// </summary>
public class CHomeLoading : SingletonObject<CHomeLoading>
{
    private uint m_sceneID = 0;
    private bool m_bPlayMusic = true;

    public CHomeLoading()
    {
    }

    /// <summary>
    /// 进入主城
    /// </summary>
    /// <param name="sceneID">场景信息ID</param>
    /// <param name="bPlayMusic">是否播放场景音乐</param>
    public void EnterScene(uint sceneID, bool bPlayMusic = true)
    {
        m_sceneID = sceneID;
        m_bPlayMusic = bPlayMusic;
        CLoadingManager loading = SingletonObject<CLoadingManager>.GetInst();
        loading.AddStep(0.1f, ReleaseLastScene);
        loading.AddStep(0.5f, LoadScene);
        loading.AddStep(0.9f, CreatePlayer);
    }

    /// <summary>
    /// 释放离开的场景(战斗、主城和UI场景)，进入战斗时也用
    /// </summary>
    public void ReleaseLastScene()
    {
        SingletonObject<BattleScene>.GetInst().Release();
        SingletonObject<HomeScene>.GetInst().ExitUIScene();
        SingletonObject<HomeScene>.GetInst().Release();
    }

    private void LoadScene()
    {
        SingletonObject<HomeScene>.GetInst().LoadScene(m_sceneID, m_bPlayMusic);
    }

    private void CreatePlayer()
    {
        SingletonObject<HomeScene>.GetInst().CreatePlayer();
    }
}
