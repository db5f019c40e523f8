/*
 * The fighting AI of a battle NPC (monsters, mercenaries, clones, and the hero in auto mode).
 * SetAI takes the AI row (BaseAIHolder: search range, think time, skill odds, follow range), the
 * extra AI rows (ExtraAIHolder: a skill used once when a condition holds) and the skills the NPC
 * may use. Every ThinkTime seconds Update picks a target (the current one, else the nearest enemy
 * within SearchRange), then either uses a skill on it when it is in range or runs to it; without a
 * target a mercenary runs back to its summoner. UseSkill off keeps the AI to the normal attack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Update calls Think at most once every ThinkTime seconds. Think reuses the NPC's current target
/// while it is alive and loaded, otherwise asks the battle scene for a new one and stores it on the
/// NPC. It then acts only while the NPC is idle or running and not in an action. ChooseSkill drains
/// the extra AI list, which only SetAI refills, and its second condition reads the fight start time
/// that Think keeps. Without SetAI every tuning value falls back to its default.
/// </summary>
public class CBaseAI
{
    /// <summary>
    /// Fallbacks used when there is no AI row, or when the row's range or time is not positive.
    /// </summary>
    private const float DEFAULT_SEARCH_RANGE = 30f;
    private const float DEFAULT_THINK_TIME = 0.5f;
    /// <summary>
    /// Out of 10000, so 3000 means a 30 % chance per think. It is used only without an AI row; a
    /// row value of 0 means no active skills.
    /// </summary>
    private const int DEFAULT_SKILL_ODDS = 3000;
    private const float DEFAULT_FOLLOW_RANGE = 8f;

    private CBaseNpc m_pNpc;
    private BaseAIContent m_pAIContent = null;
    private List<ExtraAIContent> m_extraAIList = new List<ExtraAIContent>();
    private Dictionary<int, CSkillupInfo> m_skillDict = new Dictionary<int, CSkillupInfo>();
    private bool m_bEnable = true;
    private bool m_bUseSkill = true;
    private float m_fNextThinkTime = 0f;
    //开始战斗的时间(没有目标时为-1)
    private float m_fFightStartTime = -1f;

    public CBaseAI(CBaseNpc pNpc)
    {
        m_pNpc = pNpc;
    }

    /// <summary>
    /// 可用的技能(技能ID -> 技能强化信息，可为null)
    /// </summary>
    public Dictionary<int, CSkillupInfo> SkillDict
    {
        get { return m_skillDict; }
    }

    public bool Enable
    {
        get { return m_bEnable; }
        set
        {
            m_bEnable = value;
            // Zeroing the schedule makes the next Update think at once instead of waiting out the
            // old interval.
            m_fNextThinkTime = 0f;
        }
    }

    /// <summary>
    /// 是否自动释放技能(否则只用普攻)
    /// </summary>
    public bool UseSkill
    {
        get { return m_bUseSkill; }
        set { m_bUseSkill = value; }
    }

    public void SetAI(uint uiAIID, List<int> extraAIList, Dictionary<int, CSkillupInfo> skillDict)
    {
        m_pAIContent = HolderManager.m_BaseAIHolder.GetStaticInfo(uiAIID);
        m_extraAIList.Clear();
        if (extraAIList != null)
        {
            foreach (int extraID in extraAIList)
            {
                ExtraAIContent extra = HolderManager.m_ExtraAIHolder.GetStaticInfo(extraID);
                if (extra != null)
                {
                    m_extraAIList.Add(extra);
                }
            }
        }
        // A null argument becomes an empty dictionary so ChooseSkill can always enumerate it;
        // otherwise the caller's dictionary object itself is kept.
        m_skillDict = skillDict != null ? skillDict : new Dictionary<int, CSkillupInfo>();
        // The entries are enumerated through a list copy, so a change to the dictionary during
        // AddSkill cannot break the loop.
        foreach (KeyValuePair<int, CSkillupInfo> kvp in new List<KeyValuePair<int, CSkillupInfo>>(m_skillDict))
        {
            m_pNpc.AddSkill((uint)kvp.Key, kvp.Value);
        }
        // Runs after every skill is added so the attack range covers the new skill set.
        m_pNpc.CountAttackRange();
        m_fNextThinkTime = 0f;
        m_fFightStartTime = -1f;
    }

    private float SearchRange
    {
        // For example, a row SearchRange of 0 gives 30, and 12 gives 12.
        get { return (m_pAIContent != null && m_pAIContent.SearchRange > 0f) ? m_pAIContent.SearchRange : DEFAULT_SEARCH_RANGE; }
    }

    private float ThinkTime
    {
        get { return (m_pAIContent != null && m_pAIContent.ThinkTime > 0f) ? m_pAIContent.ThinkTime : DEFAULT_THINK_TIME; }
    }

    private int SkillOdds
    {
        get { return m_pAIContent != null ? m_pAIContent.SkillOdds : DEFAULT_SKILL_ODDS; }
    }

    private float FollowRange
    {
        get { return (m_pAIContent != null && m_pAIContent.FollowRange > 0f) ? m_pAIContent.FollowRange : DEFAULT_FOLLOW_RANGE; }
    }

    /// <summary>
    /// AI允许移动(关闭或死亡时不移动)
    /// </summary>
    public bool CanMove()
    {
        return m_bEnable && !m_pNpc.IsDead();
    }

    public bool CanTurn()
    {
        return CanMove();
    }

    public void Update()
    {
        // A missing transform means the model is not loaded, so there is nothing to aim or move.
        if (!m_bEnable || m_pNpc.IsDead() || m_pNpc.GetTransform() == null)
        {
            return;
        }
        if (Time.time < m_fNextThinkTime)
        {
            return;
        }
        // The next think is scheduled before Think runs, so early returns still keep the interval:
        // with ThinkTime 0.5 a think at 10.0 is followed by one at 10.5.
        m_fNextThinkTime = Time.time + ThinkTime;
        Think();
    }

    private void Think()
    {
        CBaseNpc pTarget = m_pNpc.CurrTarget;
        if (pTarget == null || pTarget.IsDead() || pTarget.GetTransform() == null)
        {
            pTarget = FindTarget();
            m_pNpc.CurrTarget = pTarget;
        }
        if (pTarget == null)
        {
            // Losing every target resets the timer, so condition 2 counts again from the next
            // target found.
            m_fFightStartTime = -1f;
            FollowSummoner();
            return;
        }
        // The start time is taken before the action checks, so the fight clock runs even while the
        // NPC is busy.
        if (m_fFightStartTime < 0f)
        {
            m_fFightStartTime = Time.time;
        }
        // Commands are only issued between actions, so a running skill or hit is never cut off.
        if (!m_pNpc.NotInAction())
        {
            return;
        }
        eActionState state = m_pNpc.GetCurrActState();
        if (state != eActionState.Idle && state != eActionState.Run)
        {
            return;
        }

        uint skillID = ChooseSkill();
        // A result of 0 means no skill, not even a default one, and the NPC does nothing this
        // think.
        if (skillID == 0)
        {
            return;
        }
        // In range, the NPC turns and uses the skill on a one-target list. Out of range it runs
        // toward the target, but only if it may move.
        if (m_pNpc.IsInSkillRange(skillID, pTarget, eEffectRangeType.JudgeType))
        {
            m_pNpc.UpdateTurn(pTarget.GetPosition() - m_pNpc.GetPosition(), true);
            List<CBaseNpc> targetList = new List<CBaseNpc>();
            targetList.Add(pTarget);
            m_pNpc.Command(eCommandType.UseSkill, new UseSkillCommandArg(skillID, targetList, false, pTarget));
        }
        else if (m_pNpc.CanMove)
        {
            // The destination is the target's position at this think, refreshed every ThinkTime.
            m_pNpc.Command(eCommandType.RunTo, new RunToCommandArg(pTarget.GetPosition(), false));
        }
    }

    private CBaseNpc FindTarget()
    {
        BattleScene scene = m_pNpc.CurrBattleScene;
        if (scene == null)
        {
            return null;
        }
        // Nearest enemy within SearchRange in a full 360 degree arc.
        return scene.GetNearestNpc(m_pNpc, eCheckNpcType.Emeny, SearchRange, 360, false);
    }

    /// <summary>
    /// 没有目标时，佣兵跟随召唤者
    /// </summary>
    private void FollowSummoner()
    {
        Mercenary mercenary = m_pNpc as Mercenary;
        if (mercenary == null || mercenary.SummonerNpc == null || mercenary.SummonerNpc.GetTransform() == null)
        {
            return;
        }
        Vector3 summonerPos = mercenary.SummonerNpc.GetPosition();
        float fDistance = Common.Get2DVecter3Length(m_pNpc.GetPosition(), summonerPos);
        // Two distances avoid flicker: with FollowRange 8, beyond 8 it runs, below 4 a running NPC
        // stops, and between them its state stays as it is.
        if (fDistance > FollowRange)
        {
            m_pNpc.Command(eCommandType.RunTo, new RunToCommandArg(summonerPos, false));
        }
        else if (fDistance < FollowRange / 2f && m_pNpc.GetCurrActState() == eActionState.Run)
        {
            m_pNpc.EnterState(eActionState.Idle);
        }
    }

    /// <summary>
    /// 选技能：先满足条件的额外AI技能，再按几率选一个可用的主动技能，否则普攻
    /// </summary>
    private uint ChooseSkill()
    {
        // Extra rows are checked in list order and the first usable one wins.
        for (int i = 0; i < m_extraAIList.Count; i++)
        {
            ExtraAIContent extra = m_extraAIList[i];
            if (IsExtraConditionMet(extra) && m_pNpc.CanUseSkill((uint)extra.SkillID))
            {
                // Each extra AI fires once per fight.
                m_extraAIList.RemoveAt(i);
                return (uint)extra.SkillID;
            }
        }
        uint defaultSkill = m_pNpc.DefaultSkillID;
        // Random.Range with ints excludes the upper bound, so the roll is 0 to 9999. SkillOdds
        // 3000 passes 30 % of the time, and 10000 or more always passes.
        if (m_bUseSkill && Random.Range(0, 10000) < SkillOdds)
        {
            List<uint> readyList = new List<uint>();
            foreach (KeyValuePair<int, CSkillupInfo> kvp in m_skillDict)
            {
                uint skillID = (uint)kvp.Key;
                // The default skill is left out, so this roll picks only extra active skills that
                // are ready.
                if (skillID != defaultSkill && m_pNpc.CanUseSkill(skillID))
                {
                    readyList.Add(skillID);
                }
            }
            if (readyList.Count > 0)
            {
                return readyList[Random.Range(0, readyList.Count)];
            }
        }
        // Reached when UseSkill is off, the roll fails or no other skill is ready.
        return defaultSkill;
    }

    private bool IsExtraConditionMet(ExtraAIContent extra)
    {
        switch (extra.Condition)
        {
            case 1:
                {
                    // Arg is per 10000 of max HP: 3000 fires below 30 %.
                    long maxHp = m_pNpc.GetMaxHp();
                    // Cross-multiplying keeps the test in whole numbers. A max HP of zero or less
                    // never fires.
                    return maxHp > 0 && m_pNpc.GetHp() * 10000 < maxHp * extra.Arg;
                }
            case 2:
                // Arg is seconds since the first target was found: with Arg 5 this fires on the
                // first think 5 s into the fight.
                return m_fFightStartTime >= 0f && Time.time - m_fFightStartTime >= extra.Arg;
        }
        // Any other condition number never fires.
        return false;
    }
}
