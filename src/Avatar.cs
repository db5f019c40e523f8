/*
 * The player's hero in battle (one shared instance, SingletonObject<Avatar>). InitPlayer builds it
 * from the saved hero: the stat card of AvatarDataManager, the learned skills (active ones on the
 * skill bar, passive ones as passives), jewel and equipment skills, Dragonshards and map effects.
 * The player drives it with the joystick (Move), the attack button (normal attack combo: chase a
 * target out of range, else attack), the skill buttons (UseSkillManully) and the dodge
 * (HandelClick); in auto mode (Trusteeship) its AI fights instead, using skills only while auto
 * skill is on (ChangeAI). Hits it lands count as a combo (3 s apart at most). PauseAvatarMove
 * stops it while a screen covers the battle; after death it can be revived (Resurrect).
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extends BaseBattlePlayer with player input and setup from the saved hero. InitPlayer clears the
/// state of the previous battle before the base init runs, then rebuilds jewel and equipment
/// passives, the Dragonshards and the skill bar. Jewel and equipment passives are kept in their own
/// lists and also in the shared m_unActiveSkillList, so each reset removes exactly the entries it
/// added earlier. LoadAI, Trusteeship and PauseAvatarMove all set the AI's Enable the same way:
/// trusteeship is on and the hero is not paused. StartSkillCD, OnDamageDealt and Update together
/// drive the normal-attack chain (m_uiComboSkillID and its deadline) and the hit combo (m_nCombo).
/// </summary>
public class Avatar : BaseBattlePlayer
{
    /// <summary>
    /// 复活需要的钻石
    /// </summary>
    public const int ReliveNeedDiamond = 50;

    //连击间隔
    private const float COMBO_INTERVAL = 3f;
    //普攻连招的衔接时间
    private const float NORMAL_COMBO_TIME = 1f;
    //摇杆操作后多久内不追击目标
    private const float MOVE_INPUT_TIME = 0.3f;

    /// <summary>
    /// Auto-battle flag; it only reaches the AI through the Enable expression.
    /// </summary>
    private bool m_bTrusteeship = false;
    private bool m_bPauseMove = false;
    /// <summary>
    /// Set from outside through Chase; UpdateChase clears it when the chase ends.
    /// </summary>
    private bool m_bChase = false;
    /// <summary>
    /// Starts at -1 so that at game start Time.time + 1 is already above 0.3, and no recent
    /// joystick input is seen.
    /// </summary>
    private float m_fLastMoveInputTime = -1f;
    private int m_nCombo = 0;
    private float m_fLastComboTime = 0f;
    /// <summary>
    /// The next link of the normal-attack chain; 0 means there is no link and the default attack is
    /// used.
    /// </summary>
    private uint m_uiComboSkillID = 0;
    /// <summary>
    /// Time until which m_uiComboSkillID is still used.
    /// </summary>
    private float m_fComboSkillEndTime = 0f;
    /// <summary>
    /// While false, Update retries binding on every frame until the battle screen is open.
    /// </summary>
    private bool m_bSkillBarBound = false;
    private List<CUnActiveSkill> m_jewelSkillList = new List<CUnActiveSkill>();
    private List<CUnActiveSkill> m_equipSkillList = new List<CUnActiveSkill>();

    public Avatar()
    {
    }

    public override void InitPlayer(BattleScene battlescene, uint index, uint npcTypeID, ushort wLevel, eNpcSort sort, Vector3 position, Quaternion rotation, eNpcGroup group, int layer, string tag = "Avatar")
    {
        // The hero is one shared instance, so combo, chase and passives from the previous battle
        // are cleared before the base init runs.
        m_bPauseMove = false;
        m_bChase = false;
        m_nCombo = 0;
        m_uiComboSkillID = 0;
        m_bSkillBarBound = false;
        m_unActiveSkillList.Clear();
        m_jewelSkillList.Clear();
        m_equipSkillList.Clear();
        base.InitPlayer(battlescene, index, npcTypeID, wLevel, sort, position, rotation, group, layer, tag);
        // Jewel and equipment passives, Dragonshards and the skill bar are set up after the base
        // init, from the current managers.
        ResetJewelSkillList(SingletonObject<SkillManager>.GetInst().JewelSkillUpList);
        ResetEquipSkillList(SingletonObject<ItemManager>.GetInst().EquipSpecialSkillList());
        UpdateEquipExtraSkill();
        UpdateSkillPanel();
    }

    public override void InitCharacterCard(int wLevel)
    {
        // The saved stat card is taken as the origin, and map effects are applied to it before the
        // base builds the battle card.
        m_pOriginCard = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
        UpdateMapAttr(1);
        base.InitCharacterCard(wLevel);
        // The hero enters with full HP and MP.
        SetHp(GetMaxHp());
        SetMp(GetMaxMp());
    }

    protected override void LoadAI()
    {
        base.LoadAI();
        // The learned skills: active ones (SkillType 1) go on the skill bar and to the AI, the
        // others are passives.
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData != null)
        {
            foreach (SkillData data in avatarData.SkillData)
            {
                // Entries with level 0 are not learned and are skipped.
                if (data.Level <= 0)
                {
                    continue;
                }
                SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
                if (content == null)
                {
                    continue;
                }
                if (content.SkillType == 1)
                {
                    AddSkill((uint)content.SkillId, new CSkillupInfo((ushort)data.Level, content, this));
                }
                else
                {
                    AddUnActiveSkill(content, data.Level);
                }
            }
        }
        // The AI runs only in auto mode and while the hero is not paused.
        m_pAI.Enable = m_bTrusteeship && !m_bPauseMove;
        // Auto skill is read from the saved setting, where 1 means on.
        m_pAI.UseSkill = SingletonObject<AvatarDataManager>.GetInst().ForverData.AutoSkill == 1;
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        base.LoadNpcCompleted(o, args);
        if (o != null)
        {
            BornScript();
            if (m_pBattleScene != null && m_pBattleScene.SceneContent != null && m_pBattleScene.SceneContent.AvatarBuff != 0)
            {
                // The scene's hero buff is added once the model has loaded; a value of 0 means
                // there is none.
                AddBuff((uint)m_pBattleScene.SceneContent.AvatarBuff, null);
            }
        }
    }

    protected override bool HasHpFrame()
    {
        // The hero's HP and MP are shown on the battle screen's portrait.
        return false;
    }

    public override void RrefeshHPComponent()
    {
        base.RrefeshHPComponent();
        // The portrait is updated only while the battle screen is open.
        if (SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
        {
            BattleRoleMediator role = SingletonObject<BattleRoleMediator>.GetInst();
            role.SetHPValue(GetHp(), GetMaxHp());
            role.SetEnergyValue(GetMp(), GetMaxMp());
        }
    }

    #region 属性
    public stCharacterCard OriginCard
    {
        get { return m_pOriginCard; }
    }

    public stCharacterCard CharacterCard
    {
        get { return m_pCard; }
    }

    public List<Dragonshard> DragonshardList
    {
        get { return m_DragonshardList; }
    }

    public CObject GetObject()
    {
        return m_pNpcObj;
    }

    public void UpdateOriginCard(stCharacterCard card)
    {
        m_pOriginCard = card;
        UpdateMapAttr(1);
        UpdateBuffAttr();
    }

    /// <summary>
    /// 重新计算幻境地图对英雄的效果
    /// </summary>
    public void ResetPhypleMapBuff()
    {
        UpdateMapAttr(1);
        UpdateBuffAttr();
    }

    /// <summary>
    /// 宝石带来的被动技能
    /// </summary>
    public void ResetJewelSkillList(List<int> skillUpList)
    {
        ResetSkillList(m_jewelSkillList, skillUpList);
    }

    /// <summary>
    /// 装备特效带来的被动技能
    /// </summary>
    public void ResetEquipSkillList(List<int> skillUpList)
    {
        ResetSkillList(m_equipSkillList, skillUpList);
    }

    private void ResetSkillList(List<CUnActiveSkill> sourceList, List<int> skillUpList)
    {
        // Only the entries this source added earlier are taken out of the shared list, so calling
        // again does not duplicate them and passives from other sources stay. A null list just
        // clears this source.
        foreach (CUnActiveSkill skill in sourceList)
        {
            m_unActiveSkillList.Remove(skill);
        }
        sourceList.Clear();
        if (skillUpList == null)
        {
            return;
        }
        foreach (int skillUpID in skillUpList)
        {
            SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
            if (content == null)
            {
                continue;
            }
            // Every passive from jewels or equipment is built at level 1.
            CUnActiveSkill skill = new CUnActiveSkill(content, 1);
            sourceList.Add(skill);
            m_unActiveSkillList.Add(skill);
        }
    }

    /// <summary>
    /// 按装备的附加技能(ExtraSkill/ExtraSkill2)重建龙晶
    /// </summary>
    public void UpdateEquipExtraSkill()
    {
        foreach (Dragonshard dragonshard in m_DragonshardList)
        {
            // Each old Dragonshard's NPC is removed from the scene before the list is cleared, so
            // a rebuild does not leave the old ones behind.
            if (m_pBattleScene != null)
            {
                m_pBattleScene.RemoveNpc(dragonshard.Index);
            }
        }
        m_DragonshardList.Clear();
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (avatarData == null)
        {
            return;
        }
        foreach (ItemData item in avatarData.EquipData)
        {
            // Each equipped item can add up to two Dragonshards; an id of 0 or one missing from
            // the table is skipped.
            AddDragonshard(item.ExtraSkill);
            AddDragonshard(item.ExtraSkill2);
        }
    }

    private void AddDragonshard(int extraSkillID)
    {
        if (extraSkillID == 0 || HolderManager.m_ExtraSkillHolder.GetStaticInfo(extraSkillID) == null)
        {
            return;
        }
        m_DragonshardList.Add(new Dragonshard(extraSkillID, this));
    }
    #endregion

    #region 技能栏、技能
    /// <summary>
    /// 把学会的主动技能绑定到技能栏
    /// </summary>
    public void UpdateSkillPanel()
    {
        if (!SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
        {
            // Without the battle screen nothing is bound, and the flag stays false so that Update
            // tries again.
            m_bSkillBarBound = false;
            return;
        }
        List<CInitiativeSkill> skillList = new List<CInitiativeSkill>();
        foreach (CInitiativeSkill skill in GetSkillList())
        {
            // Only skills with skill-up info and a loader are put on the bar.
            if (skill.GetSkillUpInfo() != null && skill.GetSkillUpInfo().skilluploader != null)
            {
                skillList.Add(skill);
            }
        }
        SingletonObject<SkillBarMediator>.GetInst().BindSkill(skillList);
        m_bSkillBarBound = true;
    }

    public uint attackID
    {
        get { return m_uiDefaultSkillID; }
    }

    /// <summary>
    /// 普攻连招：上一段普攻结束后1秒内接下一段
    /// </summary>
    protected override uint GetNormalSkillID()
    {
        // Example: a normal attack whose cooldown starts at t=10 with ActionTime 0.8 sets the
        // deadline to 11.8. An attack at 11.5 uses the chained skill; one at 12 falls back to the
        // default attack.
        if (m_uiComboSkillID != 0 && Time.time <= m_fComboSkillEndTime)
        {
            return m_uiComboSkillID;
        }
        return m_uiDefaultSkillID;
    }

    /// <summary>
    /// 追击目标时保持普攻连招
    /// </summary>
    public void CountingNormalSkill()
    {
        if (m_uiComboSkillID != 0)
        {
            // Called on each frame of an unfinished chase, so the chain deadline keeps moving
            // forward while the hero runs to the target.
            m_fComboSkillEndTime = Time.time + NORMAL_COMBO_TIME;
        }
    }

    public bool Chase
    {
        get { return m_bChase; }
        set { m_bChase = value; }
    }

    protected override void StartSkillCD(CInitiativeSkill skill)
    {
        base.StartSkillCD(skill);
        SkillContent content = skill.GetSkillInfo();
        if (skill.GetSkillUpInfo() != null)
        {
            // The skill bar exists once the battle screen has been opened.
            if (m_bSkillBarBound && SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
            {
                SingletonObject<SkillBarMediator>.GetInst().SetSkillCD(skill.GetSkillID(), skill.CD);
            }
        }
        else if (IsNormalSkill(content))
        {
            // The next normal attack follows on in the chain (NextSkill) for a while.
            uint next = content.NextSkill != null && content.NextSkill.Count > 0 ? SingletonObject<SkillManager>.GetInst().GetRandomNextSkill(content) : 0;
            // When there is no NextSkill, this is 0, which ends the chain.
            m_uiComboSkillID = next;
            // When the skill gives no action time, the length of the attack action is used
            // instead.
            float actionTime = content.ActionTime > 0f ? content.ActionTime : stStateData.GetActionTime(stStateData.GetActionName(eActionState.Attack));
            m_fComboSkillEndTime = Time.time + actionTime + NORMAL_COMBO_TIME;
        }
    }

    private bool IsNormalSkill(SkillContent content)
    {
        if (content.Key == (int)m_uiDefaultSkillID)
        {
            return true;
        }
        // Later links in the chain are recognised by their FirstSkillID naming the default attack.
        return content.FirstSkillID != 0 && content.FirstSkillID == (int)m_uiDefaultSkillID;
    }

    /// <summary>
    /// 点技能按钮释放技能
    /// </summary>
    /// <param name="pos">技能指向的位置(zero时朝向最近的敌人)</param>
    /// <param name="bForce">打断当前技能动作</param>
    public void UseSkillManully(uint uiSkillID, Vector3 pos, bool bForce)
    {
        if (IsDead() || IsNotCtrl() || m_bPauseMove)
        {
            return;
        }
        // Unless forced, a skill is not used in the middle of another action.
        if (!bForce && !NotInAction())
        {
            return;
        }
        CBaseNpc pTarget = CurrTarget;
        if (pTarget == null || pTarget.IsDead())
        {
            // A missing or dead target is replaced by the nearest enemy within the skill range
            // plus 5, searched in all directions.
            pTarget = null;
            if (m_pBattleScene != null)
            {
                pTarget = m_pBattleScene.GetNearestNpc(this, eCheckNpcType.Emeny, GetSkillRange(uiSkillID) + 5f, 360, false);
            }
        }
        // An aimed position takes priority for facing; a found target becomes the current target
        // only when no position is given.
        if (pos != Vector3.zero)
        {
            UpdateTurn(pos - GetPosition(), true);
        }
        else if (pTarget != null)
        {
            UpdateTurn(pTarget.GetPosition() - GetPosition(), true);
            CurrTarget = pTarget;
        }
        m_bChase = false;
        Command(eCommandType.UseSkill, new UseSkillCommandArg(uiSkillID, null, bForce, pTarget));
    }

    /// <summary>
    /// 翻滚(双击)：向pos方向翻滚，距离和时间来自翻滚技能
    /// </summary>
    public bool HandelClick(eMouseClick type, Vector3 pos)
    {
        switch (type)
        {
            case eMouseClick.OnDoubleClick:
                {
                    if (IsDead() || IsNotCtrl() || m_bPauseMove || GetTransform() == null)
                    {
                        return false;
                    }
                    // A roll cannot start while one is already running.
                    if (GetCurrActState() == eActionState.Roll)
                    {
                        return false;
                    }
                    // Defaults of 5 units and 0.5 s apply when the hero has no roll skill; a roll
                    // skill with no action time keeps the 0.5 s.
                    float fDistance = 5f;
                    float fTime = 0.5f;
                    SkillContent rollSkill = m_pPlayerContent != null ? HolderManager.m_SkillHolder.GetStaticInfo(m_pPlayerContent.RollSkill) : null;
                    if (rollSkill != null)
                    {
                        fDistance = GetSkillRange((uint)rollSkill.Key);
                        if (rollSkill.ActionTime > 0f)
                        {
                            fTime = rollSkill.ActionTime;
                        }
                    }
                    CRollState roll = m_stateMgr.GetState(eActionState.Roll) as CRollState;
                    roll.SetRoll(pos - GetPosition(), fDistance, fTime);
                    m_bChase = false;
                    return EnterState(eActionState.Roll, true);
                }
        }
        return false;
    }
    #endregion

    #region 操作
    /// <summary>
    /// 摇杆移动：跑向pos
    /// </summary>
    public void Move(Vector3 pos)
    {
        if (IsDead() || IsNotCtrl() || m_bPauseMove)
        {
            return;
        }
        // The input time is recorded before the action check, so IsChangeTarget sees the input for
        // 0.3 s even when the run is refused.
        m_fLastMoveInputTime = Time.time;
        if (!NotInAction())
        {
            return;
        }
        m_bChase = false;
        Command(eCommandType.RunTo, new RunToCommandArg(pos, false));
    }

    /// <summary>
    /// 不能操作(死亡、被控制、模型未加载)
    /// </summary>
    public bool IsNotCtrl()
    {
        if (IsDead() || GetTransform() == null)
        {
            return true;
        }
        CBaseState state = GetCurrState();
        // A null state counts as controllable.
        return state != null && !state.Controllable;
    }

    /// <summary>
    /// 是否不再追击当前目标(正在用摇杆移动，或目标太远)
    /// </summary>
    public bool IsChangeTarget()
    {
        // Example: joystick input at t=5.0 makes this true at t=5.2, because 0.2 ≤ 0.3.
        if (Time.time - m_fLastMoveInputTime <= MOVE_INPUT_TIME)
        {
            return true;
        }
        CBaseNpc pTarget = CurrTarget;
        if (pTarget == null || pTarget.IsDead())
        {
            return true;
        }
        // Distance is measured in 2D; the target is dropped once it is more than 15 units beyond
        // AttackRange.
        return Common.Get2DVecter3Length(GetPosition(), pTarget.GetPosition()) > AttackRange + 15f;
    }

    public bool Trusteeship
    {
        get { return m_bTrusteeship; }
        set
        {
            m_bTrusteeship = value;
            if (m_pAI != null)
            {
                m_pAI.Enable = m_bTrusteeship && !m_bPauseMove;
            }
            // Leaving auto mode stops any run the AI had started.
            if (!value && GetCurrActState() == eActionState.Run)
            {
                EnterState(eActionState.Idle);
            }
        }
    }

    /// <summary>
    /// 自动战斗时是否释放技能
    /// </summary>
    public void ChangeAI(bool bAutoSkill)
    {
        if (m_pAI != null)
        {
            m_pAI.UseSkill = bAutoSkill;
        }
    }

    public bool IsPauseMove
    {
        get { return m_bPauseMove; }
    }

    /// <summary>
    /// 界面盖住战斗时停止移动和自动战斗
    /// </summary>
    public void PauseAvatarMove(bool bPause)
    {
        m_bPauseMove = bPause;
        if (m_pAI != null)
        {
            m_pAI.Enable = m_bTrusteeship && !m_bPauseMove;
        }
        if (bPause)
        {
            // Pausing ends a chase, and either drops the hero out of running or stops any other
            // movement.
            m_bChase = false;
            if (GetCurrActState() == eActionState.Run)
            {
                EnterState(eActionState.Idle);
            }
            else
            {
                StopMove();
            }
        }
    }

    public int GetCombo()
    {
        return m_nCombo;
    }

    protected override void OnDamageDealt(CBaseNpc pTarget, long lDamage, bool bCritical)
    {
        base.OnDamageDealt(pTarget, lDamage, bCritical);
        // Example: hits at t=1.0 and t=3.5 give a combo of 2. A hit at t=7.0 comes 3.5 s after the
        // last one, so the count restarts and becomes 1.
        if (Time.time - m_fLastComboTime > COMBO_INTERVAL)
        {
            m_nCombo = 0;
        }
        m_nCombo++;
        m_fLastComboTime = Time.time;
        BattleInfoMediator battleInfo = SingletonObject<BattleInfoMediator>.GetInst();
        if (battleInfo.IsOpen)
        {
            battleInfo.CreateComboWord(m_nCombo);
        }
        if (bCritical)
        {
            FlywordMediator flyword = SingletonObject<FlywordMediator>.GetInst();
            if (flyword.IsOpen)
            {
                flyword.RoleCirtedTyp();
            }
        }
    }
    #endregion

    #region 召唤
    /// <summary>
    /// 召唤出战的佣兵
    /// </summary>
    public void SummonMercenary()
    {
        if (m_pBattleScene == null || IsDead() || m_pBattleScene.IsForbidSummon())
        {
            return;
        }
        if (m_pBattleScene.GetMercenary() != null)
        {
            return;
        }
        MercenaryData data = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
        if (data == null)
        {
            return;
        }
        Mercenary mercenary = new Mercenary();
        mercenary.SummonerNpc = this;
        mercenary.MyMercenaryData = data;
        uint index = m_pBattleScene.CreateNpcIndex();
        Vector3 position = GetPosition();
        Quaternion rotation = GetTransform() != null ? GetTransform().rotation : Quaternion.identity;
        int level = SingletonObject<MercenaryManager>.GetInst().GetShowLevel(data);
        if (mercenary.Init(m_pBattleScene, index, (uint)data.MercenaryID, NpcGroup, level, m_eNpcSort, position, rotation, "Mercenary"))
        {
            // The mercenary is added to the scene only if its Init succeeds.
            m_pBattleScene.AddNpc(index, mercenary);
        }
    }
    #endregion

    #region 更新、死亡
    public override void Update()
    {
        base.Update();
        if (GetTransform() == null)
        {
            return;
        }
        if (!m_bSkillBarBound)
        {
            UpdateSkillPanel();
        }
        UpdateChase();
        // The combo breaks 3 s after the last hit.
        if (m_nCombo > 0 && Time.time - m_fLastComboTime > COMBO_INTERVAL)
        {
            BattleInfoMediator battleInfo = SingletonObject<BattleInfoMediator>.GetInst();
            if (m_nCombo >= 3 && battleInfo.IsOpen)
            {
                battleInfo.OnComboBreakFinish();
            }
            m_nCombo = 0;
        }
    }

    /// <summary>
    /// 追击：目标进入普攻范围时普攻
    /// </summary>
    private void UpdateChase()
    {
        if (!m_bChase)
        {
            return;
        }
        CBaseNpc pTarget = CurrTarget;
        // The chase ends as soon as the hero stops running or the target is lost or dead.
        if (GetCurrActState() != eActionState.Run || pTarget == null || pTarget.IsDead())
        {
            m_bChase = false;
            return;
        }
        if (InRange(GetSkillRange(attackID), this, pTarget))
        {
            m_bChase = false;
            UpdateTurn(pTarget.GetPosition() - GetPosition(), true);
            // Once in range, the chase ends with the default attack aimed at the target.
            Command(eCommandType.UseSkill, new UseSkillCommandArg(DefaultSkillID, null, false, pTarget));
        }
        else
        {
            CountingNormalSkill();
        }
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);
        m_bChase = false;
        m_nCombo = 0;
    }

    /// <summary>
    /// 英雄死后留在战场上(可复活)，死亡动作结束后隐藏
    /// </summary>
    public override void RemoveNpc()
    {
        // The hero is hidden rather than removed, so that Resurrect can show it again.
        ShowNpc(false);
    }

    public override void Resurrect(bool bHalfHp)
    {
        base.Resurrect(bHalfHp);
        ShowNpc(true);
    }

    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
        m_bChase = false;
        m_bSkillBarBound = false;
        // The Dragonshard list is cleared here without removing their NPCs from the scene.
        m_DragonshardList.Clear();
    }
    #endregion
}
