/*
 * The NPCs of the home scene, made from the home NPC table (HomeNPCHolder). CreateHomeNpc loads one
 * HomeNpcAvatar per record; the secret merchant (the NPC whose menu is the secret shop) only
 * while the hero's secret shop is open. InitNpcName puts the name tags up (NpcMediator, which
 * registers them in NpcNameDic), ReleaseHomeNpc removes NPCs and tags, PlayAction plays an action
 * on one NPC and Update runs them each frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主城NPC管理
/// </summary>
public class CHomeNpc : SingletonObject<CHomeNpc>
{
    // 神秘商人的界面名
    private const string SECRET_SHOP_UI = "SecretShopMediator";

    private Dictionary<int, HomeNPCContent> m_npcLoaderDic = new Dictionary<int, HomeNPCContent>();
    private Dictionary<uint, NpcNameComponent> m_npcNameDic = new Dictionary<uint, NpcNameComponent>();
    private Dictionary<uint, HomeNpcAvatar> m_npcDic = new Dictionary<uint, HomeNpcAvatar>();

    public CHomeNpc()
    {
    }

    /// <summary>
    /// 当前主城里的NPC配置
    /// </summary>
    public Dictionary<int, HomeNPCContent> NpcLoaderDic
    {
        get { return m_npcLoaderDic; }
    }

    /// <summary>
    /// NPC名字牌(NpcMediator填写)
    /// </summary>
    public Dictionary<uint, NpcNameComponent> NpcNameDic
    {
        get { return m_npcNameDic; }
    }

    public void CreateHomeNpc()
    {
        if (m_npcDic.Count > 0)
        {
            ReleaseHomeNpc(eObjectDestroyType.Memory);
        }
        foreach (KeyValuePair<int, HomeNPCContent> kvp in HolderManager.m_HomeNPCHolder.GetDict())
        {
            if (!IsNpcShow(kvp.Value))
            {
                continue;
            }
            m_npcLoaderDic[kvp.Key] = kvp.Value;
            HomeNpcAvatar npc = new HomeNpcAvatar(kvp.Value);
            m_npcDic[(uint)kvp.Key] = npc;
            npc.InitAvatar((uint)kvp.Key);
        }
    }

    private bool IsNpcShow(HomeNPCContent content)
    {
        if (content.UiName != null && content.UiName.Equals(SECRET_SHOP_UI))
        {
            // 神秘商人只在神秘商店开启期间出现
            AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            return data != null && data.LeftSecretShopTime > 0;
        }
        return true;
    }

    /// <summary>
    /// 显示NPC名字
    /// </summary>
    public void InitNpcName()
    {
        NpcMediator mediator = SingletonObject<NpcMediator>.GetInst();
        mediator.SetCamera(SingletonObject<CCamera>.GetInst().GetCamera());
        if (mediator.IsOpen)
        {
            CreateNpcName(mediator);
        }
        else
        {
            mediator.Open(() =>
            {
                CreateNpcName(mediator);
            });
        }
    }

    private void CreateNpcName(NpcMediator mediator)
    {
        mediator.ReleaseNpcName();
        m_npcNameDic.Clear();
        foreach (KeyValuePair<uint, HomeNpcAvatar> kvp in m_npcDic)
        {
            mediator.InitHomeNpcName(kvp.Value);
        }
    }

    public CHomeBaseNpc GetNpcTrans(uint npcID)
    {
        HomeNpcAvatar npc = null;
        m_npcDic.TryGetValue(npcID, out npc);
        return npc;
    }

    public void ReleaseHomeNpc(eObjectDestroyType type)
    {
        foreach (KeyValuePair<uint, HomeNpcAvatar> kvp in m_npcDic)
        {
            kvp.Value.Release(type);
        }
        m_npcDic.Clear();
        m_npcLoaderDic.Clear();
        NpcMediator mediator = SingletonObject<NpcMediator>.GetInst();
        if (mediator.IsOpen)
        {
            mediator.ReleaseNpcName();
        }
        m_npcNameDic.Clear();
    }

    /// <summary>
    /// NPC播放动作
    /// </summary>
    public void PlayAction(int npcID, string action)
    {
        HomeNpcAvatar npc = null;
        if (m_npcDic.TryGetValue((uint)npcID, out npc))
        {
            npc.PlayAction(action);
        }
    }

    public void Update()
    {
        foreach (KeyValuePair<uint, HomeNpcAvatar> kvp in m_npcDic)
        {
            kvp.Value.Update();
        }
    }
}
