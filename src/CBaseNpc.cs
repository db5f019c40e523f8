/*
 * Base of every fighter in a battle (hero, clone, mercenary, monster). Init stores the battle
 * scene, index, group and level, builds the stat card (InitCharacterCard), the AI (LoadAI) and
 * starts the model load (CreateNpc); LoadNpcCompleted sets the body up. Each Update runs the buffs,
 * the current skill action, the action state, the animator, HP/MP recovery and the overhead HP bar.
 * Commands (RunTo, UseSkill) move the NPC or start a skill: a skill pays its cost, starts its
 * cooldown, plays its action and, at its hit time, hits every enemy in its range and angle.
 * The skill upgrade rows in effect (the skill being cast and the passives) run their trigger
 * scripts, at ScriptOdds in 10000: on a cast (the cast skill's own), a miss, a hit dealt or taken,
 * a critical hit, a kill, birth and death.
 * Damage follows the attack and defence of the stat cards, with dodge, critical hits, damage
 * add/reduce, life steal and damage return; at 0 HP the NPC dies (NpcDead) and, after the dead
 * action, RemoveNpc runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBaseNpc
{
    // ---------------- 基本信息 ----------------
    protected BattleScene m_pBattleScene = null;
    /// <summary>
    /// Stored by Init along with the type id below; in this class the type id only shows up in the
    /// CreateNpc error text.
    /// </summary>
    protected uint m_uiIndex = 0;
    protected uint m_uiNpcType = 0;
    protected eNpcGroup m_eNpcGroup;
    protected eNpcSort m_eNpcSort;
    /// <summary>
    /// When not empty, this becomes the tag of the model's GameObject once the model has loaded.
    /// </summary>
    protected string m_strTag = string.Empty;
    /// <summary>
    /// Kept exactly as passed to Init, so it may be null.
    /// </summary>
    protected List<int> m_extraAIList = null;

    // ---------------- 模型 ----------------
    protected CObject m_pNpcObj = null;
    /// <summary>
    /// Passed as an int layer to the model's CObject and to each weapon CObject. It is never
    /// assigned in this class, so it keeps the enum's zero value unless a subclass sets it before
    /// CreateNpc.
    /// </summary>
    protected eGameLayer m_nLayer;
    protected Transform m_myTrans = null;
    //左右手武器(没有时为null)
    private CObject[] m_weaponObjs = new CObject[0];
    /// <summary>
    /// LoadNpcCompleted reads this once, so it has to be set through WeaponID before the model
    /// finishes loading.
    /// </summary>
    private uint m_uiWeaponID = 0;
    protected CharacterController m_characterController = null;
    private Collider m_npcCollider = null;
    private NavMeshAgent m_nma = null;
    private Animator m_animator = null;
    /// <summary>
    /// Wrapper built in BuildAnimator; until the controller has loaded it is null, and PlayAction
    /// then quietly plays nothing.
    /// </summary>
    private CAnimator m_pAnimator = null;
    protected CRagdoll m_pRagdoll = null;
    /// <summary>
    /// Uniform scale for the model; it also multiplies the CharacterController radius and height in
    /// SetCollider.
    /// </summary>
    protected float m_modelSize = 1f;
    /// <summary>
    /// Used by InRange as body half-width. It stays 0.5 unless SetCollider finds a
    /// CharacterController.
    /// </summary>
    private float m_fCharacterRadius = 0.5f;
    /// <summary>
    /// Taken from the skinned mesh bounds or the controller height; the overhead HP bar sits 0.3
    /// above this.
    /// </summary>
    private float m_fBodyHeight = 2f;
    private SkinnedMeshRenderer m_skinnedRenderer = null;
    /// <summary>
    /// The skinned renderer's shared materials as loaded; ResetMaterial puts them back on resurrect
    /// and release.
    /// </summary>
    private Material[] m_originMaterials = null;
    protected MeshRenderer[] m_mrs = null;
    /// <summary>
    /// Kept here so a value set before the animator exists is still applied when BuildAnimator
    /// runs.
    /// </summary>
    private bool m_bApplyRootMotion = false;
    /// <summary>
    /// GetPosition returns this until the model transform exists, so range checks work during
    /// loading.
    /// </summary>
    private Vector3 m_bornPosition = Vector3.zero;

    // ---------------- 属性 ----------------
    protected stCharacterCard m_pOriginCard;
    protected stCharacterCard m_pCard;
    private long m_lHp = 0;
    private int m_nMp = 0;
    /// <summary>
    /// Time of the last recovery tick; UpdateRecover runs at most once per second after this.
    /// </summary>
    private float m_fRecoverTime = 0f;
    protected List<CUnActiveSkill> m_unActiveSkillList = new List<CUnActiveSkill>();
    private List<CBuff> m_buffList = new List<CBuff>();
    //地图效果(属性 -> 增加值)
    private Dictionary<EnumAttr, double> m_mapAttrDict = new Dictionary<EnumAttr, double>();

    // ---------------- 移动 ----------------
    private float m_fWalkSpeed = 1.5f;
    /// <summary>
    /// Base run speed; MoveSpeed scales it by ATTR_SPEED, and GetMaxMoveSpeed caps the result at
    /// twice this value.
    /// </summary>
    private float m_fRunSpeed = 3f;
    protected bool m_bMove = true;
    protected bool m_bTurn = true;
    /// <summary>
    /// Blocks SimpleMove only; moving by NavMeshAgent is not affected.
    /// </summary>
    protected bool m_bStopSimpleMove = false;
    /// <summary>
    /// When false, or when there is no enabled agent, Move walks in a straight line through
    /// SimpleMove.
    /// </summary>
    private bool m_bPathFinding = true;
    private bool m_bHasDestination = false;
    /// <summary>
    /// Only meaningful while m_bHasDestination is true; Move steers toward it once per call.
    /// </summary>
    private Vector3 m_vDestination = Vector3.zero;

    // ---------------- 状态、AI、技能 ----------------
    protected CStateMgr m_stateMgr = null;
    protected CBaseAI m_pAI = null;
    /// <summary>
    /// Keyed by skill id. AddSkill also mirrors each learned skill into the AI's SkillDict under an
    /// int key.
    /// </summary>
    private Dictionary<uint, CInitiativeSkill> m_skillDict = new Dictionary<uint, CInitiativeSkill>();
    /// <summary>
    /// 0 means no configured normal attack; the DefaultSkillID getter fills it lazily.
    /// </summary>
    protected uint m_uiDefaultSkillID = 0;
    /// <summary>
    /// 2 until CountAttackRange reads the normal attack's range.
    /// </summary>
    private float m_fAttackRange = 2f;
    private CBaseNpc m_pCurrTarget = null;
    private List<CBaseNpc> m_targetList = new List<CBaseNpc>();
    //待释放的技能(进入攻击状态时释放)
    private uint m_uiPendingSkillID = 0;
    /// <summary>
    /// Set by the UseSkill command together with m_uiPendingSkillID, and read once by
    /// StartPendingSkill.
    /// </summary>
    private CBaseNpc m_pPendingTarget = null;
    //正在释放的技能
    private CInitiativeSkill m_pCastSkill = null;
    private CBaseNpc m_pCastTarget = null;
    /// <summary>
    /// Action start, length and hit time are in seconds from m_fActionStartTime, already divided by
    /// attack speed.
    /// </summary>
    private float m_fActionStartTime = 0f;
    private float m_fActionLength = 0f;
    private float m_fHitTime = 0f;
    private bool m_bHitDone = false;

    // ---------------- 死亡、血条 ----------------
    private bool m_bDead = false;
    private bool m_bRemoved = false;
    /// <summary>
    /// The panel and its elements arrive later, through the OnAddHpFrame callback, and stay null
    /// until then.
    /// </summary>
    private CPanel m_pHpPanel = null;
    private CProgressBar m_pHpBar = null;
    protected CLabel m_cdBloodName = null;

    /// <summary>
    /// Does no setup; everything is prepared in Init.
    /// </summary>
    public CBaseNpc()
    {
    }

    #region 初始化
    /// <summary>
    /// 初始化npc
    /// </summary>
    /// <returns>成功或失败</returns>
    public virtual bool Init(BattleScene battlescene, uint index, uint uiNpcID, eNpcGroup group, int nLevel, eNpcSort sort, Vector3 position, Quaternion rotation, string tag, List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        m_pBattleScene = battlescene;
        m_uiIndex = index;
        m_uiNpcType = uiNpcID;
        m_eNpcGroup = group;
        m_eNpcSort = sort;
        m_strTag = tag;
        m_extraAIList = ExtraAiList;
        m_bornPosition = position;

        // Runtime state only: cards, HP, speeds, weapon, normal attack and passives a subclass set
        // before this call are kept; the active skills come again from LoadAI.
        m_bDead = false;
        m_bRemoved = false;
        m_buffList.Clear();
        m_mapAttrDict.Clear();
        m_skillDict.Clear();
        m_pCastSkill = null;
        m_uiPendingSkillID = 0;
        m_pCurrTarget = null;
        m_targetList.Clear();
        m_bHasDestination = false;
        m_bMove = true;
        m_bTurn = true;
        m_bPathFinding = true;
        // Stamping the current time makes the first HP/MP recovery happen one second after Init,
        // not on the first frame.
        m_fRecoverTime = Time.time;

        // The state manager has to exist before CreateNpc, because LoadNpcCompleted enters Idle;
        // the card is built before the model because InitModel sets the agent speed from
        // MoveSpeed, which reads m_pCard.
        m_stateMgr = new CStateMgr(this);
        InitCharacterCard(nLevel);
        LoadAI();
        CreateNpc(position, rotation);
        // The base version always reports success; the model itself finishes loading later.
        return true;
    }

    /// <summary>
    /// 初始化属性卡(子类算出原始属性后调用UpdateCharacterCard)
    /// </summary>
    public virtual void InitCharacterCard(int wLevel)
    {
        // In the base class this only rebuilds m_pCard from whatever origin card is already set.
        UpdateCharacterCard();
    }

    protected virtual void LoadAI()
    {
        // AddSkill mirrors skills into the AI only while m_pAI exists, so skills added before this
        // point are not in the AI's SkillDict.
        m_pAI = new CBaseAI(this);
    }

    /// <summary>
    /// Without a model, m_myTrans stays null and Update returns at its first check, so such an NPC
    /// never acts.
    /// </summary>
    protected virtual void CreateNpc(Vector3 position, Quaternion rotation)
    {
        // The base NPC has no model row of its own; subclasses name the model path.
        MyLog.LogError("CBaseNpc.CreateNpc: no model for npc " + m_uiNpcType);
    }

    /// <summary>
    /// 加载模型(缓存池中的对象)，完成后LoadNpcCompleted
    /// </summary>
    protected void LoadModel(string path, eObjectType type, string name, Vector3 position, Quaternion rotation)
    {
        // LoadNpcCompleted is the load callback, and the layer is read from m_nLayer at this
        // moment.
        m_pNpcObj = new CObject(path, type, LoadNpcCompleted, (int)m_nLayer);
        m_pNpcObj.Name = name;
        m_pNpcObj.BornPosition = position;
        m_pNpcObj.BornRotation = rotation;
        // Name and born position/rotation are set before loading starts, so the object appears at
        // the spawn point.
        m_pNpcObj.LoadObject();
    }

    protected virtual void LoadNpcCompleted(GameObject o, params object[] args)
    {
        // A failed load leaves m_myTrans null, so the NPC never updates and GetPosition keeps
        // returning the born position.
        if (o == null)
        {
            return;
        }
        m_myTrans = o.transform;
        if (!string.IsNullOrEmpty(m_strTag))
        {
            o.tag = m_strTag;
        }
        // Scaling before InitModel means the world-space renderer bounds that InitModel measures
        // already include m_modelSize.
        o.transform.localScale = Vector3.one * m_modelSize;
        InitModel(o);
        // Weapons are attached after InitModel, to bones found under this transform.
        m_weaponObjs = LoadWeapons(m_uiWeaponID, m_myTrans, (int)m_nLayer);
        if (HasHpFrame())
        {
            // The HP frame is requested asynchronously; OnAddHpFrame gets the panel once it is
            // ready.
            SingletonObject<HpFrameMediator>.GetInst().AddHpFrame(OnAddHpFrame, GetNpcSortType());
        }
        // Idle is forced with re-entry. If the animator isn't built yet, BuildAnimator plays it
        // again later.
        EnterState(eActionState.Idle, true);
    }

    protected virtual void InitModel(GameObject o)
    {
        SkinnedMeshRenderer[] skins = o.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        // Only the first skinned mesh renderer counts for body height and for material restore.
        m_skinnedRenderer = skins.Length > 0 ? skins[0] : null;
        m_originMaterials = m_skinnedRenderer != null ? m_skinnedRenderer.sharedMaterials : null;
        // World bounds height is used when it is positive; otherwise the height falls back to 2
        // units times the scale, for example 3 at scale 1.5.
        if (m_skinnedRenderer != null && m_skinnedRenderer.bounds.size.y > 0f)
        {
            m_fBodyHeight = m_skinnedRenderer.bounds.size.y;
        }
        else
        {
            m_fBodyHeight = 2f * m_modelSize;
        }

        CharacterController ctrl = o.GetComponent<CharacterController>();
        if (ctrl != null)
        {
            // A CharacterController on the root overrides the radius and, if it has a positive
            // height, the body height measured above.
            SetCollider(ctrl, 0f);
        }
        else
        {
            // Without a controller, any other collider is kept only so it can be switched off on
            // death; the radius stays at its default.
            m_npcCollider = o.GetComponent<Collider>();
        }

        m_nma = AddNavAgent(o);
        // The agent starts at the attribute-scaled run speed; Move later sets it per call.
        m_nma.speed = MoveSpeed;
    }

    /// <summary>
    /// 模型的寻路(没有时加上)：无半径、立刻转向，清空路径
    /// </summary>
    public static NavMeshAgent AddNavAgent(GameObject o)
    {
        NavMeshAgent nma = o.GetComponent<NavMeshAgent>();
        if (nma == null)
        {
            nma = o.AddComponent<NavMeshAgent>();
        }
        // Radius 0 keeps agent avoidance from pushing NPCs apart. Acceleration 360 and an angular
        // speed of 720 degrees per second make starts and turns almost instant.
        nma.radius = 0f;
        nma.acceleration = 360f;
        nma.angularSpeed = 720f;
        nma.enabled = true;
        // Clears any path left on an object taken again from the pool.
        nma.ResetPath();
        return nma;
    }

    protected virtual void BuildAnimator(Animator animator)
    {
        m_animator = animator;
        // Applies a root motion setting that may have been changed before the animator existed.
        m_animator.applyRootMotion = m_bApplyRootMotion;
        m_animator.enabled = true;
        m_pAnimator = new CAnimator(animator);
        // The idle or run action entered before the animator existed is played now.
        eActionState state = GetCurrActState();
        if (state == eActionState.Idle || state == eActionState.Run)
        {
            EnterState(state, true);
        }
    }

    /// <summary>
    /// 动作控制器加载完成
    /// </summary>
    protected void LoadAcnimatorCtrl(string interim, Object asset)
    {
        // If the model hasn't loaded yet, the controller is dropped and no animator is built for
        // this NPC.
        Animator animator = m_myTrans == null ? null : SetAnimatorCtrl(m_myTrans, interim, asset);
        if (animator != null)
        {
            BuildAnimator(animator);
        }
    }

    /// <summary>
    /// 把加载的动作控制器(带Animator的资源)放到模型的Animator上(没有时加上)；资源没有控制器时为null
    /// </summary>
    public static Animator SetAnimatorCtrl(Transform model, string interim, Object asset)
    {
        GameObject go = asset as GameObject;
        Animator source = go != null ? go.GetComponent<Animator>() : null;
        if (source == null)
        {
            MyLog.LogError(" can not find animator source: " + interim);
            return null;
        }
        Animator animator = model.GetComponent<Animator>();
        if (animator == null)
        {
            animator = model.gameObject.AddComponent<Animator>();
        }
        // Only the runtime controller is taken from the asset; the model keeps its own Animator
        // component and its settings.
        animator.runtimeAnimatorController = source.runtimeAnimatorController;
        return animator;
    }

    protected void SetCollider(Collider collider, float fRadiusAdd)
    {
        m_npcCollider = collider;
        CharacterController ctrl = collider as CharacterController;
        if (ctrl != null)
        {
            // Example: controller radius 0.4, scale 1.5 and fRadiusAdd 0.2 give 0.8.
            m_fCharacterRadius = ctrl.radius * m_modelSize + fRadiusAdd;
            if (ctrl.height > 0f)
            {
                // Height 2 at scale 1.5 gives a body height of 3; a zero height keeps the value
                // from the renderer bounds.
                m_fBodyHeight = ctrl.height * m_modelSize;
            }
        }
    }

    /// <summary>
    /// Must be set before the model finishes loading; changing it afterwards doesn't reload the
    /// weapons.
    /// </summary>
    protected uint WeaponID
    {
        get { return m_uiWeaponID; }
        set { m_uiWeaponID = value; }
    }

    /// <summary>
    /// 手上的武器模型(加载完成前为null)
    /// </summary>
    protected GameObject m_leftWeapon
    {
        get { return GetWeapon(0); }
    }

    protected GameObject m_rightWeapon
    {
        get { return GetWeapon(1); }
    }

    private GameObject GetWeapon(int hand)
    {
        // Returns null for a hand with no slot, an empty slot, or a weapon whose object isn't
        // available.
        return hand < m_weaponObjs.Length && m_weaponObjs[hand] != null ? m_weaponObjs[hand].gameCObject : null;
    }

    /// <summary>
    /// 加载装备的武器模型到模型手上：左手(骨骼"Bip01 Prop2")、右手("Bip01 Prop1")，路径"0"为该手没有武器；
    /// 返回两只手的武器(没有时为null)
    /// </summary>
    public static CObject[] LoadWeapons(uint weaponID, Transform model, int layer)
    {
        string[] bones = new string[] { "Bip01 Prop2", "Bip01 Prop1" };
        CObject[] weapons = new CObject[bones.Length];
        EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(weaponID);
        // With no equipment row or no model loader, the path list is empty and no weapon is
        // created.
        List<string> paths = equip != null && equip.ModelLoader != null ? equip.ModelLoader.ModelPath : new List<string>();
        // Only the first two paths are used. If there is only one path, the right-hand slot stays
        // null.
        for (int i = 0; i < weapons.Length && i < paths.Count; i++)
        {
            if (paths[i].Equals("0"))
            {
                continue;
            }
            // The bone is copied into a local on each pass, so each load callback attaches to its
            // own hand instead of sharing the loop variable.
            string bone = bones[i];
            weapons[i] = new CObject(paths[i], eObjectType.Weapon, delegate(GameObject o, object[] args)
            {
                // The weapon may finish loading after the model is gone; it is then left
                // unattached.
                if (o == null || model == null)
                {
                    return;
                }
                // Zeroing the local transform puts the weapon exactly at the bone pivot, with the
                // bone's rotation and scale.
                o.transform.parent = Common.GetBone(model, bone);
                o.transform.localPosition = Vector3.zero;
                o.transform.localRotation = Quaternion.identity;
                o.transform.localScale = Vector3.one;
            }, layer);
            weapons[i].LoadObject();
        }
        return weapons;
    }

    public static void ReleaseWeapons(CObject[] weapons, eObjectDestroyType type)
    {
        foreach (CObject weapon in weapons)
        {
            // Slots that were skipped ("0" paths) are null and are passed over.
            if (weapon != null)
            {
                weapon.DestroyGameObject(type);
            }
        }
    }

    /// <summary>
    /// 出生脚本(被动技能的BornScriptID)
    /// </summary>
    protected void BornScript()
    {
        // With no target, the scripts act on the NPC itself. Besides the passives, a skill being
        // cast at that moment also runs its BornScriptID.
        RequestSkillScripts(content => content.BornScriptID, null, 0f);
    }

    /// <summary>
    /// 触发脚本：正在释放的技能和被动技能的一个触发列表(pTarget为null时作用于自己)
    /// </summary>
    private void RequestSkillScripts(System.Func<SkillUpContent, List<int>> trigger, CBaseNpc pTarget, float damage)
    {
        // The cast skill's row is tried first, then each passive, and each row makes its own
        // ScriptOdds roll.
        CSkillupInfo info = m_pCastSkill != null ? m_pCastSkill.GetSkillUpInfo() : null;
        if (info != null && info.skilluploader != null)
        {
            RequestScripts(info.skilluploader, trigger(info.skilluploader), pTarget, damage);
        }
        // A copy is iterated so that a script adding or removing a passive during the loop doesn't
        // break the enumeration.
        foreach (CUnActiveSkill skill in new List<CUnActiveSkill>(m_unActiveSkillList))
        {
            RequestScripts(skill.GetSkillUpContent(), trigger(skill.GetSkillUpContent()), pTarget, damage);
        }
    }

    /// <summary>
    /// 一个技能的脚本，按ScriptOdds(万分比)触发
    /// </summary>
    private void RequestScripts(SkillUpContent content, List<int> scripts, CBaseNpc pTarget, float damage)
    {
        // One roll per row, not per script. With ScriptOdds 2500, Random.Range(0, 10000) gives
        // 0..9999 and fires below 2500, a 25% chance; 10000 or more always fires, and 0 never
        // does.
        if (scripts == null || scripts.Count == 0 || Random.Range(0, 10000) >= content.ScriptOdds)
        {
            return;
        }
        foreach (int scriptID in scripts)
        {
            // An id of 0 is an empty slot in the list and is skipped.
            if (scriptID != 0)
            {
                // This NPC is passed as the caster and again as the last argument, with the row's
                // Key and the damage that triggered the script.
                ScriptManager.RequestScript((uint)scriptID, this, pTarget, 0, (uint)content.Key, damage, this);
            }
        }
    }
    #endregion

    #region 基本信息
    public BattleScene CurrBattleScene
    {
        get { return m_pBattleScene; }
    }

    public eNpcGroup NpcGroup
    {
        get { return m_eNpcGroup; }
    }

    public Vector3 GetPosition()
    {
        if (m_myTrans == null)
        {
            // Before the model loads, the born position stands in, so range and angle checks still
            // have a point to use.
            return m_bornPosition;
        }
        return m_myTrans.position;
    }

    /// <summary>
    /// 模型的Transform，模型加载完成前为null
    /// </summary>
    public Transform GetTransform()
    {
        return m_myTrans;
    }

    public float CharacterRadius
    {
        get { return m_fCharacterRadius; }
    }

    public float FBodyHeight
    {
        get { return m_fBodyHeight; }
    }

    public SkinnedMeshRenderer SkinnedRenderer
    {
        get { return m_skinnedRenderer; }
    }

    public Collider NpcCollider
    {
        get { return m_npcCollider; }
    }

    public CBaseAI AI
    {
        get { return m_pAI; }
    }

    public CBaseNpc CurrTarget
    {
        get { return m_pCurrTarget; }
        set { m_pCurrTarget = value; }
    }

    public List<CBaseNpc> TargetList
    {
        get { return m_targetList; }
    }

    public List<CUnActiveSkill> UnActiveSkillList
    {
        get { return m_unActiveSkillList; }
    }

    public virtual string GetName()
    {
        return string.Empty;
    }

    public virtual eNpcSortType GetNpcSortType()
    {
        return eNpcSortType.NormalMonster;
    }

    /// <summary>
    /// 动作状态速度(走、跑动画对应的移动速度)
    /// </summary>
    public virtual List<float> GetAniMoveSpeed()
    {
        return new List<float>() { m_fWalkSpeed, m_fRunSpeed };
    }

    public virtual float GetMaxMoveSpeed()
    {
        return m_fRunSpeed * 2f;
    }

    /// <summary>
    /// 能否被杀死(否时血量最低为1)
    /// </summary>
    public virtual bool IsKill()
    {
        return !IsPassiveImmune(eImmune.Dead);
    }

    /// <summary>
    /// 受击时是否进入受击硬直
    /// </summary>
    public virtual bool IsHitDown()
    {
        return m_eNpcGroup == eNpcGroup.Evil;
    }

    /// <summary>
    /// 死亡时是否击飞(布娃娃)
    /// </summary>
    public virtual bool IsBeatFly()
    {
        return m_eNpcGroup == eNpcGroup.Evil;
    }

    public virtual int GetDeadActID()
    {
        return 0;
    }

    protected virtual bool HasHpFrame()
    {
        return true;
    }

    public static bool InRange(float fRange, CBaseNpc pNpc, CBaseNpc pTarget)
    {
        if (pNpc == null || pTarget == null)
        {
            return false;
        }
        // Measured between the bodies' edges: 10 apart with radii 0.5 and 0.5 is 9.
        float fDistance = Common.Get2DVecter3Length(pNpc.GetPosition(), pTarget.GetPosition());
        // Distance is measured in 2D, so height is ignored; overlapping bodies give a negative gap
        // and always count as in range.
        return fDistance - pNpc.CharacterRadius - pTarget.CharacterRadius <= fRange;
    }

    public void CreateParticle(uint uiParticleID)
    {
        // Effects can't be bound before the model exists, so the request is dropped.
        if (m_myTrans == null)
        {
            return;
        }
        SingletonObject<CParticleManager>.GetInst().CreateBindEffect(uiParticleID, m_myTrans.gameObject, true);
    }
    #endregion

    #region 属性
    public long GetHp()
    {
        return m_lHp;
    }

    public long GetMaxHp()
    {
        // The double attribute is truncated toward zero.
        return (long)(double)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP);
    }

    public int GetMp()
    {
        return m_nMp;
    }

    public int GetMaxMp()
    {
        return (int)(double)m_pCard.GetAttr(EnumAttr.ATTR_MAXMP);
    }

    public void SetHp(long hp)
    {
        // Clamped to 0..max HP; if max HP is 0, HP becomes 0. Reaching 0 here makes IsDead true
        // but doesn't run NpcDead; only ReduceHp does that.
        m_lHp = System.Math.Max(0, System.Math.Min(hp, GetMaxHp()));
        RrefeshHPComponent();
    }

    public void SetMp(int mp)
    {
        m_nMp = System.Math.Max(0, System.Math.Min(mp, GetMaxMp()));
        RrefeshHPComponent();
    }

    /// <summary>
    /// 加血
    /// </summary>
    /// <param name="bShowWord">是否显示治疗飘字</param>
    public void AddHp(long hp, bool bShowWord = true, CBaseNpc pSource = null, bool bCritical = false)
    {
        // A dead NPC can't be healed. Resurrect restores HP directly instead.
        if (IsDead() || hp == 0)
        {
            return;
        }
        long oldHp = m_lHp;
        SetHp(m_lHp + hp);
        // Only the gain actually applied after clamping is shown: at 950/1000, adding 200 shows
        // 50, and at full HP nothing is shown.
        long added = m_lHp - oldHp;
        if (bShowWord && added > 0)
        {
            FlywordMediator flyword = SingletonObject<FlywordMediator>.GetInst();
            if (flyword.IsOpen)
            {
                flyword.CreateFlyword(added, bCritical, this);
            }
        }
    }

    public void AddMp(int mp)
    {
        if (IsDead())
        {
            return;
        }
        // Unlike AddHp, a zero amount still refreshes the HP bar; the value is clamped to 0..max
        // MP.
        SetMp(m_nMp + mp);
    }

    public bool IsDead()
    {
        return m_bDead || m_lHp <= 0;
    }

    public virtual void RrefeshHPComponent()
    {
        if (m_pHpBar != null)
        {
            long maxHp = GetMaxHp();
            // Example: 250 of 1000 sets the bar to 0.25; a max of 0 shows an empty bar instead of
            // dividing by zero.
            m_pHpBar.SetValue(maxHp > 0 ? (float)m_lHp / maxHp : 0f);
        }
    }

    /// <summary>
    /// 由原始属性卡加上地图效果和buff得到当前属性卡
    /// </summary>
    protected void UpdateCharacterCard()
    {
        // The order is fixed: origin stats, then the additive map effects, then each buff in the
        // order it was added. Each buff also receives the origin card.
        stCharacterCard card = m_pOriginCard;
        foreach (KeyValuePair<EnumAttr, double> kvp in m_mapAttrDict)
        {
            card.SetAttr(kvp.Key, (double)card.GetAttr(kvp.Key) + kvp.Value);
        }
        foreach (CBuff buff in m_buffList)
        {
            buff.ApplyTo(ref card, m_pOriginCard);
        }
        m_pCard = card;
        if (m_nma != null)
        {
            // Movement speed may have changed, so the agent picks it up at once.
            m_nma.speed = MoveSpeed;
        }
    }

    /// <summary>
    /// 重新计算buff属性，血量、蓝量不超过新的上限
    /// </summary>
    public void UpdateBuffAttr()
    {
        UpdateCharacterCard();
        // HP is not scaled, only clamped: 800 of 1000 becomes 600 when max HP drops to 600, and
        // stays 800 when max HP rises.
        SetHp(m_lHp);
        SetMp(m_nMp);
    }

    /// <summary>
    /// 计算地图效果(幻境地图)对某一作用对象的属性加成
    /// </summary>
    protected void UpdateMapAttr(int objType)
    {
        // Cleared first so that repeated calls rebuild the effects instead of stacking them;
        // outside a PhypleMap battle no effect stays.
        m_mapAttrDict.Clear();
        if (m_pBattleScene == null || m_pBattleScene.BattleType != eBattleType.PhypleMap)
        {
            return;
        }
        Dictionary<int, double> mapData = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData;
        if (mapData == null)
        {
            return;
        }
        foreach (KeyValuePair<int, double> item in mapData)
        {
            MapBuffContent content = HolderManager.m_MapBuffHolder.GetStaticInfo(item.Key);
            // Only rows aimed at the given object type apply to this NPC.
            if (content == null || content.ObjType != objType)
            {
                continue;
            }
            // Values are per 10000 (the HUD shows value / 100 as a percent); debuffs subtract.
            double value = item.Value / 10000.0;
            // BuffOrDebuff 1 turns the row into a penalty.
            if (content.BuffOrDebuff == 1)
            {
                value = -value;
            }
            EnumAttr attr;
            bool bPercent;
            if (!GetMapAttr((eMapAttr)content.AttrType, out attr, out bPercent))
            {
                // A row whose attribute is a skill upgrade grants that passive once; the
                // HasUnActiveSkill check stops repeated calls from adding duplicates, and the
                // passive is not taken away by later calls.
                if ((eMapAttr)content.AttrType == eMapAttr.SkillUpID && content.AttrArgs.Count > 0)
                {
                    SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(content.AttrArgs[0]);
                    if (skillUp != null && !HasUnActiveSkill(skillUp.Key))
                    {
                        AddUnActiveSkill(skillUp);
                    }
                }
                continue;
            }
            if (bPercent)
            {
                // Percent attributes scale by the origin value: 500 gives 0.05, and with an origin
                // MaxHp of 2000 that adds 100. Flat rates add 0.05 directly, for example to dodge
                // rate.
                value *= (double)m_pOriginCard.GetAttr(attr);
            }
            double old = 0;
            m_mapAttrDict.TryGetValue(attr, out old);
            // Several rows for the same attribute add up.
            m_mapAttrDict[attr] = old + value;
        }
    }

    private static bool GetMapAttr(eMapAttr mapAttr, out EnumAttr attr, out bool bPercent)
    {
        // The first group is scaled by the origin stat in UpdateMapAttr, and the second group is
        // added as flat rates; the attr value returned with false has no meaning.
        bPercent = true;
        attr = EnumAttr.ATTR_MAXHP;
        switch (mapAttr)
        {
            case eMapAttr.MaxHp: attr = EnumAttr.ATTR_MAXHP; return true;
            case eMapAttr.MaxMp: attr = EnumAttr.ATTR_MAXMP; return true;
            case eMapAttr.Attack: attr = EnumAttr.ATTR_ATTACK; return true;
            case eMapAttr.Armor: attr = EnumAttr.ATTR_DEFENSE; return true;
            case eMapAttr.MoveSpeed: attr = EnumAttr.ATTR_SPEED; return true;
            case eMapAttr.AttackSpeed: attr = EnumAttr.ATTR_ATTACKSPEED; return true;
            case eMapAttr.HpRecover: attr = EnumAttr.ATTR_HPRECOVER_VALUE; return true;
            case eMapAttr.MpRecover: attr = EnumAttr.ATTR_MPRECOVER_VALUE; return true;
            case eMapAttr.Luck: attr = EnumAttr.ATTR_LUCK; return true;
        }
        bPercent = false;
        switch (mapAttr)
        {
            case eMapAttr.HitRate: attr = EnumAttr.ATTR_HITRATE; return true;
            case eMapAttr.DodgeRate: attr = EnumAttr.ATTR_DODGERATE; return true;
            case eMapAttr.BingoRate: attr = EnumAttr.ATTR_CRITRATE; return true;
            case eMapAttr.BingoDamage: attr = EnumAttr.ATTR_CRITHURT; return true;
            case eMapAttr.DamageReduce: attr = EnumAttr.ATTR_HURTREDUCE; return true;
            case eMapAttr.DamageAdd: attr = EnumAttr.ATTR_HURTADD; return true;
            case eMapAttr.SuckBlood: attr = EnumAttr.ATTR_SUCKBLOOD; return true;
            case eMapAttr.DamageReflex: attr = EnumAttr.ATTR_DAMAGERETURN; return true;
            case eMapAttr.CDReduce: attr = EnumAttr.ATTR_CD_REDUCE; return true;
        }
        return false;
    }

    /// <summary>
    /// 读属性卡的值
    /// </summary>
    protected double GetAttr(EnumAttr attr)
    {
        return (double)m_pCard.GetAttr(attr);
    }

    /// <summary>
    /// 有上限的比率属性：上限为0时用默认上限
    /// </summary>
    private double GetRate(EnumAttr attr, EnumAttr maxAttr, double defaultMax)
    {
        // Example: dodge 0.5 with a configured cap of 0 uses the default cap 0.3 and returns 0.3;
        // negative values come back as 0.
        double value = GetAttr(attr);
        double max = GetAttr(maxAttr);
        if (max <= 0)
        {
            max = defaultMax;
        }
        return Mathf.Clamp((float)value, 0f, (float)max);
    }
    #endregion

    #region 被动技能、buff
    public void AddUnActiveSkill(SkillUpContent content, int nLevel = 1)
    {
        if (content == null)
        {
            return;
        }
        // Duplicates are allowed here; RemoveUnActiveSkill removes every entry with the id it is
        // given.
        m_unActiveSkillList.Add(new CUnActiveSkill(content, nLevel));
    }

    public void RemoveUnActiveSkill(int skillUpID)
    {
        m_unActiveSkillList.RemoveAll(skill => skill.GetSkillUpID() == (uint)skillUpID);
    }

    protected bool HasUnActiveSkill(int skillUpID)
    {
        foreach (CUnActiveSkill skill in m_unActiveSkillList)
        {
            if (skill.GetSkillUpID() == (uint)skillUpID)
            {
                return true;
            }
        }
        return false;
    }

    protected enum eImmune
    {
        Stun,
        Reflex,
        SecondDamage,
        Dead,
        MoveLimit,
        Bingo,
        SuckBlood,
    }

    /// <summary>
    /// 被动技能带来的免疫
    /// </summary>
    protected bool IsPassiveImmune(eImmune type)
    {
        // One passive with a non-zero flag for the asked immunity is enough.
        foreach (CUnActiveSkill skill in m_unActiveSkillList)
        {
            SkillUpContent content = skill.GetSkillUpContent();
            byte value = 0;
            switch (type)
            {
                case eImmune.Stun: value = content.StunImmune; break;
                case eImmune.Reflex: value = content.ReflexImmune; break;
                case eImmune.SecondDamage: value = content.SecondDamageImmune; break;
                case eImmune.Dead: value = content.DeadImmune; break;
                case eImmune.MoveLimit: value = content.MoveLimitImmune; break;
                case eImmune.Bingo: value = content.BingoImmune; break;
                case eImmune.SuckBlood: value = content.SuckBloodImmune; break;
            }
            if (value != 0)
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool IsCanStun()
    {
        return !IsPassiveImmune(eImmune.Stun);
    }

    public virtual bool IsSecondDamageImmune()
    {
        return IsPassiveImmune(eImmune.SecondDamage);
    }

    public virtual bool IsMoveLimitImmune()
    {
        return IsPassiveImmune(eImmune.MoveLimit);
    }

    public virtual bool IsDamageReflexImmune()
    {
        return IsPassiveImmune(eImmune.Reflex);
    }

    public virtual bool IsSuckBloodImmune()
    {
        return IsPassiveImmune(eImmune.SuckBlood);
    }

    /// <summary>
    /// 加buff；同一buff再加时重新计时
    /// </summary>
    public void AddBuff(uint uiBuffID, CBaseNpc pCaster = null)
    {
        BuffContent content = HolderManager.m_BuffHolder.GetStaticInfo(uiBuffID);
        if (content == null)
        {
            return;
        }
        // Re-adding a buff that is already present only restarts it and doesn't rebuild the card,
        // because its effect is already included.
        foreach (CBuff buff in m_buffList)
        {
            if (buff.BuffID == uiBuffID)
            {
                buff.Restart(pCaster);
                return;
            }
        }
        m_buffList.Add(new CBuff(content, pCaster));
        UpdateBuffAttr();
    }

    private void UpdateBuff()
    {
        // The card is rebuilt only in a frame where at least one buff expired.
        if (m_buffList.RemoveAll(buff => buff.IsExpired()) > 0)
        {
            UpdateBuffAttr();
        }
    }
    #endregion

    #region 状态
    public bool EnterState(eActionState state, bool bReEnter = false)
    {
        if (m_stateMgr == null)
        {
            return false;
        }
        // With re-entry set, a state can restart while it is already current; the manager decides
        // the outcome.
        return m_stateMgr.EnterState(state, bReEnter);
    }

    public void LeaveState(eActionState state)
    {
        if (m_stateMgr != null)
        {
            m_stateMgr.LeaveState(state);
        }
    }

    public CStateMgr GetStateMgr()
    {
        return m_stateMgr;
    }

    public CBaseState GetCurrState()
    {
        return m_stateMgr == null ? null : m_stateMgr.GetCurrState();
    }

    public eActionState GetCurrActState()
    {
        return m_stateMgr == null ? eActionState.Idle : m_stateMgr.GetCurrActState();
    }

    /// <summary>
    /// 没有在做动作(技能、翻滚、受击、死亡、被嘲讽)
    /// </summary>
    public bool NotInAction()
    {
        // While a skill is being cast, the NPC counts as busy whatever its action state.
        if (m_pCastSkill != null)
        {
            return false;
        }
        eActionState state = GetCurrActState();
        return state != eActionState.Roll && state != eActionState.BeHit && state != eActionState.Dead && state != eActionState.BeTauntState;
    }

    public void PlayAction(eActionState state, float fSpeed, bool bReplay, float fFadeTime)
    {
        string name = stStateData.GetActionName(state);
        if (state == eActionState.Dead && GetDeadActID() > 0)
        {
            // The dead action's id is added as digits to the name, so an id of 2 plays the base
            // dead action name followed by "2".
            name = name + GetDeadActID();
        }
        PlayAction(name, fSpeed, bReplay, fFadeTime);
    }

    private void PlayAction(string name, float fSpeed, bool bReplay, float fFadeTime)
    {
        if (m_pAnimator != null)
        {
            m_pAnimator.PlayAction(name, fSpeed, bReplay, null, fFadeTime);
        }
    }

    /// <summary>
    /// 当前动作的时长(技能动作)；没有动作时为-1
    /// </summary>
    public float GetActionTime()
    {
        if (m_pCastSkill != null)
        {
            // During a cast this is the length already divided by attack speed, not the animator
            // clip length.
            return m_fActionLength;
        }
        if (m_pAnimator != null)
        {
            return m_pAnimator.GetActionLength();
        }
        return -1f;
    }

    public bool ApplyRootMotion
    {
        get { return m_bApplyRootMotion; }
        set
        {
            m_bApplyRootMotion = value;
            if (m_animator != null)
            {
                m_animator.applyRootMotion = value;
            }
        }
    }
    #endregion

    #region 移动
    protected void SetOrigionSpeed(float fWalkSpeed, float fRunSpeed)
    {
        m_fWalkSpeed = fWalkSpeed;
        // Only the base speeds change; the agent gets the new speed on the next
        // UpdateCharacterCard or Move.
        m_fRunSpeed = fRunSpeed;
    }

    /// <summary>
    /// 跑动速度 = 基础速度 × 移速属性，不超过最大速度
    /// </summary>
    public float MoveSpeed
    {
        get
        {
            double rate = GetAttr(EnumAttr.ATTR_SPEED);
            if (rate <= 0)
            {
                // A missing or non-positive speed attribute counts as 1.
                rate = 1;
            }
            // Example: run speed 3 with rate 1.5 gives 4.5; a rate of 3 would give 9 but is capped
            // at 6, twice the run speed.
            return Mathf.Min((float)(m_fRunSpeed * rate), GetMaxMoveSpeed());
        }
    }

    public virtual bool CanMove
    {
        get { return m_bMove; }
        set { m_bMove = value; }
    }

    public virtual bool CanTurn
    {
        get { return m_bTurn; }
        set { m_bTurn = value; }
    }

    public float AttackRange
    {
        get { return m_fAttackRange; }
    }

    public void EnablePathFinding(bool bEnable)
    {
        m_bPathFinding = bEnable;
        if (!bEnable && m_nma != null)
        {
            // The path is cleared so the agent doesn't keep following it while Move walks by
            // SimpleMove.
            m_nma.ResetPath();
        }
    }

    /// <summary>
    /// 不寻路时的直线移动(每秒speed)
    /// </summary>
    public virtual void SimpleMove(Vector3 dir, float speed)
    {
        if (m_myTrans == null || m_bStopSimpleMove)
        {
            return;
        }
        // Moves the transform directly at speed per second, with no collision or NavMesh checks.
        m_myTrans.position += dir.normalized * speed * Time.deltaTime;
    }

    /// <summary>
    /// 朝目的地移动一帧
    /// </summary>
    /// <param name="bIdleOnReach">到达后进入待机</param>
    /// <param name="bTurn">移动时转向移动方向</param>
    /// <param name="fStopDistance">离目的地多近算到达</param>
    public void Move(float fSpeed, bool bIdleOnReach, bool bTurn, float fStopDistance)
    {
        if (m_myTrans == null || !m_bHasDestination)
        {
            return;
        }
        Vector3 dir = m_vDestination - m_myTrans.position;
        // Only horizontal distance counts, so a destination above or below still counts as
        // reached.
        dir.y = 0f;
        // 0.1 of slack is added: with a stop distance of 1, the NPC arrives at 1.1 or less, which
        // clears the destination.
        if (dir.magnitude <= fStopDistance + 0.1f)
        {
            StopMove();
            if (bIdleOnReach)
            {
                EnterState(eActionState.Idle);
            }
            return;
        }
        if (!CanMove)
        {
            // The path is stopped but the destination kept, so movement can go on once CanMove is
            // true again.
            StopNav();
            return;
        }
        if (m_bPathFinding && m_nma != null && m_nma.enabled)
        {
            m_nma.speed = fSpeed;
            m_nma.stoppingDistance = fStopDistance;
            m_nma.updateRotation = bTurn && CanTurn;
            // The destination and speed are pushed to the agent on every call, so a moved target
            // or a speed change is followed at once.
            m_nma.SetDestination(m_vDestination);
            m_nma.Resume();
        }
        else
        {
            if (bTurn && CanTurn)
            {
                UpdateTurn(dir, true);
            }
            SimpleMove(dir, fSpeed);
        }
    }

    protected void SetDestination(Vector3 position)
    {
        m_vDestination = position;
        // Only stored here; the NPC moves when Move is called, for example by the run state.
        m_bHasDestination = true;
    }

    public void StopMove()
    {
        m_bHasDestination = false;
        StopNav();
    }

    private void StopNav()
    {
        if (m_nma != null && m_nma.enabled)
        {
            m_nma.ResetPath();
        }
    }

    /// <summary>
    /// 转向
    /// </summary>
    /// <param name="bImmediately">立刻转向(否则由移动时的寻路转向)</param>
    public void UpdateTurn(Vector3 dir, bool bImmediately)
    {
        if (m_myTrans == null || !CanTurn)
        {
            return;
        }
        dir.y = 0f;
        // A near-zero direction is ignored, because LookRotation has no heading for it.
        if (dir.sqrMagnitude < 0.0001f)
        {
            return;
        }
        if (bImmediately)
        {
            m_myTrans.rotation = Quaternion.LookRotation(dir);
        }
        else
        {
            // The gradual turn is limited to 720 degrees per second.
            m_myTrans.rotation = Quaternion.RotateTowards(m_myTrans.rotation, Quaternion.LookRotation(dir), 720f * Time.deltaTime);
        }
    }
    #endregion

    #region 技能
    public uint DefaultSkillID
    {
        get
        {
            // The lookup runs only while no id is set. The pick then sticks, with ties going to
            // the first skill in dictionary order; an empty dictionary leaves it at 0.
            if (m_uiDefaultSkillID == 0)
            {
                // Without a configured normal attack, the skill with the shortest cooldown is used.
                float minCD = float.MaxValue;
                foreach (KeyValuePair<uint, CInitiativeSkill> kvp in m_skillDict)
                {
                    SkillContent content = kvp.Value.GetSkillInfo();
                    if (content.CD < minCD)
                    {
                        minCD = content.CD;
                        m_uiDefaultSkillID = kvp.Key;
                    }
                }
            }
            // The result comes from GetNormalSkillID, which a subclass can override to return a
            // combo step instead of the default.
            return GetNormalSkillID();
        }
    }

    /// <summary>
    /// 下一次普攻用的技能(连招时为连招中的技能)
    /// </summary>
    protected virtual uint GetNormalSkillID()
    {
        return m_uiDefaultSkillID;
    }

    public void AddSkill(uint uiSkillID, CSkillupInfo skillInfo)
    {
        SkillContent content = HolderManager.m_SkillHolder.GetStaticInfo(uiSkillID);
        if (content == null)
        {
            return;
        }
        // An unknown id is ignored; an id already present gets a new skill object, which resets
        // its cooldown. The AI entry is added only if it was missing.
        m_skillDict[uiSkillID] = new CInitiativeSkill(content, skillInfo);
        if (m_pAI != null && !m_pAI.SkillDict.ContainsKey((int)uiSkillID))
        {
            m_pAI.SkillDict.Add((int)uiSkillID, skillInfo);
        }
    }

    public void RemoveSkill(uint uiSkillID)
    {
        m_skillDict.Remove(uiSkillID);
        if (m_pAI != null)
        {
            m_pAI.SkillDict.Remove((int)uiSkillID);
        }
    }

    public void SetSkillLevel(uint uiSkillID, int nLevel)
    {
        CInitiativeSkill skill = null;
        // Does nothing for an unknown skill or a skill without upgrade info.
        if (m_skillDict.TryGetValue(uiSkillID, out skill) && skill.GetSkillUpInfo() != null)
        {
            skill.GetSkillUpInfo().Level = nLevel;
        }
    }

    protected CInitiativeSkill GetSkill(uint uiSkillID)
    {
        CInitiativeSkill skill = null;
        if (!m_skillDict.TryGetValue(uiSkillID, out skill))
        {
            // Follow-up skills of a combo are used without being learned.
            SkillContent content = HolderManager.m_SkillHolder.GetStaticInfo(uiSkillID);
            if (content == null)
            {
                return null;
            }
            // Built without upgrade info, so it has no cost and no scripts. It is cached, which
            // keeps its cooldown and makes it appear in GetSkillList and in the default-skill
            // lookup.
            skill = new CInitiativeSkill(content, null);
            m_skillDict.Add(uiSkillID, skill);
        }
        return skill;
    }

    protected List<CInitiativeSkill> GetSkillList()
    {
        // A copy, so callers can't change the dictionary.
        return new List<CInitiativeSkill>(m_skillDict.Values);
    }

    /// <summary>
    /// 普攻的攻击距离
    /// </summary>
    public void CountAttackRange()
    {
        m_fAttackRange = GetSkillRange(DefaultSkillID);
    }

    public float GetSkillRange(uint uiSkillID)
    {
        SkillContent content = HolderManager.m_SkillHolder.GetStaticInfo(uiSkillID);
        // JudgeArgs[1] is the range; with fewer than two args or no skill row, the range is 2.
        if (content == null || content.JudgeArgs == null || content.JudgeArgs.Count < 2)
        {
            return 2f;
        }
        return content.JudgeArgs[1];
    }

    public bool IsInSkillRange(uint uiSkillID, CBaseNpc pTarget, eEffectRangeType type)
    {
        // Uses the same edge-to-edge check as InRange, with the skill's configured range.
        return InRange(GetSkillRange(uiSkillID), this, pTarget);
    }

    /// <summary>
    /// 技能消耗是否足够(蓝、血，按值或按上限的万分比)
    /// </summary>
    public bool IsCostEnough(CSkillupInfo info)
    {
        if (info == null || info.skilluploader == null)
        {
            return true;
        }
        // The same cost value serves both the flat and the max-based cost types; GetCostValue
        // produces it.
        int cost = info.GetCostValue();
        switch ((eSkillUpCostType)info.skilluploader.CostType)
        {
            case eSkillUpCostType.MpValue:
            case eSkillUpCostType.MaxMp:
                return m_nMp >= cost;
            case eSkillUpCostType.HpValue:
            case eSkillUpCostType.MaxHp:
                // HP must stay above the cost, so a skill can't spend the last point: 50 HP
                // against a cost of 50 fails, while 50 MP against 50 is enough.
                return m_lHp > cost;
        }
        return true;
    }

    private void PayCost(CSkillupInfo info)
    {
        if (info == null || info.skilluploader == null)
        {
            return;
        }
        int cost = info.GetCostValue();
        switch ((eSkillUpCostType)info.skilluploader.CostType)
        {
            case eSkillUpCostType.MpValue:
            case eSkillUpCostType.MaxMp:
                SetMp(m_nMp - cost);
                break;
            case eSkillUpCostType.HpValue:
            case eSkillUpCostType.MaxHp:
                // Because of the strict check above, paying an HP cost never brings HP to 0.
                SetHp(m_lHp - cost);
                break;
        }
    }

    /// <summary>
    /// 技能能否释放(冷却、消耗)
    /// </summary>
    public bool CanUseSkill(uint uiSkillID)
    {
        if (IsDead())
        {
            return false;
        }
        CInitiativeSkill skill = GetSkill(uiSkillID);
        // Any remaining cooldown blocks the skill; an unknown id returns false.
        if (skill == null || skill.CD > 0f)
        {
            return false;
        }
        return IsCostEnough(skill.GetSkillUpInfo());
    }

    /// <summary>
    /// 开始技能冷却(冷却缩减属性，上限默认0.3)
    /// </summary>
    protected virtual void StartSkillCD(CInitiativeSkill skill)
    {
        double reduce = GetRate(EnumAttr.ATTR_CD_REDUCE, EnumAttr.ATTR_MAX_CD_REDUCE, 0.3);
        // Example: a 10 s cooldown with reduce 0.2 becomes 8 s; reduce 0.5 under the default cap
        // of 0.3 gives 7 s.
        skill.StartCD(skill.GetSkillInfo().CD * (float)(1 - reduce));
    }

    public void Command(eCommandType type, object pArg)
    {
        // Commands to a dead NPC, or before Init, are ignored.
        if (IsDead() || m_stateMgr == null)
        {
            return;
        }
        switch (type)
        {
            case eCommandType.RunTo:
                {
                    RunToCommandArg arg = pArg as RunToCommandArg;
                    // bForce lets a run command through even when CanMove is false.
                    if (arg == null || (!arg.bForce && !CanMove))
                    {
                        return;
                    }
                    SetDestination(arg.position);
                    // bKeepState changes the destination without leaving the current state.
                    if (!arg.bKeepState && GetCurrActState() != eActionState.Run)
                    {
                        EnterState(eActionState.Run);
                    }
                }
                break;
            case eCommandType.UseSkill:
                {
                    UseSkillCommandArg arg = pArg as UseSkillCommandArg;
                    if (arg == null)
                    {
                        return;
                    }
                    CBaseNpc pTarget = arg.pTarget;
                    // The shared list is replaced only when a different list is passed; passing
                    // m_targetList itself keeps it unchanged.
                    if (arg.targetList != null && arg.targetList != m_targetList)
                    {
                        m_targetList.Clear();
                        m_targetList.AddRange(arg.targetList);
                    }
                    if (pTarget == null)
                    {
                        // Without an explicit target, the first living NPC in the list is used,
                        // then the current target, which may be null or dead.
                        foreach (CBaseNpc npc in m_targetList)
                        {
                            if (npc != null && !npc.IsDead())
                            {
                                pTarget = npc;
                                break;
                            }
                        }
                    }
                    if (pTarget == null)
                    {
                        pTarget = m_pCurrTarget;
                    }
                    // A taunted NPC attacks inside its taunt state.
                    if (GetCurrActState() == eActionState.BeTauntState)
                    {
                        // This path skips the busy and cooldown checks made below, but StartSkill
                        // still checks cooldown and cost itself.
                        StartSkill(arg.skillID, pTarget);
                        return;
                    }
                    if (m_pCastSkill != null && !arg.bForce)
                    {
                        // A skill already being cast blocks the new one unless forced.
                        return;
                    }
                    if (!CanUseSkill(arg.skillID))
                    {
                        return;
                    }
                    // Cancelling first means a forced cast drops the current skill's unhit damage;
                    // the new skill starts when the Attack state calls StartPendingSkill.
                    FinishSkill();
                    m_uiPendingSkillID = arg.skillID;
                    m_pPendingTarget = pTarget;
                    // Re-entry restarts Attack even when the NPC is already attacking, so the
                    // pending skill is always picked up.
                    EnterState(eActionState.Attack, true);
                }
                break;
        }
    }

    /// <summary>
    /// 攻击状态进入时释放待释放的技能
    /// </summary>
    public bool StartPendingSkill()
    {
        uint skillID = m_uiPendingSkillID;
        // Cleared before starting, so a failed start is not tried again on the next Attack entry.
        m_uiPendingSkillID = 0;
        return skillID != 0 && StartSkill(skillID, m_pPendingTarget);
    }

    public bool IsCasting
    {
        get { return m_pCastSkill != null; }
    }

    protected bool StartSkill(uint uiSkillID, CBaseNpc pTarget)
    {
        CInitiativeSkill skill = GetSkill(uiSkillID);
        // Checked again because the taunt path calls this without CanUseSkill.
        if (skill == null || skill.CD > 0f || !IsCostEnough(skill.GetSkillUpInfo()))
        {
            return false;
        }
        SkillContent content = skill.GetSkillInfo();
        // Cost and cooldown are spent before the action, so a skill cancelled before its hit keeps
        // both.
        PayCost(skill.GetSkillUpInfo());
        StartSkillCD(skill);

        if (pTarget != null && pTarget != this)
        {
            UpdateTurn(pTarget.GetPosition() - GetPosition(), true);
        }
        StopMove();

        // Attack speed shortens the action: 2 plays a 0.8 s action in 0.4 s.
        double attackSpeed = GetAttr(EnumAttr.ATTR_ATTACKSPEED);
        // Attack speed of 0.1 or less counts as 1.
        if (attackSpeed <= 0.1)
        {
            attackSpeed = 1;
        }
        string actionName = content.ActionName;
        // An empty name or "0" falls back to the default attack action.
        if (string.IsNullOrEmpty(actionName) || actionName.Equals("0"))
        {
            actionName = stStateData.GetActionName(eActionState.Attack);
        }
        float actionTime = content.ActionTime > 0f ? content.ActionTime : stStateData.GetActionTime(actionName);
        // The hit can't come later than the action ends. With an action of 0.8 s, a hit time of
        // 0.5 and attack speed 2, the hit lands at 0.25 s.
        float hitTime = Mathf.Min(content.HitTime, actionTime);
        m_pCastSkill = skill;
        m_pCastTarget = pTarget;
        m_fActionStartTime = Time.time;
        m_fActionLength = (float)(actionTime / attackSpeed);
        m_fHitTime = (float)(hitTime / attackSpeed);
        m_bHitDone = false;
        // The animator speed equals attack speed, so the clip lasts exactly the scaled length.
        PlayAction(actionName, (float)attackSpeed, true, 0.05f);
        CSkillupInfo info = skill.GetSkillUpInfo();
        if (info != null && info.skilluploader != null)
        {
            // Only this skill's own SkillScriptID runs on a cast, with no target.
            RequestScripts(info.skilluploader, info.skilluploader.SkillScriptID, null, 0f);
        }
        return true;
    }

    /// <summary>
    /// 结束当前技能动作(未命中的不再命中)
    /// </summary>
    public void FinishSkill()
    {
        m_pCastSkill = null;
        m_pCastTarget = null;
    }

    private void UpdateSkill()
    {
        if (m_pCastSkill == null)
        {
            return;
        }
        float fTime = Time.time - m_fActionStartTime;
        // The hit happens at most once per cast, on the first update at or after the scaled hit
        // time.
        if (!m_bHitDone && fTime >= m_fHitTime)
        {
            m_bHitDone = true;
            SkillHit(m_pCastSkill, m_pCastTarget);
        }
        // Checked again because the hit itself can end the cast, for example when returned damage
        // kills this NPC and NpcDead calls FinishSkill.
        if (m_pCastSkill != null && fTime >= m_fActionLength)
        {
            FinishSkill();
        }
    }

    /// <summary>
    /// 技能命中：范围(JudgeArgs[1])和角度(JudgeArgs[2]，默认120度)内的敌人都受到伤害
    /// </summary>
    private void SkillHit(CInitiativeSkill skill, CBaseNpc pTarget)
    {
        SkillContent content = skill.GetSkillInfo();
        float fRange = GetSkillRange(skill.GetSkillID());
        // The angle is the full width of the cone: the default 120 accepts up to 60 degrees either
        // side of facing.
        float fAngle = (content.JudgeArgs != null && content.JudgeArgs.Count > 2) ? content.JudgeArgs[2] : 120f;
        // A DamageRate of 0 or less means full attack.
        float fRate = content.DamageRate > 0f ? content.DamageRate : 1f;

        List<CBaseNpc> candidates = new List<CBaseNpc>();
        if (m_pBattleScene != null && m_pBattleScene.GetNpcList() != null)
        {
            // Every NPC in the scene is a candidate, not just the chosen target; the list is
            // copied before anyone is hit.
            candidates.AddRange(m_pBattleScene.GetNpcList());
        }
        else if (pTarget != null)
        {
            candidates.Add(pTarget);
        }
        Vector3 forward = m_myTrans != null ? m_myTrans.forward : Vector3.forward;
        forward.y = 0f;
        bool bHit = false;
        foreach (CBaseNpc npc in candidates)
        {
            // Allies, the caster, dead NPCs and NPCs without a loaded model are skipped.
            if (npc == null || npc == this || npc.IsDead() || npc.NpcGroup == m_eNpcGroup || npc.GetTransform() == null)
            {
                continue;
            }
            if (!InRange(fRange, this, npc))
            {
                continue;
            }
            // An angle of 360 or more hits all around.
            if (fAngle < 360f)
            {
                Vector3 dir = npc.GetPosition() - GetPosition();
                dir.y = 0f;
                // A target standing on the caster's position has no direction and is never
                // rejected by angle.
                if (dir.sqrMagnitude > 0.0001f && Vector3.Angle(forward, dir) > fAngle / 2f)
                {
                    continue;
                }
            }
            // The non-short-circuit |= makes sure every candidate in range is hit, not just the
            // first one.
            bHit |= npc.BeHit(this, fRate);
        }
        if (!bHit)
        {
            // Miss scripts run when nobody was hit, including when nobody was in range or every
            // target dodged.
            RequestSkillScripts(content => content.MissScriptID, null, 0f);
        }
    }

    /// <summary>
    /// 受到攻击：闪避、伤害(攻防)、暴击、增伤减伤、吸血、反伤；命中(未闪避)时返回true
    /// </summary>
    private bool BeHit(CBaseNpc pAttacker, float fDamageRate)
    {
        if (IsDead())
        {
            return false;
        }
        FlywordMediator flyword = SingletonObject<FlywordMediator>.GetInst();
        // Dodge: a rolling target always dodges; otherwise the dodge rate (capped) minus the
        // attacker's hit rate.
        double dodge = GetRate(EnumAttr.ATTR_DODGERATE, EnumAttr.ATTR_MAX_DODGE, 0.3) - pAttacker.GetAttr(EnumAttr.ATTR_HITRATE);
        if (GetCurrActState() == eActionState.Roll || Random.value < dodge)
        {
            if (flyword.IsOpen)
            {
                flyword.CreateWordType(GetPosition(), m_eNpcGroup == eNpcGroup.Justice ? FlyWordType.RoleDodgeWord : FlyWordType.MonsterDodgeWord);
            }
            return false;
        }

        // Attack is scaled by the skill's damage rate before the formula.
        double attack = pAttacker.GetAttr(EnumAttr.ATTR_ATTACK) * fDamageRate;
        double defence = GetAttr(EnumAttr.ATTR_DEFENSE);
        // Negative defence counts as 0, so it never raises damage above the attack value.
        if (defence < 0)
        {
            defence = 0;
        }
        // attack² / (attack + defence): 100 against 0 deals 100, against 100 deals 50.
        double damage = attack + defence > 0 ? attack * attack / (attack + defence) : 0;
        // A random factor of ±5%.
        damage *= Random.Range(0.95f, 1.05f);
        damage *= 1 + pAttacker.GetAttr(EnumAttr.ATTR_HURTADD);
        // Reduction is capped (0.75 by default): a reduction of 0.9 becomes 0.75, which leaves 25%
        // of the damage.
        damage *= 1 - GetRate(EnumAttr.ATTR_HURTREDUCE, EnumAttr.ATTR_MAX_DAMAGE_REDUCE, 0.75);
        // The crit chance is the attacker's capped rate (1.0 by default); a target with a
        // Bingo-immune passive never takes a crit.
        bool bCritical = !IsPassiveImmune(eImmune.Bingo) && Random.value < pAttacker.GetRate(EnumAttr.ATTR_CRITRATE, EnumAttr.ATTR_MAX_BINGO, 1.0);
        if (bCritical)
        {
            damage *= 1 + pAttacker.GetAttr(EnumAttr.ATTR_CRITHURT);
        }
        // Traced: attack 100 × rate 1.5 = 150 against defence 50 gives 22500/200 = 112.5; +20%
        // hurt add gives 135; -10% reduction gives 121.5; a crit with 0.5 crit hurt gives 182.25,
        // which becomes 182.
        long lDamage = (long)damage;
        if (lDamage < 1)
        {
            // Every hit that isn't dodged deals at least 1, even with zero attack.
            lDamage = 1;
        }
        // Damage comes first, so if the target dies, its death and kill scripts run before the hit
        // scripts below, and the life-steal and hit scripts still follow.
        ReduceHp(lDamage, pAttacker, bCritical);
        pAttacker.OnDamageDealt(this, lDamage, bCritical);
        pAttacker.RequestSkillScripts(content => content.HitSelfScriptID, null, lDamage);
        pAttacker.RequestSkillScripts(content => content.HitEnemyScriptID, this, lDamage);
        RequestSkillScripts(content => content.BeHitSelfScriptID, null, lDamage);
        RequestSkillScripts(content => content.BeHitEnemyScriptID, pAttacker, lDamage);
        if (bCritical)
        {
            pAttacker.RequestSkillScripts(content => content.BingoSelfScriptID, null, lDamage);
            pAttacker.RequestSkillScripts(content => content.BingoTargetScriptID, this, lDamage);
        }

        // Damage return, capped by ATTR_MAX_DAMAGE_BACK (1 by default).
        double reflex = GetRate(EnumAttr.ATTR_DAMAGERETURN, EnumAttr.ATTR_MAX_DAMAGE_BACK, 1.0);
        if (reflex > 0 && !pAttacker.IsDead() && !pAttacker.IsDamageReflexImmune())
        {
            // Example: 182 damage with return 0.3 sends 54 back. It goes straight to ReduceHp, so
            // it is never returned again, and it is applied even if the target died from the hit.
            long back = (long)(lDamage * reflex);
            if (back > 0)
            {
                pAttacker.ReduceHp(back, this, false);
            }
        }

        if (!IsDead())
        {
            // The attacker becomes the target only when there is no living target already, so a
            // taunt or focus isn't overwritten.
            if (m_pCurrTarget == null || m_pCurrTarget.IsDead())
            {
                m_pCurrTarget = pAttacker;
            }
            CBaseState state = GetCurrState();
            // A hit stun is entered only if the current state allows being interrupted.
            if (IsHitDown() && state != null && state.Breakable)
            {
                EnterState(eActionState.BeHit, true);
            }
        }
        // True for any hit that wasn't dodged, whatever its damage.
        return true;
    }

    /// <summary>
    /// 造成伤害后(吸血)
    /// </summary>
    protected virtual void OnDamageDealt(CBaseNpc pTarget, long lDamage, bool bCritical)
    {
        // Capped at 0.05 by default: 182 damage heals 9, truncated.
        double suck = GetRate(EnumAttr.ATTR_SUCKBLOOD, EnumAttr.ATTR_MAX_SUCK_BLOOD, 0.05);
        if (suck > 0 && !pTarget.IsSuckBloodImmune())
        {
            long hp = (long)(lDamage * suck);
            if (hp > 0)
            {
                AddHp(hp, true, this, false);
            }
        }
    }

    /// <summary>
    /// 扣血并显示伤害飘字，血量为0时死亡
    /// </summary>
    public void ReduceHp(long lDamage, CBaseNpc pAttacker, bool bCritical)
    {
        if (IsDead() || lDamage <= 0)
        {
            return;
        }
        long hp = m_lHp - lDamage;
        // An NPC that can't be killed stays at 1 HP.
        if (hp <= 0 && !IsKill())
        {
            hp = 1;
        }
        SetHp(hp);
        FlywordMediator flyword = SingletonObject<FlywordMediator>.GetInst();
        if (flyword.IsOpen)
        {
            // A negative value marks damage in the fly text.
            flyword.CreateFlyword(-lDamage, bCritical, this);
        }
        if (m_lHp <= 0)
        {
            NpcDead(false, pAttacker, false);
        }
    }
    #endregion

    #region 更新、死亡、释放
    public virtual void Update()
    {
        // Nothing runs until the model has loaded and Init has run.
        if (m_myTrans == null || m_stateMgr == null)
        {
            return;
        }
        // Buffs expire before the skill step, so a hit landing this frame uses the updated stats.
        UpdateBuff();
        UpdateSkill();
        m_stateMgr.Update();
        if (m_pAnimator != null)
        {
            m_pAnimator.Update();
        }
        UpdateRecover();
        if (m_pHpPanel != null)
        {
            // The HP bar follows the NPC every frame, 0.3 above the body height.
            SingletonObject<HpFrameMediator>.GetInst().UpdatePosition(m_pHpPanel, GetPosition() + Vector3.up * (m_fBodyHeight + 0.3f));
        }
    }

    /// <summary>
    /// 每秒按属性回血回蓝
    /// </summary>
    private void UpdateRecover()
    {
        if (Time.time - m_fRecoverTime < 1f)
        {
            return;
        }
        // The timer also resets while dead, so resurrection doesn't bring a burst of stored ticks.
        m_fRecoverTime = Time.time;
        if (IsDead())
        {
            return;
        }
        // The per-second values are truncated: 2.7 HP recovery gives 2.
        long hpRecover = (long)GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE);
        int mpRecover = (int)GetAttr(EnumAttr.ATTR_MPRECOVER_VALUE);
        if (hpRecover > 0 && m_lHp < GetMaxHp())
        {
            SetHp(m_lHp + hpRecover);
        }
        if (mpRecover > 0 && m_nMp < GetMaxMp())
        {
            SetMp(m_nMp + mpRecover);
        }
    }

    public virtual void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        // Makes death happen only once, even if several hits reach 0 HP in the same frame.
        if (m_bDead)
        {
            return;
        }
        m_bDead = true;
        // Set directly, since SetHp would clamp it again anyway.
        m_lHp = 0;
        RrefeshHPComponent();
        // The cast is cleared before the death scripts, so only the passives' DeadScriptID runs on
        // the dying NPC, while the killer's KillScriptID still includes a skill it is casting.
        FinishSkill();
        StopMove();
        m_buffList.Clear();
        m_pCurrTarget = null;
        if (m_npcCollider != null)
        {
            // The collider is switched off so the body no longer blocks others.
            m_npcCollider.enabled = false;
        }
        if (m_pRagdoll != null && IsBeatFly())
        {
            m_pRagdoll.SetRagdoll(true);
        }
        EnterState(eActionState.Dead, true);
        // A natural death runs no death or kill scripts.
        if (!bNaturalDeath)
        {
            RequestSkillScripts(content => content.DeadScriptID, attack, 0f);
            if (attack != null)
            {
                attack.RequestSkillScripts(content => content.KillScriptID, null, 0f);
            }
        }
    }

    public virtual void Resurrect(bool bHalfHp)
    {
        if (!IsDead())
        {
            return;
        }
        m_bDead = false;
        m_bRemoved = false;
        if (m_myTrans != null)
        {
            // The GameObject is switched on again in case it was deactivated after death.
            m_myTrans.gameObject.SetActive(true);
        }
        if (m_npcCollider != null)
        {
            m_npcCollider.enabled = true;
        }
        if (m_pRagdoll != null)
        {
            m_pRagdoll.SetRagdoll(false);
        }
        ResetMaterial();
        long maxHp = GetMaxHp();
        // Set without SetHp and rounded down: half of 1001 is 500.
        m_lHp = bHalfHp ? maxHp / 2 : maxHp;
        SetMp(GetMaxMp());
        // RemoveNpc dropped the HP frame, so a new one is requested.
        if (m_pHpPanel == null && m_myTrans != null && HasHpFrame())
        {
            SingletonObject<HpFrameMediator>.GetInst().AddHpFrame(OnAddHpFrame, GetNpcSortType());
        }
        RrefeshHPComponent();
        EnterState(eActionState.Idle, true);
    }

    /// <summary>
    /// 死亡动作结束后移除(血条去掉)
    /// </summary>
    public virtual void RemoveNpc()
    {
        // The flag also makes an HP panel that arrives later remove itself in OnAddHpFrame.
        m_bRemoved = true;
        RemoveHpFrame();
    }

    public virtual void ResetMaterial()
    {
        if (m_skinnedRenderer != null && m_originMaterials != null)
        {
            // Undoes material swaps on the skinned renderer only; other renderers are left as they
            // are.
            m_skinnedRenderer.sharedMaterials = m_originMaterials;
        }
    }

    public virtual void Release(eObjectDestroyType type)
    {
        RemoveHpFrame();
        FinishSkill();
        m_bHasDestination = false;
        m_buffList.Clear();
        m_pCurrTarget = null;
        m_targetList.Clear();
        // Before the weapons go: a subclass may reset their materials too.
        ResetMaterial();
        ReleaseWeapons(m_weaponObjs, type);
        // An empty array keeps GetWeapon and any later ReleaseWeapons from touching destroyed
        // weapons.
        m_weaponObjs = new CObject[0];
        if (m_nma != null)
        {
            // The agent is turned off before the object is destroyed or returned.
            m_nma.enabled = false;
        }
        if (m_pNpcObj != null)
        {
            m_pNpcObj.DestroyGameObject(type);
        }
        // With the references cleared, Update returns early and GetPosition falls back to the born
        // position.
        m_myTrans = null;
        m_animator = null;
        m_pAnimator = null;
        m_nma = null;
        m_npcCollider = null;
        m_skinnedRenderer = null;
        m_originMaterials = null;
    }
    #endregion

    #region 血条
    private void OnAddHpFrame(CPanel panel)
    {
        if (panel == null)
        {
            return;
        }
        // The NPC may have gone while the HP panel was opening.
        if (m_myTrans == null || m_bRemoved)
        {
            SingletonObject<HpFrameMediator>.GetInst().RemoveItem(panel);
            return;
        }
        m_pHpPanel = panel;
        // Elements are found by these names; a missing element leaves its field null and its
        // updates are skipped.
        m_pHpBar = panel.GetElementBase("(ProgressBar)blood") as CProgressBar;
        m_cdBloodName = panel.GetElementBase("(Label)name") as CLabel;
        if (m_cdBloodName != null)
        {
            // GetName is empty in the base class, so the label shows nothing unless a subclass
            // names the NPC.
            m_cdBloodName.Text = GetName();
        }
        RrefeshHPComponent();
    }

    private void RemoveHpFrame()
    {
        if (m_pHpPanel != null)
        {
            SingletonObject<HpFrameMediator>.GetInst().RemoveItem(m_pHpPanel);
        }
        // The fields are cleared even if no panel arrived, so a late OnAddHpFrame can still attach
        // a new one after Resurrect.
        m_pHpPanel = null;
        m_pHpBar = null;
        m_cdBloodName = null;
    }
    #endregion

    #region 显示
    /// <summary>
    /// 显示或隐藏模型和武器
    /// </summary>
    public void ShowNpc(bool bShow)
    {
        if (m_myTrans == null)
        {
            return;
        }
        // Includes inactive children and the weapons, which hang under the model's bones once
        // loaded.
        foreach (Renderer renderer in m_myTrans.GetComponentsInChildren<Renderer>(true))
        {
            renderer.enabled = bShow;
        }
    }

    /// <summary>
    /// 设置模型透明度(_AlphaCon)
    /// </summary>
    public void SetAlphaVertexColorOn(float fAlpha)
    {
        if (m_myTrans == null)
        {
            return;
        }
        foreach (Renderer renderer in m_myTrans.GetComponentsInChildren<Renderer>(true))
        {
            // Reading renderer.materials gives each renderer its own material instances, so
            // ResetMaterial is needed to put the shared skinned materials back.
            foreach (Material material in renderer.materials)
            {
                material.SetFloat("_AlphaCon", fAlpha);
            }
        }
    }
    #endregion
}
