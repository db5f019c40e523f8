/*
 * A hero-shaped fighter in battle (the hero itself and its timed clones). InitPlayer reads the
 * hero row (PlayerHolder: model, weapon, move speed, normal attack) and runs the NPC Init; the
 * model is a hero model whose animator controller sits beside it ("_model" → "_ctrl"). It keeps
 * the Dragonshard companions made from equipment extra skills, its AI uses the hero's skills, and
 * a clone leaves the battle scene when it is removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseBattlePlayer : CBaseNpc
{
    protected List<Dragonshard> m_DragonshardList = new List<Dragonshard>();
    protected PlayerContent m_pPlayerContent = null;

    public BaseBattlePlayer()
    {
    }

    public virtual void InitPlayer(BattleScene battlescene, uint index, uint npcTypeID, ushort wLevel, eNpcSort sort, Vector3 position, Quaternion rotation, eNpcGroup group, int layer, string tag = "Avatar")
    {
        m_pPlayerContent = HolderManager.m_PlayerHolder.GetStaticInfo(npcTypeID);
        if (m_pPlayerContent != null)
        {
            // Walking is half the run speed; a move speed of 6 gives 3 and 6.
            SetOrigionSpeed(m_pPlayerContent.m_moveSpeed * 0.5f, m_pPlayerContent.m_moveSpeed);
            WeaponID = (uint)m_pPlayerContent.Weapon;
            m_uiDefaultSkillID = (uint)m_pPlayerContent.NormalSkill;
        }
        m_nLayer = (eGameLayer)layer;
        Init(battlescene, index, npcTypeID, group, wLevel, sort, position, rotation, tag);
    }

    protected override void LoadAI()
    {
        base.LoadAI();
        Dictionary<int, CSkillupInfo> skillDict = new Dictionary<int, CSkillupInfo>();
        if (m_pPlayerContent != null && m_pPlayerContent.NormalSkill != 0)
        {
            skillDict.Add(m_pPlayerContent.NormalSkill, null);
        }
        m_pAI.SetAI(1036u, null, skillDict);
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        if (m_pPlayerContent == null)
        {
            MyLog.LogError("no player config: " + m_uiNpcType);
            return;
        }
        LoadModel(m_pPlayerContent.ModelPath, eObjectType.Partner, m_strTag + m_uiIndex.ToString(), position, rotation);
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        if (o == null)
        {
            return;
        }
        base.LoadNpcCompleted(o, args);
        if (m_pPlayerContent != null)
        {
            LoadHelp.LoadObject(string.Empty, m_pPlayerContent.ModelPath.Replace("_model", "_ctrl"), ThreadPriority.High, LoadAcnimatorCtrl);
        }
    }

    public override void Update()
    {
        base.Update();
        if (m_pAI != null)
        {
            m_pAI.Update();
        }
    }

    /// <summary>
    /// 死亡动作结束后离开战斗场景
    /// </summary>
    public override void RemoveNpc()
    {
        base.RemoveNpc();
        if (m_pBattleScene != null)
        {
            m_pBattleScene.RemoveNpc(m_uiIndex);
        }
    }

    public override string GetName()
    {
        if (m_pPlayerContent == null)
        {
            return string.Empty;
        }
        return Common.GetText(m_pPlayerContent.NpcName);
    }

    public override List<float> GetAniMoveSpeed()
    {
        if (m_pPlayerContent == null || m_pPlayerContent.m_AniMoveSpeed == null)
        {
            return base.GetAniMoveSpeed();
        }
        return m_pPlayerContent.m_AniMoveSpeed;
    }

    public override float GetMaxMoveSpeed()
    {
        if (m_pPlayerContent == null || m_pPlayerContent.m_MaxMoveSpeed <= 0f)
        {
            return base.GetMaxMoveSpeed();
        }
        return m_pPlayerContent.m_MaxMoveSpeed;
    }

    public override int GetDeadActID()
    {
        return m_pPlayerContent == null ? 0 : m_pPlayerContent.m_DeadActID;
    }

    public override bool IsHitDown()
    {
        return false;
    }

    public override bool IsBeatFly()
    {
        return false;
    }
}
