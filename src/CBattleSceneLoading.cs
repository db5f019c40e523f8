/*
 * Loads a battle map (started from a CLoadingManager jump): EnterScene queues the steps that
 * release the scene being left, set up BattleScene for the map (SceneHolder), create the hero and
 * wait for its model; then the jump ends in the Battle state. A hero that is not in after
 * WAIT_TIME seconds does not hold the battle up.
 */
using UnityEngine;

/// <summary>
/// 战斗场景加载
/// </summary>
public class CBattleSceneLoading : SingletonObject<CBattleSceneLoading>
{
    // 等待主角模型的最长时间(秒)
    private const float WAIT_TIME = 10f;

    private uint m_mapID = 0;
    private bool m_bPlayMusic = true;
    private float m_fWaitStart = 0f;

    public CBattleSceneLoading()
    {
    }

    /// <summary>
    /// 进入战斗地图
    /// </summary>
    /// <param name="mapID">场景表ID</param>
    /// <param name="bPlayMusic">是否播放场景音乐</param>
    public void EnterScene(uint mapID, bool bPlayMusic = true)
    {
        m_mapID = mapID;
        m_bPlayMusic = bPlayMusic;
        CLoadingManager loading = SingletonObject<CLoadingManager>.GetInst();
        loading.AddStep(0.1f, SingletonObject<CHomeLoading>.GetInst().ReleaseLastScene);
        loading.AddStep(0.4f, LoadScene);
        loading.AddStep(0.7f, CreateAvatar);
        loading.AddStep(0.9f, WaitAvatar);
    }

    private void LoadScene()
    {
        SingletonObject<BattleScene>.GetInst().Init(m_mapID, m_bPlayMusic);
    }

    private void CreateAvatar()
    {
        SingletonObject<BattleScene>.GetInst().CreateAvatar();
        m_fWaitStart = Time.realtimeSinceStartup;
    }

    private void WaitAvatar()
    {
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        if (!battle.IsAvatarLoaded() && Time.realtimeSinceStartup - m_fWaitStart < WAIT_TIME)
        {
            // 下一帧再检查
            SingletonObject<CLoadingManager>.GetInst().AddStep(0.9f, WaitAvatar);
            return;
        }
        if (!battle.IsAvatarLoaded())
        {
            MyLog.LogError("avatar not loaded, battle starts without it: " + m_mapID);
        }
        battle.AvatarLoaded();
        SingletonObject<CLoadingManager>.GetInst().LoadCompleted();
    }
}
