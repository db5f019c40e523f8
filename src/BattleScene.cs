/*
 * The battle. Init sets up a map (SceneHolder: conditions, trigger table; SceneInfoHolder through
 * MapInfo: prefab, music, camera) and takes the battle type from its challenge; CreateAvatar puts
 * the hero in (and the protected NPC when the map has one); the TriggerManager spawns the
 * monsters (CreateMonster). Once the battle screen is open, the HP bars and fly words get the
 * scene camera and the fighting mercenary is summoned. Every NPC of the battle is kept here under
 * an index and updated each frame unless the battle is paused. The scene watches the monsters it
 * spawned: a drop in HP is a hit (last damage), a dead one counts as a kill, gives its gold and
 * experience, rolls its drops (DropItemHolder: the list of the battle type; a piece of a quality
 * ticked in the settings is sold or dismantled at once) and advances the kill missions, and is
 * removed a little later. The battle ends by the map's win condition
 * (eBattleWinCondition) or one of its lose conditions (eBattleLoseCondition; the hero's death
 * always loses); then the result is shown (FlywordMediator.ResultGame ends in BootyShow, which
 * opens the win or lose screen). A defeat by death is undone when the hero is brought back to life.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗场景
/// </summary>
public class BattleScene : SingletonObject<BattleScene>
{
    // 显示结算前的延时(秒)
    private const float RESULT_DELAY = 1.5f;
    // 怪物尸体保留时间(秒)
    private const float CORPSE_TIME = 3f;
    // 守护NPC离主角出生点的距离
    private const float PROTECT_DISTANCE = 3f;

    /// <summary>
    /// 场景刷出的怪物
    /// </summary>
    private class MonsterInfo
    {
        /// <summary>
        /// The monster's own NPC, kept so CheckMonsters can read its HP and death state each frame.
        /// </summary>
        public Monster m_monster;
        /// <summary>
        /// Monster table ID. IsMonsterHpLess matches on it, and MonsterDead looks up gold,
        /// experience, drops and missions with it.
        /// </summary>
        public int m_monsterID;
        /// <summary>
        /// HP seen on the previous check. A lower reading on the next check counts as a hit of that
        /// size.
        /// </summary>
        public long m_lastHp;
        /// <summary>
        /// Set once, the first frame the monster is found dead. From then on it no longer counts as
        /// alive and its corpse timer runs.
        /// </summary>
        public bool m_bDead;
        /// <summary>
        /// Seconds since death, summed from Time.deltaTime. The monster is removed once this
        /// reaches CORPSE_TIME.
        /// </summary>
        public float m_deadTime;
    }

    /// <summary>
    /// Null means no battle is set up. Update, CreateAvatar, CreateMonster and BootyShow then do
    /// nothing, and Release skips the battle managers.
    /// </summary>
    private SceneContent m_sceneContent;
    private SceneInfoContent m_sceneInfo;
    /// <summary>
    /// Chooses which drop list of a DropItemContent a kill rolls on.
    /// </summary>
    private eBattleType m_battleType = eBattleType.None;
    /// <summary>
    /// Scene prefab loaded by Init. Release returns it to its pool.
    /// </summary>
    private CObject m_sceneObj;

    /// <summary>
    /// Last index handed out. 0 is never handed out, so CreateMonster can use 0 to mean failure.
    /// </summary>
    private uint m_uiNpcIndex = 0;
    /// <summary>
    /// Index lookup for RemoveNpc and AddNpc. It holds the same NPCs as m_npcList.
    /// </summary>
    private Dictionary<uint, CBaseNpc> m_npcDict = new Dictionary<uint, CBaseNpc>();
    /// <summary>
    /// Every battle NPC in the order it was added. Update, GetNearestNpc and GetMercenary walk this
    /// list.
    /// </summary>
    private List<CBaseNpc> m_npcList = new List<CBaseNpc>();
    /// <summary>
    /// Per-frame copy of m_npcList. NPCs added or removed during an NPC's Update do not shift the
    /// loop.
    /// </summary>
    private List<CBaseNpc> m_updateList = new List<CBaseNpc>();
    /// <summary>
    /// Only monsters made by CreateMonster. The hero and the protected NPC are not here, so
    /// GetMonsterNum and the kill checks ignore them.
    /// </summary>
    private Dictionary<uint, MonsterInfo> m_monsterDict = new Dictionary<uint, MonsterInfo>();
    /// <summary>
    /// Reused each frame to collect corpses whose time is up.
    /// </summary>
    private List<uint> m_removeList = new List<uint>();

    /// <summary>
    /// True from CreateAvatar until the hero's index is removed or Release runs. Hit checks and
    /// result checks wait on it.
    /// </summary>
    private bool m_bAvatarCreated = false;
    private uint m_avatarIndex = 0;
    /// <summary>
    /// Where the hero was placed. GetAvatarPosition falls back to it until the model has loaded,
    /// and the protected NPC is placed from it.
    /// </summary>
    private Vector3 m_avatarBornPos = Vector3.zero;
    /// <summary>
    /// Hero HP on the previous frame. CheckAvatarHit compares against it.
    /// </summary>
    private long m_lastAvatarHp = 0;
    private Monster m_protectNpc;
    /// <summary>
    /// Monster ID of the protected NPC, taken from the map's conditions. 0 means the map has none.
    /// </summary>
    private int m_protectNpcID = 0;

    /// <summary>
    /// Stays false until BattleStart finds the battle screen open, so BattleStart is tried again
    /// each frame until then.
    /// </summary>
    private bool m_bBattleStarted = false;
    /// <summary>
    /// Set by AvatarLoaded and used up by BattleStart. The mercenary summon waits for the battle
    /// screen.
    /// </summary>
    private bool m_bSummonPending = false;
    private bool m_bPause = false;
    /// <summary>
    /// Set from outside. Release puts both time scales back to 1 when this or a pause was set.
    /// </summary>
    private bool m_bChangeSpeed = false;
    private bool m_bGameOver = false;
    private bool m_bWin = false;
    /// <summary>
    /// Marks a loss caused by the hero's death, which Update undoes if the hero comes back to life.
    /// A loss from a map condition leaves it false.
    /// </summary>
    private bool m_bLoseByDeath = false;
    /// <summary>
    /// Latched by CheckMonsters when a single frame's damage meets the DamagePerHit win argument.
    /// Only Release clears it.
    /// </summary>
    private bool m_bDamageReached = false;
    /// <summary>
    /// Pending ShowResult callback; 0 means none. Resume and Release cancel it through this ID.
    /// </summary>
    private uint m_resultCallbackID = 0;

    public BattleScene()
    {
    }

    #region 属性
    public eBattleType BattleType
    {
        get { return m_battleType; }
    }

    public SceneContent SceneContent
    {
        get { return m_sceneContent; }
    }

    /// <summary>
    /// 守护的NPC(保卫模式)
    /// </summary>
    public Monster ProtectNpc
    {
        get { return m_protectNpc; }
    }

    /// <summary>
    /// 是否加速(战斗界面切换)
    /// </summary>
    public bool ChangeBattleSpeed
    {
        get { return m_bChangeSpeed; }
        set { m_bChangeSpeed = value; }
    }

    /// <summary>
    /// UI场景(选人舞台)的状态，UI场景由HomeScene加载
    /// </summary>
    public eUISceneState UISceneState
    {
        // Reads the state kept by HomeScene; this class keeps no copy.
        get { return SingletonObject<HomeScene>.GetInst().UISceneState; }
    }
    #endregion

    #region 加载
    /// <summary>
    /// 初始化地图
    /// </summary>
    public void Init(uint mapID, bool bPlayMusic)
    {
        // Clears any earlier battle first, so a second Init never mixes NPCs, callbacks or scene
        // objects with the new map.
        Release();
        m_sceneContent = HolderManager.m_SceneHolder.GetStaticInfo(mapID);
        if (m_sceneContent == null)
        {
            // On a missing map, the state Release left stays in place: m_sceneContent stays null,
            // so Update and the other entry points do nothing.
            MyLog.LogError("battle map not found: " + mapID);
            return;
        }
        m_battleType = GetBattleType(mapID);
        m_sceneInfo = HolderManager.m_SceneInfoHolder.GetStaticInfo(m_sceneContent.MapInfo);
        if (m_sceneInfo != null)
        {
            // Without a SceneInfoContent no scene object is loaded, yet the battle still runs on
            // the map's conditions.
            m_sceneObj = HomeScene.LoadSceneObject(m_sceneInfo, "BattleScene", bPlayMusic);
        }
    }

    private eBattleType GetBattleType(uint mapID)
    {
        // The current challenge is used only if its MapID is this map. Otherwise the challenge
        // table is searched for the first row with this map. With no match at all, the type falls
        // back to Challenge. Example: current challenge on map 5, Init(7) → the table is searched
        // for MapID 7.
        ChallengeContent challenge = HolderManager.m_ChallengeHolder.GetStaticInfo(SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
        if (challenge == null || challenge.MapID != (int)mapID)
        {
            challenge = null;
            foreach (KeyValuePair<int, ChallengeContent> pair in HolderManager.m_ChallengeHolder.GetDict())
            {
                if (pair.Value.MapID == (int)mapID)
                {
                    challenge = pair.Value;
                    break;
                }
            }
        }
        return challenge == null ? eBattleType.Challenge : (eBattleType)challenge.BattleType;
    }

    /// <summary>
    /// 创建主角(和守护NPC)
    /// </summary>
    public void CreateAvatar()
    {
        if (m_sceneContent == null)
        {
            return;
        }
        // Without avatar data, the hero is the last one chosen in the ForverData and starts at
        // level 1.
        int playerID = 0;
        int level = 1;
        AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (data != null)
        {
            playerID = data.PlayerID;
            level = data.Level;
        }
        else
        {
            playerID = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero;
        }

        // The hero stands on the navmesh point found for the world origin.
        m_avatarBornPos = Common.NavSamplePosition(Vector3.zero);
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        m_avatarIndex = CreateNpcIndex();
        AddNpc(m_avatarIndex, avatar);
        // Set before InitPlayer, so the hero counts as created even while its model is still
        // loading.
        m_bAvatarCreated = true;
        avatar.InitPlayer(this, m_avatarIndex, (uint)playerID, (ushort)level, eNpcSort.Normal, m_avatarBornPos, Quaternion.identity, eNpcGroup.Justice, (int)eGameLayer.HeroMonster, "Avatar");
        // Baseline for CheckAvatarHit, so the first HP drop after spawning counts as a hit.
        m_lastAvatarHp = avatar.GetHp();

        // The protected NPC comes from the ProtectNpc win argument, or else from the NpcDead lose
        // argument. If neither is present the result is 0 and no NPC is made.
        m_protectNpcID = GetConditionArg(eBattleWinCondition.ProtectNpc, eBattleLoseCondition.NpcDead);
        if (m_protectNpcID != 0)
        {
            uint index = CreateNpcIndex();
            Monster protect = new Monster();
            AddNpc(index, protect);
            // Placed PROTECT_DISTANCE (3) units along world +Z from the hero's born point, then
            // snapped to the navmesh.
            Vector3 position = Common.NavSamplePosition(m_avatarBornPos + Vector3.forward * PROTECT_DISTANCE);
            // If Init fails, the NPC is removed and released again, and m_protectNpc stays null.
            if (protect.Init(this, index, (uint)m_protectNpcID, eNpcGroup.Justice, level, eNpcSort.Normal, position, Quaternion.identity, "Npc"))
            {
                m_protectNpc = protect;
            }
            else
            {
                RemoveNpc(index);
            }
        }
    }

    /// <summary>
    /// 地图胜利条件win的参数，否则失败条件lose的参数(都没有时为0)：守护NPC的怪物表ID、倒计时
    /// </summary>
    public int GetConditionArg(eBattleWinCondition win, eBattleLoseCondition lose)
    {
        // Needs a map loaded by Init, since m_sceneContent is read directly. The win condition is
        // checked first. LoseArgs lines up with LoseConditions by position: with LoseConditions
        // [TimeLimit, NpcDead] and LoseArgs [120, 2001], asking for NpcDead gives 2001. A lose
        // condition with no matching argument is passed over.
        if ((eBattleWinCondition)m_sceneContent.WinCondition == win && m_sceneContent.WinArg != null && m_sceneContent.WinArg.Count > 0)
        {
            return m_sceneContent.WinArg[0];
        }
        List<byte> loses = m_sceneContent.LoseConditions;
        for (int i = 0; loses != null && i < loses.Count; i++)
        {
            if ((eBattleLoseCondition)loses[i] == lose && m_sceneContent.LoseArgs != null && i < m_sceneContent.LoseArgs.Count)
            {
                return m_sceneContent.LoseArgs[i];
            }
        }
        return 0;
    }

    public bool IsAvatarLoaded()
    {
        // The model loads asynchronously. The hero counts as loaded only once its transform
        // exists.
        return m_bAvatarCreated && SingletonObject<Avatar>.GetInst().GetTransform() != null;
    }

    /// <summary>
    /// 主角模型加载完成：相机跟随、召唤佣兵
    /// </summary>
    public void AvatarLoaded()
    {
        if (!IsAvatarLoaded())
        {
            return;
        }
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        // Camera ID 0 is used when the map has no scene info.
        uint cameraID = m_sceneInfo == null ? 0u : (uint)m_sceneInfo.CameraID;
        SingletonObject<CCamera>.GetInst().SetCameraEffect(cameraID, null, null, avatar.GetTransform().gameObject, eCAMERAFOLLOW.DIRECT, true, true);
        // The summon is only flagged here; BattleStart does it once the battle screen is open.
        m_bSummonPending = true;
    }

    /// <summary>
    /// 战斗界面打开后：血条、飘字用场景相机，召唤佣兵(佣兵会刷新战斗界面的血条)
    /// </summary>
    private void BattleStart()
    {
        // Called from Update each frame until the screen is open. Triggers and NPCs keep running
        // meanwhile.
        if (!SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
        {
            return;
        }
        Camera camera = SingletonObject<CCamera>.GetInst().GetCamera();
        SingletonObject<HpFrameMediator>.GetInst().SetCamera(camera);
        SingletonObject<FlywordMediator>.GetInst().SetCamera(camera);
        m_bBattleStarted = true;
        // The pending flag is cleared whether or not a mercenary is actually summoned.
        if (m_bSummonPending)
        {
            m_bSummonPending = false;
            // A summon happens only if the map and the game config allow it, no mercenary is
            // already in the battle, and one is set to fight.
            if (!IsForbidSummon() && GetMercenary() == null && SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary() != null)
            {
                SingletonObject<Avatar>.GetInst().SummonMercenary();
            }
        }
    }
    #endregion

    #region NPC
    public uint CreateNpcIndex()
    {
        // Skips 0 when the counter wraps: after uint.MaxValue the next index is 1.
        ++m_uiNpcIndex;
        if (m_uiNpcIndex == 0)
        {
            ++m_uiNpcIndex;
        }
        return m_uiNpcIndex;
    }

    /// <summary>
    /// 加入战斗NPC(之后每帧更新，战斗结束时释放)
    /// </summary>
    public void AddNpc(uint index, CBaseNpc npc)
    {
        if (npc == null)
        {
            return;
        }
        // An NPC already under this index leaves the list but is not released here.
        CBaseNpc old = null;
        if (m_npcDict.TryGetValue(index, out old))
        {
            m_npcList.Remove(old);
        }
        m_npcDict[index] = npc;
        m_npcList.Add(npc);
    }

    public List<CBaseNpc> GetNpcList()
    {
        // This is the live list, not a copy. It changes as NPCs are added and removed.
        return m_npcList;
    }

    /// <summary>
    /// 移除并释放NPC
    /// </summary>
    public void RemoveNpc(uint index)
    {
        CBaseNpc npc = null;
        if (!m_npcDict.TryGetValue(index, out npc))
        {
            return;
        }
        // The NPC leaves every table before it is released. Clearing the protected and hero
        // references stops the condition checks from reading a released NPC.
        m_npcDict.Remove(index);
        m_npcList.Remove(npc);
        m_monsterDict.Remove(index);
        if (npc == m_protectNpc)
        {
            m_protectNpc = null;
        }
        if (index == m_avatarIndex)
        {
            m_bAvatarCreated = false;
        }
        npc.Release(eObjectDestroyType.Memory);
    }

    /// <summary>
    /// 刷怪
    /// </summary>
    /// <returns>NPC索引，失败返回0</returns>
    public uint CreateMonster(int monsterID, int level, Vector3 position, bool bAttackProtect, Dictionary<int, int> extraSkill)
    {
        // Needs a loaded map and a monster row. Otherwise nothing is created and 0 is returned.
        if (m_sceneContent == null || HolderManager.m_MonsterHolder.GetStaticInfo(monsterID) == null)
        {
            MyLog.LogError("monster not found: " + monsterID);
            return 0;
        }
        Vector3 bornPosition = Common.NavSamplePosition(position);
        Vector3 dir = GetAvatarPosition() - bornPosition;
        dir.y = 0f;
        // The monster turns to face the hero on the horizontal plane. Within 0.1 units (squared
        // 0.01) LookRotation would get a near-zero vector, so identity is used.
        Quaternion rotation = dir.sqrMagnitude > 0.01f ? Quaternion.LookRotation(dir) : Quaternion.identity;

        uint index = CreateNpcIndex();
        Monster monster = new Monster();
        // Registered in both tables before Init. On failure, RemoveNpc undoes both and releases
        // the monster.
        AddNpc(index, monster);
        MonsterInfo info = new MonsterInfo();
        info.m_monster = monster;
        info.m_monsterID = monsterID;
        m_monsterDict[index] = info;
        if (!monster.Init(this, index, (uint)monsterID, eNpcGroup.Evil, level, eNpcSort.Normal, bornPosition, rotation, "Monster", null, extraSkill))
        {
            RemoveNpc(index);
            return 0;
        }
        // HP baseline is read after Init, so the starting HP is not taken as a hit.
        info.m_lastHp = monster.GetHp();
        // Only when asked and only if a protected NPC exists: the monster's first target is that
        // NPC.
        if (bAttackProtect && m_protectNpc != null)
        {
            monster.CurrTarget = m_protectNpc;
        }
        return index;
    }

    public bool IsMonsterAlive(uint index)
    {
        MonsterInfo info = null;
        // False for an index never spawned, already removed, or dead.
        return m_monsterDict.TryGetValue(index, out info) && !info.m_bDead;
    }

    /// <summary>
    /// 是否有该ID的怪物血量低于 per10000/10000
    /// </summary>
    public bool IsMonsterHpLess(int monsterID, int per10000)
    {
        foreach (KeyValuePair<uint, MonsterInfo> pair in m_monsterDict)
        {
            MonsterInfo info = pair.Value;
            if (info.m_bDead || info.m_monsterID != monsterID)
            {
                continue;
            }
            long maxHp = info.m_monster.GetMaxHp();
            // Compares without division. Example: HP 300 of 1000 with per10000 5000 gives
            // 3,000,000 < 5,000,000, so true. A max HP of 0 is skipped.
            if (maxHp > 0 && info.m_monster.GetHp() * 10000 < per10000 * maxHp)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 存活的怪物数量
    /// </summary>
    public int GetMonsterNum()
    {
        // Dead monsters whose corpse is still waiting are not counted.
        int num = 0;
        foreach (KeyValuePair<uint, MonsterInfo> pair in m_monsterDict)
        {
            if (!pair.Value.m_bDead)
            {
                ++num;
            }
        }
        return num;
    }

    public Vector3 GetAvatarPosition()
    {
        if (IsAvatarLoaded())
        {
            // Before the model exists, the born position stands in for the hero's position.
            return SingletonObject<Avatar>.GetInst().GetPosition();
        }
        return m_avatarBornPos;
    }

    public Mercenary GetMercenary()
    {
        // Returns the first Mercenary in list order.
        for (int i = 0; i < m_npcList.Count; i++)
        {
            Mercenary mercenary = m_npcList[i] as Mercenary;
            if (mercenary != null)
            {
                return mercenary;
            }
        }
        return null;
    }

    /// <summary>
    /// 找最近的NPC
    /// </summary>
    /// <param name="self">自己</param>
    /// <param name="type">敌人(不同阵营)或友方(同阵营)</param>
    /// <param name="range">范围</param>
    /// <param name="angle">自己正前方的扇形角度，360为全部</param>
    /// <param name="bIncludeDead">是否包含死亡的</param>
    public CBaseNpc GetNearestNpc(CBaseNpc self, eCheckNpcType type, float range, float angle, bool bIncludeDead)
    {
        if (self == null)
        {
            return null;
        }
        Vector3 position = self.GetPosition();
        Transform selfTrans = self.GetTransform();
        CBaseNpc nearest = null;
        float nearestDis = float.MaxValue;
        for (int i = 0; i < m_npcList.Count; i++)
        {
            CBaseNpc npc = m_npcList[i];
            // NPCs whose model has not loaded (no transform) and self are skipped.
            if (npc == self || npc.GetTransform() == null)
            {
                continue;
            }
            if (!bIncludeDead && npc.IsDead())
            {
                continue;
            }
            bool bEnemy = npc.NpcGroup != self.NpcGroup;
            // Enemy means a different NpcGroup. Emeny asks for enemies; every other type asks for
            // the same group.
            if ((type == eCheckNpcType.Emeny) != bEnemy)
            {
                continue;
            }
            Vector3 dir = npc.GetPosition() - position;
            dir.y = 0f;
            // Horizontal distance to the target's edge, which goes below 0 when the two overlap.
            // With equal distances the earlier NPC in the list is kept.
            float dis = dir.magnitude - npc.CharacterRadius;
            if (dis > range || dis >= nearestDis)
            {
                continue;
            }
            // The angle is the full cone width: 90 accepts targets within 45° of self's forward.
            // The cone is not applied without a transform for self, or when the target is almost
            // on top of self.
            if (angle < 360f && selfTrans != null && dir.sqrMagnitude > 0.0001f && Vector3.Angle(selfTrans.forward, dir) > angle * 0.5f)
            {
                continue;
            }
            nearest = npc;
            nearestDis = dis;
        }
        return nearest;
    }

    /// <summary>
    /// 召唤物出生点：召唤者身边(bRandom 随机方向，否则按slot排在两侧)
    /// </summary>
    public Vector3 SummonPosition(Vector3 center, float radius, bool bRandom, CBaseNpc npc, Collider collider, int slot = 0)
    {
        // Own radius is the NPC's, else the larger horizontal half-extent of the collider, else
        // 0.5.
        float selfRadius = 0.5f;
        if (npc != null)
        {
            selfRadius = npc.CharacterRadius;
        }
        else if (collider != null)
        {
            selfRadius = Mathf.Max(collider.bounds.extents.x, collider.bounds.extents.z);
        }
        // Keeps a 0.5 gap between the two bodies: radius 1 and own radius 0.5 give a distance of
        // 2.
        float distance = radius + selfRadius + 0.5f;
        Vector3 position = Vector3.zero;
        if (bRandom)
        {
            int count = 0;
            // Picks a point in the ring from distance to distance + 1. A zero vector means no
            // point was found and the slot layout is used instead.
            position = Common.SummonRandomPosition(distance, distance + 1f, center, ref count);
        }
        if (position == Vector3.zero)
        {
            // Even slots go right and odd slots left, each pair 30° further round: slot 0 at 90°,
            // 1 at -90°, 2 at 120°, 3 at -60°. The yaw is measured from world forward, not from
            // the summoner's facing.
            float yaw = (slot % 2 == 0 ? 90f : -90f) + 30f * (slot / 2);
            position = center + Quaternion.Euler(0f, yaw, 0f) * Vector3.forward * distance;
        }
        return Common.NavSamplePosition(position);
    }

    public bool IsForbidSummon()
    {
        if (m_sceneContent != null && m_sceneContent.ForbiddenSummon)
        {
            return true;
        }
        // Either the map or the game config can forbid summons.
        return SingletonObject<CGameConfig>.GetInst().ForbidSummon;
    }
    #endregion

    #region 更新
    public void Update()
    {
        if (m_sceneContent == null || m_bPause)
        {
            return;
        }

        // After the result, NPCs, triggers and checks all stop. Only a revived hero after a death
        // loss resumes the battle.
        if (m_bGameOver)
        {
            // 主角复活：继续战斗
            if (!m_bWin && m_bLoseByDeath && m_bAvatarCreated && !SingletonObject<Avatar>.GetInst().IsDead())
            {
                Resume();
            }
            return;
        }

        if (!m_bBattleStarted)
        {
            // The battle runs whether or not BattleStart has managed to start yet.
            BattleStart();
        }
        // Triggers run before the snapshot, so monsters spawned this frame get their Update this
        // frame too.
        SingletonObject<TriggerManager>.GetInst().Update();

        m_updateList.Clear();
        m_updateList.AddRange(m_npcList);
        for (int i = 0, count = m_updateList.Count; i < count; i++)
        {
            m_updateList[i].Update();
        }

        // The checks run after the NPC updates so this frame's damage and deaths are seen. The
        // result check comes last so a kill this frame counts.
        CheckAvatarHit();
        CheckMonsters();
        if (m_protectNpc != null && SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
        {
            // The protected NPC's HP is shown on the battle screen as the city HP.
            SingletonObject<BattleInfoMediator>.GetInst().SetCityHp(m_protectNpc);
        }
        CheckBattleResult();
    }

    private void CheckAvatarHit()
    {
        if (!m_bAvatarCreated)
        {
            return;
        }
        long hp = SingletonObject<Avatar>.GetInst().GetHp();
        // Any drop counts as one hit, whatever its size. Healing only raises the baseline.
        if (hp < m_lastAvatarHp)
        {
            SingletonObject<TriggerManager>.GetInst().AvatarBeHit();
        }
        m_lastAvatarHp = hp;
    }

    private void CheckMonsters()
    {
        m_removeList.Clear();
        List<uint> deadList = null;
        foreach (KeyValuePair<uint, MonsterInfo> pair in m_monsterDict)
        {
            MonsterInfo info = pair.Value;
            if (info.m_bDead)
            {
                // The corpse timer uses scaled time, so a speed change makes corpses vanish sooner
                // or later.
                info.m_deadTime += Time.deltaTime;
                if (info.m_deadTime >= CORPSE_TIME)
                {
                    // Removal waits until the loop ends, because RemoveNpc changes m_monsterDict.
                    m_removeList.Add(pair.Key);
                }
                continue;
            }
            long hp = info.m_monster.GetHp();
            if (hp < info.m_lastHp)
            {
                // Several hits in one frame add up to one damage figure.
                int damage = (int)(info.m_lastHp - hp);
                SingletonObject<TriggerManager>.GetInst().MonsterBeHit(damage);
                // Example: WinArg [500], HP going from 2000 to 1400 in one frame gives 600, which
                // latches the win.
                if ((eBattleWinCondition)m_sceneContent.WinCondition == eBattleWinCondition.DamagePerHit && m_sceneContent.WinArg != null && m_sceneContent.WinArg.Count > 0 && damage >= m_sceneContent.WinArg[0])
                {
                    m_bDamageReached = true;
                }
            }
            info.m_lastHp = hp;
            if (info.m_monster.IsDead())
            {
                info.m_bDead = true;
                if (deadList == null)
                {
                    deadList = new List<uint>();
                }
                // Deaths are handled after the enumeration, so MonsterDead's calls run outside the
                // loop over m_monsterDict.
                deadList.Add(pair.Key);
            }
        }
        for (int i = 0; deadList != null && i < deadList.Count; i++)
        {
            MonsterInfo info = null;
            if (m_monsterDict.TryGetValue(deadList[i], out info))
            {
                MonsterDead(info);
            }
        }
        for (int i = 0; i < m_removeList.Count; i++)
        {
            RemoveNpc(m_removeList[i]);
        }
    }

    /// <summary>
    /// 怪物死亡：计数、金币经验、掉落、任务
    /// </summary>
    private void MonsterDead(MonsterInfo info)
    {
        // The trigger hears of the kill even when the monster has no table row.
        SingletonObject<TriggerManager>.GetInst().NpcDead((uint)info.m_monsterID);
        MonsterContent content = HolderManager.m_MonsterHolder.GetStaticInfo(info.m_monsterID);
        if (content == null)
        {
            return;
        }
        Vector3 position = info.m_monster.GetPosition();
        AvatarDataManager dataManager = SingletonObject<AvatarDataManager>.GetInst();
        FlywordMediator flyword = SingletonObject<FlywordMediator>.GetInst();
        // The hero's gold and exp bonuses (its card's ATTR_GETGOLD / ATTR_GETEXP) raise the kill's reward
        stCharacterCard card = dataManager.CurrCharacterCard;
        // The reward is truncated to an int: Gold 100 with a bonus of 0.25 gives 125.
        int gold = (int)(content.Gold * (1 + card.GetAttr(EnumAttr.ATTR_GETGOLD)));
        if (gold > 0)
        {
            dataManager.AddGold(gold, false);
            if (flyword.IsOpen)
            {
                flyword.CreateGetGold(position, (uint)gold);
            }
        }
        // The mercenary gets a share only when the monster gives experience.
        if (content.Exp > 0)
        {
            dataManager.AddExp((int)(content.Exp * (1 + card.GetAttr(EnumAttr.ATTR_GETEXP))), false);
            // The fighting mercenary gets the kill's exp too, raised by its exp bonus (its card's ATTR_GETEXP)
            Mercenary mercenary = GetMercenary();
            if (mercenary != null)
            {
                MercenaryManager mercenaryManager = SingletonObject<MercenaryManager>.GetInst();
                double getExp = mercenaryManager.GetCard(mercenary.MyMercenaryData, 2).GetAttr(EnumAttr.ATTR_GETEXP);
                mercenaryManager.AddMercenaryExp(mercenary.MyMercenaryData, (int)(content.Exp * (1 + getExp)));
            }
        }
        DropItems(content.DropID, position);

        MissionManager missionManager = SingletonObject<MissionManager>.GetInst();
        // Every kill advances both kill missions. Bosses also advance KillBoss.
        missionManager.UpdateMission(eMissionType.KillMonster, info.m_monsterID);
        missionManager.UpdateMission(eMissionType.KillMonsterNum, info.m_monsterID);
        if (content.IsBoss)
        {
            missionManager.UpdateMission(eMissionType.KillBoss, info.m_monsterID);
        }
    }

    /// <summary>
    /// 掉落：每项 [物品ID, 几率(百万分之), 数量(装备为品质)]
    /// </summary>
    private void DropItems(int dropID, Vector3 position)
    {
        DropItemContent dropContent = HolderManager.m_DropItemHolder.GetStaticInfo(dropID);
        if (dropContent == null)
        {
            return;
        }
        // Protect and Forver battles use their own lists; any other type uses MapDrop.
        List<BaseIntContent> dropList = dropContent.MapDrop;
        if (m_battleType == eBattleType.Protect)
        {
            dropList = dropContent.ProtectDrop;
        }
        else if (m_battleType == eBattleType.Forver)
        {
            dropList = dropContent.ForverDrop;
        }
        if (dropList == null)
        {
            return;
        }
        ItemManager itemManager = SingletonObject<ItemManager>.GetInst();
        for (int i = 0; i < dropList.Count; i++)
        {
            List<int> drop = dropList[i].list;
            // An entry needs at least an item ID and a chance.
            if (drop == null || drop.Count < 2)
            {
                continue;
            }
            // The roll is 0–999999. Chance 250000 drops one time in four, and 1000000 or more
            // always drops.
            if (UnityEngine.Random.Range(0, 1000000) >= drop[1])
            {
                continue;
            }
            int itemID = drop[0];
            // The third number defaults to 1. For equipment it is cast to a byte and given to
            // MapDropEquip as quality.
            int pile = drop.Count > 2 ? drop[2] : 1;
            ItemData data = null;
            // The item's kind is the ID divided by 10,000,000, i.e. the digits above the lowest
            // seven.
            if (itemID / 10000000 == (int)eGoodsType.Equip)
            {
                data = itemManager.MapDropEquip(itemID, (byte)pile);
                if (data != null)
                {
                    itemManager.AddEquip(data);
                    // A piece of a quality ticked in the settings is sold (1) or dismantled (2) at once
                    CGameConfig config = SingletonObject<CGameConfig>.GetInst();
                    // Bit (Quality − 1) of the mask: quality 3 tests bit 2 (value 4). The piece is
                    // added first, then sold or split.
                    if ((config.AutoSellQuality & (1 << (data.Quality - 1))) != 0)
                    {
                        if (config.AutoSell == 1)
                        {
                            SingletonObject<AvatarDataManager>.GetInst().AddGold(itemManager.SellItem(data));
                        }
                        else if (config.AutoSell == 2)
                        {
                            itemManager.SplitEquip(data);
                        }
                    }
                }
            }
            else
            {
                data = itemManager.AddItem(itemID, pile);
            }
            // The drop word shows the piece even when it was just sold or split.
            if (data != null && SingletonObject<FlywordMediator>.GetInst().IsOpen)
            {
                SingletonObject<FlywordMediator>.GetInst().CreateDropItem(position, data);
            }
        }
    }
    #endregion

    #region 胜负
    private void CheckBattleResult()
    {
        // No result can happen until the hero exists.
        if (!m_bAvatarCreated)
        {
            return;
        }
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        TriggerManager trigger = SingletonObject<TriggerManager>.GetInst();

        // Death is checked first and flagged, so a revive can undo this loss.
        if (avatar.IsDead())
        {
            m_bLoseByDeath = true;
            GameOver(false);
            return;
        }
        // Lose conditions come before the win condition, so a frame that meets both ends in a
        // loss.
        List<byte> loses = m_sceneContent.LoseConditions;
        for (int i = 0; loses != null && i < loses.Count; i++)
        {
            // A missing argument is 0, which disables the conditions that require an argument
            // above 0.
            int arg = (m_sceneContent.LoseArgs != null && i < m_sceneContent.LoseArgs.Count) ? m_sceneContent.LoseArgs[i] : 0;
            if (IsLose((eBattleLoseCondition)loses[i], arg, avatar, trigger))
            {
                m_bLoseByDeath = false;
                GameOver(false);
                return;
            }
        }

        int winArg = (m_sceneContent.WinArg != null && m_sceneContent.WinArg.Count > 0) ? m_sceneContent.WinArg[0] : 0;
        if (IsWin((eBattleWinCondition)m_sceneContent.WinCondition, winArg, avatar, trigger))
        {
            GameOver(true);
        }
    }

    private bool IsLose(eBattleLoseCondition condition, int arg, Avatar avatar, TriggerManager trigger)
    {
        switch (condition)
        {
            case eBattleLoseCondition.AvatarDead:
                return avatar.IsDead();
            case eBattleLoseCondition.NpcDead:
                // Requires the protected NPC still to be held and its ID to equal the condition's
                // argument.
                return m_protectNpc != null && m_protectNpcID == arg && m_protectNpc.IsDead();
            case eBattleLoseCondition.TimeLimit:
                return arg > 0 && trigger.GetBattleTime() >= arg;
            case eBattleLoseCondition.BehitLimit:
                return arg > 0 && trigger.BeHitNum() >= arg;
            case eBattleLoseCondition.AvatarHp:
                // Loses below arg/10000 of max HP: arg 3000 means below 30%. Arg 0 never loses.
                return avatar.GetMaxHp() > 0 && avatar.GetHp() * 10000 < arg * avatar.GetMaxHp();
            case eBattleLoseCondition.MonsterNum:
                return arg > 0 && GetMonsterNum() >= arg;
            case eBattleLoseCondition.KillInterval:
                {
                    float lastKill = trigger.KillInterval();
                    // A negative last-kill time means no kill yet, so the whole battle time
                    // counts. Example: arg 20, last kill at 100 s and Time.time 125 gives 25 > 20,
                    // a loss.
                    float since = lastKill < 0f ? trigger.GetBattleTime() : Time.time - lastKill;
                    return arg > 0 && since > arg;
                }
        }
        return false;
    }

    private bool IsWin(eBattleWinCondition condition, int arg, Avatar avatar, TriggerManager trigger)
    {
        switch (condition)
        {
            case eBattleWinCondition.KillAllMonster:
                // Monsters still lying dead do not block the win.
                return trigger.IsSpawnOver() && GetMonsterNum() == 0;
            case eBattleWinCondition.Wave:
                return trigger.IsWaveCleared(arg);
            case eBattleWinCondition.AppointMonsterNum:
                return arg > 0 && trigger.KillMonsterNum() >= arg;
            case eBattleWinCondition.ComboNum:
                return arg > 0 && avatar.GetCombo() >= arg;
            case eBattleWinCondition.KillNpc:
                // Wins once at least one NPC with the argument's ID has been killed.
                return trigger.GetKillNum((uint)arg) > 0;
            case eBattleWinCondition.ProtectNpc:
                return trigger.IsSpawnOver() && GetMonsterNum() == 0 && m_protectNpc != null && !m_protectNpc.IsDead();
            case eBattleWinCondition.SurvivalTimeLimit:
                return arg > 0 && trigger.GetBattleTime() >= arg;
            case eBattleWinCondition.DamagePerHit:
                return m_bDamageReached;
        }
        return false;
    }

    private void GameOver(bool bWin)
    {
        // Update returns early from the next frame on, so this runs once per end of battle.
        m_bGameOver = true;
        m_bWin = bWin;
        MyLog.Log("battle over, win: " + bWin);
        // The result appears RESULT_DELAY (1.5 s) later. The ID is kept so Resume or Release can
        // cancel it.
        m_resultCallbackID = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(RESULT_DELAY, new RegisterEvent(ShowResult), new object[0]);
    }

    private void ShowResult(params object[] args)
    {
        m_resultCallbackID = 0;
        // Nothing is shown if the battle resumed before the callback fired.
        if (!m_bGameOver)
        {
            return;
        }
        SingletonObject<FlywordMediator>.GetInst().ResultGame(m_bWin);
    }

    private void Resume()
    {
        if (m_resultCallbackID != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_resultCallbackID);
            m_resultCallbackID = 0;
        }
        m_bGameOver = false;
        m_bLoseByDeath = false;
        // Later hit checks compare against the revived HP.
        m_lastAvatarHp = SingletonObject<Avatar>.GetInst().GetHp();
    }

    public bool IsGameOver()
    {
        return m_bGameOver;
    }

    /// <summary>
    /// 结算界面(胜利或失败)
    /// </summary>
    public void BootyShow()
    {
        if (m_sceneContent == null)
        {
            return;
        }
        // The win or lose screen follows m_bWin as set by the last GameOver.
        if (m_bWin)
        {
            SingletonObject<BattleResultWinMediator>.GetInst().Open();
        }
        else
        {
            SingletonObject<BattleResultLoseMediator>.GetInst().Open();
        }
    }
    #endregion

    /// <summary>
    /// 暂停战斗
    /// </summary>
    /// <param name="bPause">暂停或继续</param>
    /// <param name="bStopTime">是否同时停止游戏时间</param>
    public void Pause(bool bPause, bool bStopTime = true)
    {
        // Update returns early while paused. Triggers and particles pause too, and with bStopTime
        // false the game clock keeps running.
        m_bPause = bPause;
        SingletonObject<TriggerManager>.GetInst().Pause(bPause);
        SingletonObject<CParticleManager>.GetInst().Pause(bPause);
        if (bStopTime)
        {
            Common.TimeScale = bPause ? 0f : 1f;
        }
    }

    /// <summary>
    /// 释放战斗(所有NPC、特效、场景)
    /// </summary>
    public void Release()
    {
        if (m_resultCallbackID != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_resultCallbackID);
            m_resultCallbackID = 0;
        }
        // The tables are cleared before the NPCs are released. An NPC release that calls RemoveNpc
        // then finds nothing and cannot disturb this loop.
        List<CBaseNpc> npcs = new List<CBaseNpc>(m_npcList);
        m_npcDict.Clear();
        m_npcList.Clear();
        m_monsterDict.Clear();
        for (int i = 0; i < npcs.Count; i++)
        {
            npcs[i].Release(eObjectDestroyType.Memory);
        }
        m_protectNpc = null;
        m_protectNpcID = 0;
        m_bAvatarCreated = false;
        m_avatarIndex = 0;

        // The battle managers are released only if a map had been set up.
        if (m_sceneContent != null)
        {
            SingletonObject<TriggerManager>.GetInst().Release();
            SingletonObject<CParticleManager>.GetInst().Release();
            SingletonObject<CCamera>.GetInst().StopFollow();
            SingletonObject<FlywordMediator>.GetInst().Release();
        }
        if (m_sceneObj != null)
        {
            m_sceneObj.DestroyGameObject(eObjectDestroyType.Pool);
            m_sceneObj = null;
        }
        // Both time scales go back to 1 only when a pause or speed change was set.
        if (m_bPause || m_bChangeSpeed)
        {
            Common.BaseTimeScale = 1f;
            Common.TimeScale = 1f;
        }
        // m_uiNpcIndex is not reset, so indices keep growing from one battle to the next.
        m_sceneContent = null;
        m_sceneInfo = null;
        m_battleType = eBattleType.None;
        m_bPause = false;
        m_bChangeSpeed = false;
        m_bGameOver = false;
        m_bWin = false;
        m_bLoseByDeath = false;
        m_bDamageReached = false;
        m_bBattleStarted = false;
        m_bSummonPending = false;
    }
}
