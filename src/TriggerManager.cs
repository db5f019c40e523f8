/*
 * Runs a battle's waves. StartBattle reads the map's trigger table (SceneContent.ConfigName: a
 * CSV read with the trigger schema into its own TriggerHolder). Each trigger waits for its
 * conditions (all or any, eTriggerRelation), then for its DelayTime, then spawns its monster
 * groups LoopTimes times, LoopInterval seconds apart (with a MonsterNum interval condition only
 * while fewer monsters are alive, and never above the map's MaxExistMonster); it is closed when
 * everything it spawned is dead. A protect battle records the wave it reaches (BattleData.Wave,
 * the challenge board's progress) and starts there the next time. A forever battle spawns the
 * floors of ForverFightHolder instead, one after the other. It also keeps the battle's counters the HUD and the win/lose conditions
 * read: wave, kills (by monster id), hits taken, last damage dealt, battle time, last kill time.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗触发器(刷怪)管理
/// </summary>
public class TriggerManager : SingletonObject<TriggerManager>
{
    // 刷怪后距离出生点的最小半径
    private const float MIN_BORN_RADIUS = 0.5f;
    // 永恒之塔两层之间的间隔(秒)
    private const float FORVER_FLOOR_INTERVAL = 2f;

    /// <summary>
    /// 一个触发器的运行状态
    /// </summary>
    private class CTrigger
    {
        /// <summary>
        /// One CTriggerCondition is built per byte in m_content.Conditions, paired by position with
        /// the argument list at the same index.
        /// </summary>
        public TriggerContent m_content;
        public List<CTriggerCondition> m_conditions = new List<CTriggerCondition>();
        /// <summary>
        /// The state moves NotStarted, WaitForStart, Loop, End, Closed in UpdateTrigger, one step
        /// at most per frame. A protect battle resuming past this trigger's wave sets Closed
        /// directly.
        /// </summary>
        public eTriggerState m_state = eTriggerState.NotStarted;
        /// <summary>
        /// The timer is reused. In WaitForStart it counts down DelayTime; in Loop it counts down to
        /// the next batch and may go negative while CanSpawn refuses.
        /// </summary>
        public float m_timer = 0f;
        /// <summary>
        /// Batches spawned so far, compared with Mathf.Max(1, LoopTimes).
        /// </summary>
        public int m_spawnTimes = 0;
        /// <summary>
        /// Non-zero indices returned by CreateMonster. End becomes Closed only when none of them is
        /// alive.
        /// </summary>
        public List<uint> m_npcList = new List<uint>();
    }

    /// <summary>
    /// Ordered by ascending trigger key, because StartBattle sorts the keys. A trigger that changes
    /// state earlier in a frame is already seen by later triggers in the same pass.
    /// </summary>
    private List<CTrigger> m_triggerList = new List<CTrigger>();
    /// <summary>
    /// Set only after StartBattle finds scene content. It gates Update, IsSpawnOver and
    /// IsWaveCleared.
    /// </summary>
    private bool m_bStarted = false;
    private bool m_bPause = false;
    private float m_fBattleTime = 0f;
    /// <summary>
    /// Zero means no countdown, and GetRemainingTime then returns the elapsed time instead.
    /// </summary>
    private float m_fTimeLimit = 0f;

    private int m_nKillNum = 0;
    /// <summary>
    /// Keyed by the monster type passed to NpcDead, and read by the NpcDead trigger condition
    /// through GetKillNum.
    /// </summary>
    private Dictionary<uint, int> m_killDict = new Dictionary<uint, int>();
    private int m_nBeHitNum = 0;
    private int m_nLastDamage = 0;
    private float m_fLastKillTime = -1f;

    // 永恒之塔
    private bool m_bForver = false;
    /// <summary>
    /// Set when no floor row exists for the next floor number; in forever mode IsSpawnOver returns
    /// this flag.
    /// </summary>
    private bool m_bForverOver = false;
    /// <summary>
    /// Starts at 0, so the first UpdateForver call spawns a floor at once.
    /// </summary>
    private float m_fForverTimer = 0f;
    /// <summary>
    /// A non-empty list means a floor is in progress. UpdateForver clears it once the floor is
    /// cleared.
    /// </summary>
    private List<uint> m_forverNpcList = new List<uint>();

    /// <summary>
    /// 当前波数
    /// </summary>
    public int byCurrWave = 0;

    public TriggerManager()
    {
    }

    public bool IsPause
    {
        get { return m_bPause; }
    }

    /// <summary>
    /// 最近一次造成的伤害
    /// </summary>
    public int LastDamage
    {
        get { return m_nLastDamage; }
    }

    /// <summary>
    /// 开始战斗：读取本地图的触发器
    /// </summary>
    public void StartBattle()
    {
        // Release runs first so triggers and counters from an earlier battle never carry over. If
        // the scene is missing, the manager therefore stays stopped with everything reset.
        Release();
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        SceneContent scene = battle.SceneContent;
        if (scene == null)
        {
            return;
        }
        m_bStarted = true;
        // 倒计时长度：生存胜利的时间，或限时失败的时间
        m_fTimeLimit = battle.GetConditionArg(eBattleWinCondition.SurvivalTimeLimit, eBattleLoseCondition.TimeLimit);

        // A forever battle returns before any CSV is read. The trigger list stays empty and Update
        // goes to UpdateForver instead.
        if (battle.BattleType == eBattleType.Forver)
        {
            m_bForver = true;
            m_fForverTimer = 0f;
            return;
        }

        // An empty name or "0" leaves the battle started with no triggers, so AllClosed, and with
        // it IsSpawnOver, is true from the start.
        if (string.IsNullOrEmpty(scene.ConfigName) || scene.ConfigName.Equals("0"))
        {
            return;
        }
        FileStreamHolder config = Common.LoadLocalCSV("Assets/csv/" + scene.ConfigName + ".csv", "TriggerHolder");
        if (config == null)
        {
            MyLog.LogError("trigger config not found: " + scene.ConfigName);
            return;
        }
        TriggerHolder holder = new TriggerHolder();
        holder.Init(config.content);
        List<int> keys = new List<int>(holder.GetDict().Keys);
        keys.Sort();
        for (int i = 0; i < keys.Count; i++)
        {
            CTrigger trigger = new CTrigger();
            trigger.m_content = holder.GetStaticInfo(keys[i]);
            List<byte> conditions = trigger.m_content.Conditions;
            // A null Conditions list yields no conditions, and CheckConditions then lets the
            // trigger start on its first update.
            for (int j = 0; conditions != null && j < conditions.Count; j++)
            {
                List<string> args = new List<string>();
                // A missing or null argument entry leaves the condition with an empty list, so
                // checks that need an argument, such as CountDown, return false.
                if (trigger.m_content.ConditionArgs != null && j < trigger.m_content.ConditionArgs.Count && trigger.m_content.ConditionArgs[j].list != null)
                {
                    args = trigger.m_content.ConditionArgs[j].list;
                }
                trigger.m_conditions.Add(new CTriggerCondition((eTriggerCondition)conditions[j], args));
            }
            m_triggerList.Add(trigger);
        }

        // 守护模式从上次到达的波次继续(BattleData.Wave)：之前波次的触发器视为已完成
        if (battle.BattleType == eBattleType.Protect)
        {
            // With no record for the current challenge, data is null and no trigger is closed.
            BattleData data = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
            for (int i = 0; data != null && i < m_triggerList.Count; i++)
            {
                // Wave-0 triggers are never skipped. For example, data.Wave 3 closes waves 1 and
                // 2, and wave 3 runs again.
                if (m_triggerList[i].m_content.Wave > 0 && m_triggerList[i].m_content.Wave < data.Wave)
                {
                    m_triggerList[i].m_state = eTriggerState.Closed;
                }
            }
        }
    }

    public void Pause(bool bPause)
    {
        m_bPause = bPause;
    }

    /// <summary>
    /// 每帧由BattleScene调用
    /// </summary>
    public void Update()
    {
        // While paused or not started, battle time does not advance either.
        if (!m_bStarted || m_bPause)
        {
            return;
        }
        // Battle time advances before the forever branch, so both modes count it.
        m_fBattleTime += Time.deltaTime;

        if (m_bForver)
        {
            UpdateForver();
            return;
        }

        for (int i = 0; i < m_triggerList.Count; i++)
        {
            UpdateTrigger(m_triggerList[i]);
        }
    }

    private void UpdateTrigger(CTrigger trigger)
    {
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        TriggerContent content = trigger.m_content;
        switch (trigger.m_state)
        {
            case eTriggerState.NotStarted:
                // CheckConditions latches each condition once it is met, so later changes cannot
                // undo it.
                if (CheckConditions(trigger))
                {
                    trigger.m_state = eTriggerState.WaitForStart;
                    // With DelayTime 0, the next frame's decrement reaches zero and the trigger
                    // starts looping.
                    trigger.m_timer = content.DelayTime;
                }
                break;
            case eTriggerState.WaitForStart:
                trigger.m_timer -= Time.deltaTime;
                if (trigger.m_timer <= 0f)
                {
                    trigger.m_state = eTriggerState.Loop;
                    trigger.m_timer = 0f;
                    // byCurrWave only rises. Triggers with a lower or equal wave, or wave 0, leave
                    // it and the recorded progress unchanged.
                    if (content.Wave > byCurrWave)
                    {
                        byCurrWave = content.Wave;
                        if (battle.BattleType == eBattleType.Protect)
                        {
                            // 记录守护模式到达的波次(挑战界面的进度，下次从这一波开始)
                            SingletonObject<AvatarDataManager>.GetInst().ForverData.UpdateWave(SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID, byCurrWave);
                            if (SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
                            {
                                SingletonObject<BattleInfoMediator>.GetInst().SetWave(byCurrWave);
                            }
                        }
                    }
                }
                break;
            case eTriggerState.Loop:
                trigger.m_timer -= Time.deltaTime;
                // LoopTimes of 0 or below still spawns one batch. The check runs before spawning,
                // so after the last batch the trigger reaches End on the following frame.
                if (trigger.m_spawnTimes >= Mathf.Max(1, content.LoopTimes))
                {
                    trigger.m_state = eTriggerState.End;
                    break;
                }
                // Loop starts with the timer at 0, so the first batch comes on the first Loop
                // frame if CanSpawn allows. While CanSpawn refuses, the timer keeps falling and
                // the batch spawns as soon as it is allowed.
                if (trigger.m_timer <= 0f && CanSpawn(content))
                {
                    Spawn(trigger);
                    ++trigger.m_spawnTimes;
                    // LoopInterval 0 allows one batch per frame.
                    trigger.m_timer = content.LoopInterval;
                }
                break;
            case eTriggerState.End:
                // If every CreateMonster call returned 0, nothing is tracked and the trigger
                // closes on the next frame.
                if (CountAlive(trigger.m_npcList) == 0)
                {
                    trigger.m_state = eTriggerState.Closed;
                }
                break;
        }
    }

    private bool CanSpawn(TriggerContent content)
    {
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        int alive = battle.GetMonsterNum();
        SceneContent scene = battle.SceneContent;
        // MaxExistMonster of 0 or below means the map sets no cap on living monsters.
        if (scene != null && scene.MaxExistMonster > 0 && alive >= scene.MaxExistMonster)
        {
            return false;
        }
        // For example, IntervalArg 3 lets a batch spawn only while fewer than 3 monsters are
        // alive. An argument of 0 or below ignores the condition.
        if ((eTriggerintervalCondition)content.IntervalCondition == eTriggerintervalCondition.MonsterNum && content.IntervalArg > 0)
        {
            return alive < content.IntervalArg;
        }
        return true;
    }

    private void Spawn(CTrigger trigger)
    {
        TriggerContent content = trigger.m_content;
        if (content.Monsters == null)
        {
            return;
        }
        // Defence triggers create their monsters with the attack-protect flag set, and every other
        // trigger type with it cleared.
        bool bAttackProtect = (eTriggerType)content.TriggerType == eTriggerType.defence;
        for (int i = 0; i < content.Monsters.Count; i++)
        {
            List<int> group = content.Monsters[i].list;
            if (group == null || group.Count == 0)
            {
                continue;
            }
            // A group is [monster, count, level]; a missing count or level defaults to 1, so a
            // one-element group spawns one level-1 monster.
            int monsterID = group[0];
            int count = group.Count > 1 ? group[1] : 1;
            int level = group.Count > 2 ? group[2] : 1;
            for (int j = 0; j < count; j++)
            {
                // The offset radius is drawn between 0.5 and Mathf.Max(0.5, BornRadius). For
                // example, BornRadius 3 gives 0.5 to 3 units from BornPosition, and any BornRadius
                // below 0.5 gives exactly 0.5.
                Vector3 position = content.BornPosition + Common.RandomOnCircle(UnityEngine.Random.Range(MIN_BORN_RADIUS, Mathf.Max(MIN_BORN_RADIUS, content.BornRadius)));
                uint index = SingletonObject<BattleScene>.GetInst().CreateMonster(monsterID, level, position, bAttackProtect, null);
                // An index of 0 marks a failed creation, so that monster is never tracked.
                if (index != 0)
                {
                    trigger.m_npcList.Add(index);
                }
            }
        }
    }

    private int CountAlive(List<uint> npcList)
    {
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        int alive = 0;
        for (int i = 0; i < npcList.Count; i++)
        {
            if (battle.IsMonsterAlive(npcList[i]))
            {
                ++alive;
            }
        }
        return alive;
    }

    private bool CheckConditions(CTrigger trigger)
    {
        // A trigger with no conditions starts at once.
        if (trigger.m_conditions.Count == 0)
        {
            return true;
        }
        // Or needs any one condition; every other relation value needs all of them.
        bool bOr = (eTriggerRelation)trigger.m_content.Relation == eTriggerRelation.Or;
        for (int i = 0; i < trigger.m_conditions.Count; i++)
        {
            CTriggerCondition condition = trigger.m_conditions[i];
            // Under all, the loop stops at the first unmet condition; under any, it stops at the
            // first met one. Falling out of the loop means all were met for the all relation, or
            // none for the any relation.
            if (!condition.m_bCompleted)
            {
                condition.m_bCompleted = CheckCondition(trigger, condition);
            }
            if (bOr && condition.m_bCompleted)
            {
                return true;
            }
            if (!bOr && !condition.m_bCompleted)
            {
                return false;
            }
        }
        return !bOr;
    }

    private bool CheckCondition(CTrigger self, CTriggerCondition condition)
    {
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        int[] arg = condition.m_nArg;
        switch (condition.m_eCondition)
        {
            case eTriggerCondition.NONE:
                return true;
            case eTriggerCondition.CountDown:
                // The argument is compared in seconds with the battle time, which excludes paused
                // time.
                return arg.Length > 0 && m_fBattleTime >= arg[0];
            case eTriggerCondition.LeftMonster:
                // 其它触发器都刷完后，剩余怪物不多于参数
                for (int i = 0; i < m_triggerList.Count; i++)
                {
                    CTrigger other = m_triggerList[i];
                    if (other != self && (other.m_state == eTriggerState.WaitForStart || other.m_state == eTriggerState.Loop))
                    {
                        return false;
                    }
                }
                return battle.GetMonsterNum() <= (arg.Length > 0 ? arg[0] : 0);
            case eTriggerCondition.AvatarDead:
                return avatar.IsDead();
            case eTriggerCondition.NpcDead:
                // The argument is a monster type; one kill recorded through NpcDead satisfies it.
                return arg.Length > 0 && GetKillNum((uint)arg[0]) > 0;
            case eTriggerCondition.AllTriggerClosed:
                // This trigger itself and triggers that count as never-starting are ignored.
                return AllClosed(self);
            case eTriggerCondition.AppointClosed:
                // If no trigger has the given key, the condition stays false for the whole battle.
                for (int i = 0; i < m_triggerList.Count; i++)
                {
                    if (arg.Length > 0 && m_triggerList[i].m_content.Key == arg[0])
                    {
                        return m_triggerList[i].m_state == eTriggerState.Closed;
                    }
                }
                return false;
            case eTriggerCondition.NoActive:
                // Never met, so under the all relation the trigger never starts, and IsNeverStart
                // leaves it out of the spawn progress.
                return false;
            case eTriggerCondition.NpcHPLessThan:
                return arg.Length > 1 && battle.IsMonsterHpLess(arg[0], arg[1]);
            case eTriggerCondition.AvatarHPLessThen:
                // The argument is a fraction of maximum HP in hundredths of a percent. For
                // example, argument 3000 with max HP 1000 is met when HP is below 300.
                return arg.Length > 0 && avatar.GetMaxHp() > 0 && avatar.GetHp() * 10000 < arg[0] * avatar.GetMaxHp();
            case eTriggerCondition.EnterRegion:
            case eTriggerCondition.ExitRegion:
                {
                    List<string> args = condition.m_sArg;
                    // The four strings are x, y and z of the centre, then the radius, each read
                    // through CommonHolder.GetSingle.
                    if (args.Count < 4 || avatar.GetTransform() == null)
                    {
                        return false;
                    }
                    Vector3 center = new Vector3(CommonHolder.GetSingle(args[0]), CommonHolder.GetSingle(args[1]), CommonHolder.GetSingle(args[2]));
                    float radius = CommonHolder.GetSingle(args[3]);
                    bool bInside = Common.GetHorizontalDis(avatar.GetPosition(), center) <= radius;
                    // ExitRegion is met whenever the avatar is outside, including at the start,
                    // and latches like any other condition.
                    return condition.m_eCondition == eTriggerCondition.EnterRegion ? bInside : !bInside;
                }
        }
        // Condition values not handled above are never met.
        return false;
    }

    /// <summary>
    /// 等待主角(死亡、血量)或永不激活的触发器不算在刷怪进度里
    /// </summary>
    private bool IsNeverStart(CTrigger trigger)
    {
        // Only a trigger that has not started can count as never-starting. One NoActive,
        // AvatarDead or AvatarHPLessThen condition is enough, whatever the relation.
        if (trigger.m_state != eTriggerState.NotStarted)
        {
            return false;
        }
        for (int i = 0; i < trigger.m_conditions.Count; i++)
        {
            eTriggerCondition condition = trigger.m_conditions[i].m_eCondition;
            if (condition == eTriggerCondition.NoActive || condition == eTriggerCondition.AvatarDead || condition == eTriggerCondition.AvatarHPLessThen)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否已经刷完所有怪物(且刷出的都已死亡)
    /// </summary>
    public bool IsSpawnOver()
    {
        if (!m_bStarted)
        {
            return false;
        }
        return m_bForver ? m_bForverOver : AllClosed(null);
    }

    /// <summary>
    /// 除except外的触发器都已完成(永不激活的不算)
    /// </summary>
    private bool AllClosed(CTrigger except)
    {
        for (int i = 0; i < m_triggerList.Count; i++)
        {
            // A null except checks every trigger.
            if (m_triggerList[i] != except && m_triggerList[i].m_state != eTriggerState.Closed && !IsNeverStart(m_triggerList[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 第wave波及之前的波次是否全部完成
    /// </summary>
    public bool IsWaveCleared(int wave)
    {
        // The wave must also have been reached. For example, IsWaveCleared(2) is false while
        // byCurrWave is 1, even if all wave-1 triggers are closed. Wave-0 triggers are ignored.
        if (!m_bStarted || byCurrWave < wave)
        {
            return false;
        }
        for (int i = 0; i < m_triggerList.Count; i++)
        {
            CTrigger trigger = m_triggerList[i];
            if (trigger.m_content.Wave > 0 && trigger.m_content.Wave <= wave && trigger.m_state != eTriggerState.Closed)
            {
                return false;
            }
        }
        return true;
    }

    #region 永恒之塔
    private void UpdateForver()
    {
        if (m_bForverOver)
        {
            return;
        }
        // The floor in progress must be fully dead before anything else happens.
        if (CountAlive(m_forverNpcList) > 0)
        {
            return;
        }
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        // Tracked monsters with none alive means the floor was just cleared. The floor number
        // rises once, because the list is cleared, and a 2-second pause starts.
        if (m_forverNpcList.Count > 0)
        {
            // 本层通过
            m_forverNpcList.Clear();
            data.ForverFloor = data.ForverFloor + 1;
            m_fForverTimer = FORVER_FLOOR_INTERVAL;
        }
        m_fForverTimer -= Time.deltaTime;
        if (m_fForverTimer > 0f)
        {
            return;
        }
        // The next floor is the stored ForverFloor plus 1. When no row has that Floor value, the
        // tower ends.
        ForverFightContent floor = GetForverFloor(data.ForverFloor + 1);
        if (floor == null)
        {
            m_bForverOver = true;
            return;
        }
        SpawnForverFloor(floor, data);
    }

    private ForverFightContent GetForverFloor(int floor)
    {
        // Rows are matched on their Floor field, not on the dictionary key.
        foreach (KeyValuePair<int, ForverFightContent> pair in HolderManager.m_ForverFightHolder.GetDict())
        {
            if (pair.Value.Floor == floor)
            {
                return pair.Value;
            }
        }
        return null;
    }

    private void SpawnForverFloor(ForverFightContent floor, ForverData data)
    {
        byCurrWave = floor.Floor;
        BattleScene battle = SingletonObject<BattleScene>.GetInst();
        // For example, floor 5 at difficulty 2 gives level 25.
        int level = floor.Floor + data.ForverDifficulty * 10;

        // 本层怪物随机获得的特殊技能
        Dictionary<int, int> extraSkill = null;
        // SkillNum distinct entries are drawn without replacement, each mapped to 1. A SkillNum
        // larger than the list takes them all.
        if (floor.SkillList != null && floor.SkillList.Count > 0 && floor.SkillNum > 0)
        {
            extraSkill = new Dictionary<int, int>();
            List<int> skills = new List<int>(floor.SkillList);
            for (int i = 0; i < floor.SkillNum && skills.Count > 0; i++)
            {
                int index = UnityEngine.Random.Range(0, skills.Count);
                extraSkill[skills[index]] = 1;
                skills.RemoveAt(index);
            }
        }

        BattleInfoMediator hud = SingletonObject<BattleInfoMediator>.GetInst();
        // Spawns ring the avatar's position at that moment, 6 to 9 units away. Bosses follow the
        // normal monsters and share their level and skill dictionary.
        Vector3 center = battle.GetAvatarPosition();
        List<int> monsters = new List<int>();
        if (floor.MonsterList != null)
        {
            monsters.AddRange(floor.MonsterList);
        }
        if (floor.BossList != null)
        {
            monsters.AddRange(floor.BossList);
        }
        for (int i = 0; i < monsters.Count; i++)
        {
            Vector3 position = center + Common.RandomOnCircle(UnityEngine.Random.Range(6f, 9f));
            uint index = battle.CreateMonster(monsters[i], level, position, false, extraSkill);
            if (index != 0)
            {
                m_forverNpcList.Add(index);
                if (extraSkill != null && hud.IsOpen)
                {
                    hud.SetSpecialSkill(monsters[i], extraSkill);
                }
            }
        }
        if (hud.IsOpen)
        {
            hud.ShowStartTween();
        }
    }
    #endregion

    #region 战斗统计
    /// <summary>
    /// 怪物死亡(按怪物表ID计数)
    /// </summary>
    public void NpcDead(uint uiNpcType)
    {
        // Every call counts, whichever trigger or floor spawned the monster.
        ++m_nKillNum;
        int num = 0;
        m_killDict.TryGetValue(uiNpcType, out num);
        m_killDict[uiNpcType] = num + 1;
        // This is Time.time, which keeps running through pauses, so compare it with Time.time
        // rather than with GetBattleTime.
        m_fLastKillTime = Time.time;
    }

    public int GetKillNum(uint uiNpcType)
    {
        int num = 0;
        m_killDict.TryGetValue(uiNpcType, out num);
        return num;
    }

    public int KillMonsterNum()
    {
        return m_nKillNum;
    }

    /// <summary>
    /// 上次杀怪的时间(Time.time)，还没杀过怪返回-1
    /// </summary>
    public float KillInterval()
    {
        return m_fLastKillTime;
    }

    /// <summary>
    /// 主角被击中
    /// </summary>
    public void AvatarBeHit()
    {
        ++m_nBeHitNum;
    }

    public int BeHitNum()
    {
        return m_nBeHitNum;
    }

    /// <summary>
    /// 对怪物造成伤害
    /// </summary>
    public void MonsterBeHit(int damage)
    {
        // Only the latest hit is kept, overwriting the previous value.
        m_nLastDamage = damage;
    }

    /// <summary>
    /// 战斗进行的时间
    /// </summary>
    public float GetBattleTime()
    {
        return m_fBattleTime;
    }

    /// <summary>
    /// 倒计时剩余时间(生存/限时关卡)；没有倒计时的关卡返回已进行的时间
    /// </summary>
    public float GetRemainingTime()
    {
        // For example, a limit of 60 with 45 seconds elapsed gives 15, and from 60 seconds on it
        // gives 0.
        if (m_fTimeLimit <= 0f)
        {
            return m_fBattleTime;
        }
        return Mathf.Max(0f, m_fTimeLimit - m_fBattleTime);
    }
    #endregion

    public void Release()
    {
        // Clears every counter and flag, including byCurrWave, so a stopped manager reports no
        // progress and Update does nothing until StartBattle.
        m_triggerList.Clear();
        m_bStarted = false;
        m_bPause = false;
        m_fBattleTime = 0f;
        m_fTimeLimit = 0f;
        m_nKillNum = 0;
        m_killDict.Clear();
        m_nBeHitNum = 0;
        m_nLastDamage = 0;
        m_fLastKillTime = -1f;
        m_bForver = false;
        m_bForverOver = false;
        m_fForverTimer = 0f;
        m_forverNpcList.Clear();
        byCurrWave = 0;
    }
}
