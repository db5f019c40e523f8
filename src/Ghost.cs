/*
 * Builds a timed battle clone of another avatar. InitPlayer must run first: it stores the source,
 * copies its passive skill list, rebuilds its Dragonshard entries against this object, scales the
 * source's card by CloneArg and carries over the HP and MP ratios before the base initialisation.
 * The later load hooks read the stored source to take its AI skill dictionary, place the clone
 * beside it and stop the two colliding. Update removes the clone when its timer expires, and
 * Release removes the Dragonshard NPCs it owns.
 */
using UnityEngine;

public class Ghost : BaseBattlePlayer
{
    private Avatar m_cloneNpc;
    private Timer m_pLastTimer;

    public void InitPlayer(BattleScene battlescene, uint index, Avatar CloneNpc, float CloneArg, float time, uint npcTypeID
        , ushort wLevel, eNpcSort sort, Vector3 position, Quaternion rotation, eNpcGroup group, int layer, string tag = "Avatar")
    {
        m_cloneNpc = CloneNpc; 

        if (m_pLastTimer == null)
        {
            m_pLastTimer = new Timer();
        }
        // A time of -1 skips SetTimer, so the timer keeps whatever state it already had.
        if (time != -1f)
        {
            m_pLastTimer.SetTimer(time);
        }

        // The list is a new copy, so adding or removing skills here leaves the source's list
        // unchanged, though the skill objects themselves are shared.
        m_unActiveSkillList = new System.Collections.Generic.List<CUnActiveSkill>(CloneNpc.UnActiveSkillList);
        m_DragonshardList.Clear();
        for (int i = 0, iLen = CloneNpc.DragonshardList.Count; i < iLen; i++)
        {
            // Only the extra skill ID is taken from the source, and each new Dragonshard is bound
            // to this clone.
            Dragonshard dragonshard = new Dragonshard(CloneNpc.DragonshardList[i].ExtraSkillID, this);
            m_DragonshardList.Add(dragonshard);
        }

        stCharacterCard card = CloneNpc.OriginCard;
        card.SetAttr(EnumAttr.ATTR_ATTACK, card.GetAttr(EnumAttr.ATTR_ATTACK) * CloneArg);
        card.SetAttr(EnumAttr.ATTR_DEFENSE, card.GetAttr(EnumAttr.ATTR_DEFENSE) * CloneArg);
        card.SetAttr(EnumAttr.ATTR_MAXHP, card.GetAttr(EnumAttr.ATTR_MAXHP) * CloneArg);
        // Max MP and total skill level are written back unchanged, so only attack, defense and max
        // HP follow CloneArg. For example, with CloneArg 0.5, an attack of 200 becomes 100.
        card.SetAttr(EnumAttr.ATTR_MAXMP, card.GetAttr(EnumAttr.ATTR_MAXMP));
        card.SetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL, card.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL));
        m_pOriginCard = card;
        m_pCard = card;

        // If the source has 300 of 1000 HP, the ratio is 0.3. With a scaled max HP of 500, SetHp
        // gets 150, and the cast drops any fraction.
        float hpPercent = CloneNpc.GetHp() / (float)CloneNpc.GetMaxHp();
        float mpPercent = CloneNpc.GetMp() / (float)CloneNpc.GetMaxMp();
        SetHp((long)((float)card.GetAttr(EnumAttr.ATTR_MAXHP) * hpPercent));
        SetMp((int)((float)card.GetAttr(EnumAttr.ATTR_MAXMP) * mpPercent));

        base.InitPlayer(battlescene, index, npcTypeID, wLevel, sort, position, rotation, group, layer, tag);

        UpdateBuffAttr();
    }

    protected override void LoadAI()
    {
        base.LoadAI();
        if (m_cloneNpc != null && m_pAI != null)
        {
            // The base AI is replaced so that the clone uses the source's skill dictionary.
            m_pAI.SetAI(1036u,null,m_cloneNpc.AI.SkillDict);
        }
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        base.LoadNpcCompleted(o, args);
        // The spawn point is derived from the source's position and radius.
        m_myTrans.position = m_pBattleScene.SummonPosition(m_cloneNpc.GetPosition(), m_cloneNpc.CharacterRadius,false, this, NpcCollider);
        m_mrs = m_myTrans.GetComponentsInChildren<MeshRenderer>(true);
        CountAttackRange();
        RrefeshHPComponent();
        if (m_pBattleScene != null)
        {
            SceneContent sc = m_pBattleScene.SceneContent;
            if (sc != null && sc.AvatarBuff != 0)
            {
                AddBuff((uint)sc.AvatarBuff, null);
            }
        }
        // Collision between the clone and its source is turned off so they don't push against each
        // other.
        Common.IgnoreCollision(NpcCollider, m_cloneNpc.NpcCollider, true);
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);
        if ((GetCurrState() as CNormalState) != null)
        {
            ApplyRootMotion = true;
        }
    }

    public override void Update()
    {
        base.Update();
        if(m_pLastTimer != null)
        {
            if(m_pLastTimer.IsExpired())
            {
                // HP is zeroed before removal, so the clone counts as dead when it leaves the
                // scene.
                SetHp(0);
                RemoveNpc();
                m_pLastTimer.Release();
            }
        }
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);
        if(NpcGroup == eNpcGroup.Evil)
        {
            SingletonObject<TriggerManager>.GetInst().NpcDead(m_uiNpcType);
        }
    }

    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
        EnterState(eActionState.Idle);
        CurrTarget = null;
        foreach (Dragonshard dragonshard in m_DragonshardList)
        {
            // Each Dragonshard's NPC is removed from the scene by its index, and clearing the list
            // afterwards stops a later call from removing them again.
            CurrBattleScene.RemoveNpc(dragonshard.Index);
        }
        m_DragonshardList.Clear();
    }

    public override bool IsCanStun()
    {
        // Immunity checks ask the source each time, so the clone follows the source's current
        // state.
        return m_cloneNpc.IsCanStun();
    }

    public override bool IsSecondDamageImmune()
    {
        return m_cloneNpc.IsSecondDamageImmune();
    }

    public override bool IsMoveLimitImmune()
    {
        return m_cloneNpc.IsMoveLimitImmune();
    }

    public override bool IsDamageReflexImmune()
    {
        return m_cloneNpc.IsDamageReflexImmune();
    }

    public override bool IsSuckBloodImmune()
    {
        return m_cloneNpc.IsSuckBloodImmune();
    }

    public override eNpcSortType GetNpcSortType()
    {
        return eNpcSortType.Ghost;
    }
}
