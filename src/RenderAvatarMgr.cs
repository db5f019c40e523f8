/*
 * Keeps the UI model stages (StageLoading) that exist: each stage with its own camera gets a
 * place of its own far from the scenes (AllocStagePosition), so the stages never see each other;
 * Update runs every stage once a frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI模型渲染管理
/// </summary>
public class RenderAvatarMgr : SingletonObject<RenderAvatarMgr>
{
    // 舞台之间的间隔
    private const float STAGE_SPACE = 100f;
    private static readonly Vector3 STAGE_ORIGIN = new Vector3(-10000f, -10000f, 0f);

    private List<StageLoading> m_stageList = new List<StageLoading>();
    private List<StageLoading> m_updateList = new List<StageLoading>();
    // 位置编号 -> 占用的舞台
    private Dictionary<int, StageLoading> m_slotDict = new Dictionary<int, StageLoading>();

    public RenderAvatarMgr()
    {
    }

    public void AddStage(StageLoading stage)
    {
        if (stage != null && !m_stageList.Contains(stage))
        {
            m_stageList.Add(stage);
        }
    }

    public void RemoveStage(StageLoading stage)
    {
        m_stageList.Remove(stage);
        int slot = -1;
        foreach (KeyValuePair<int, StageLoading> pair in m_slotDict)
        {
            if (pair.Value == stage)
            {
                slot = pair.Key;
                break;
            }
        }
        if (slot >= 0)
        {
            m_slotDict.Remove(slot);
        }
    }

    /// <summary>
    /// 分配一个空闲的舞台位置
    /// </summary>
    public Vector3 AllocStagePosition(StageLoading stage)
    {
        int slot = 0;
        foreach (KeyValuePair<int, StageLoading> pair in m_slotDict)
        {
            if (pair.Value == stage)
            {
                return SlotPosition(pair.Key);
            }
        }
        while (m_slotDict.ContainsKey(slot))
        {
            ++slot;
        }
        m_slotDict.Add(slot, stage);
        return SlotPosition(slot);
    }

    private Vector3 SlotPosition(int slot)
    {
        return STAGE_ORIGIN + new Vector3(slot * STAGE_SPACE, 0f, 0f);
    }

    public void Update()
    {
        m_updateList.Clear();
        m_updateList.AddRange(m_stageList);
        for (int i = 0, count = m_updateList.Count; i < count; i++)
        {
            m_updateList[i].Update();
        }
    }
}
