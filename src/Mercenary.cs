/*
 * Builds a summoned companion fighter on top of CBaseNpc. Init reads the mercenary and model rows
 * by ID, and the overrides below supply the model, AI, stats and movement rules. CreateNpc starts
 * a model load whose callback, LoadNpcCompleted, loads the animator, places the body beside
 * SummonerNpc and stops it colliding with the summoner. UpdateMercenaryCard rebuilds the stat card
 * and passive skills from MyMercenaryData and from the summoner's own passives, and UpdateLevel
 * reuses it after a level change. FadeOut collects the body and weapon materials, Update fades
 * them each frame, and ResetMaterial and Release restore or drop them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mercenary : CBaseNpc
{
    /// <summary>
    /// Row ID kept from Init's uiNpcID and used to look up m_mercenaryContent.
    /// </summary>
    private uint   m_uiMercenaryID          = 0;
    /// <summary>
    /// Per-instance data; while null, UpdateMercenaryCard keeps the existing origin card and adds
    /// no skills of the mercenary's own.
    /// </summary>
    private MercenaryData   m_pMercenaryData    = null;
    /// <summary>
    /// Model row that supplies the prefab path, the animator path and AniMoveSpeed.
    /// </summary>
    private MonsterModelContent m_monsterModelContent           = null;
    private MercenaryContent m_mercenaryContent = null;
    /// <summary>
    /// Must be set before the model finishes loading, because LoadNpcCompleted reads SummonerNpc
    /// and its collider with no null check.
    /// </summary>
    private CBaseNpc        m_pSummoner         = null;
    /// <summary>
    /// FadeOut sets this to 1, and Update lowers it by 1 / m_alphaVertexSpeed per unit of converted
    /// frame time. With 2, it goes from 1 to 0 over 2 such units.
    /// </summary>
    private float           m_mercenaryAlpha    = 0f;
    private float           m_alphaVertexSpeed  = 2f;
    /// <summary>
    /// A non-empty list is what switches on fading in Update; FadeOut fills it and Release clears
    /// it.
    /// </summary>
    private List<Material> m_mercenaryMaterials = new List<Material>();
    public Mercenary()
    {
    }

    public MercenaryData MyMercenaryData
    {
        get { return m_pMercenaryData; }
        set { m_pMercenaryData = value; }
    }

    public CBaseNpc SummonerNpc
    {
        get { return m_pSummoner; }
        set { m_pSummoner = value; }
    }

    /// <summary>
    /// 初始化npc
    /// </summary>
    /// <returns>成功或失败</returns>
    public override bool Init(BattleScene battlescene, uint index, uint uiNpcID, eNpcGroup group, int nLevel, eNpcSort sort, Vector3 position, Quaternion rotation, string tag, List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        m_uiMercenaryID = uiNpcID;
        // Both rows are read before base.Init runs, so they are already in place by the time it
        // does.
        m_mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(m_uiMercenaryID);
        m_monsterModelContent = HolderManager.m_MonsterModelHolder.GetStaticInfo(m_mercenaryContent.ModelID);
        // Passes half and then all of the row's MoveSpeed; a MoveSpeed of 6 gives 3 and 6.
        SetOrigionSpeed(m_mercenaryContent.MoveSpeed * 0.5f, m_mercenaryContent.MoveSpeed);
        WeaponID = (uint)m_mercenaryContent.WeaponID;
        return base.Init(battlescene, index, uiNpcID, group, nLevel, sort, position, rotation, tag, ExtraAiList, ExtraSkillDict);
    }

    public override void InitCharacterCard(int wLevel)
    {
        base.InitCharacterCard(wLevel);
        // Rebuilds m_pOriginCard first, so the max HP read next comes from the mercenary's own
        // stats.
        UpdateMercenaryCard();
        var maxHp = m_pOriginCard.GetAttr(EnumAttr.ATTR_MAXHP);
        SetHp((long)maxHp);
        // HP was just set to max, so the battle UI gets a full ratio of 1.
        SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryHp(1);
        var level = SingletonObject<MercenaryManager>.GetInst().GetShowLevel(this.MyMercenaryData);
        SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryLevel(level);
    }

    public void UpdateMercenaryCard()
    {
        // Cleared first so that repeated calls, as from UpdateLevel, don't stack the same passives
        // twice.
        m_unActiveSkillList.Clear ();
        if(this.m_pMercenaryData!=null)
        {
            this.m_pOriginCard = SingletonObject<MercenaryManager>.GetInst().GetCard(this.m_pMercenaryData, 2);
            List<int> unActiveList =  m_pMercenaryData.UnActiveSkill ();
            foreach(var skillId in unActiveList)
            {
                SkillUpContent unActive = HolderManager.m_SkillUpHolder.GetStaticInfo ((uint)skillId);
                AddUnActiveSkill(unActive);
            }

            // The phyle skill is always added after the skills listed in the data.
            SkillUpContent phyleSkill = HolderManager.m_SkillUpHolder.GetStaticInfo ((uint)m_mercenaryContent.PhyleSkill);
            AddUnActiveSkill(phyleSkill);
        }

        //加入被动技能
        List<int> skillTable = new List<int>();
        // Each summoner passive whose row has a non-zero SummonSkillID grants that linked skill to
        // the mercenary. Rows that are missing are skipped.
        if (m_pSummoner != null)
        {
            List<CUnActiveSkill> unActiveSkillList = m_pSummoner.UnActiveSkillList;
            foreach(CUnActiveSkill skill in unActiveSkillList)
            {
                uint skillupID = skill.GetSkillUpID();
                SkillUpContent skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
                if(skillupContent != null)
                {
                    if (skillupContent.SummonSkillID != 0)
                    {
                        SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupContent.SummonSkillID);
                        if(content != null)
                        {
                            AddUnActiveSkill(content);
                        }
                    }
                }
            }
        }
        // Runs last so that it sees the full passive list built above.
        UpdateCharacterCard();
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        string path = m_monsterModelContent.Path;

        m_pNpcObj = new CObject(path);

        m_pNpcObj.Layer = (int)eGameLayer.HeroMonster;
        m_nLayer = eGameLayer.HeroMonster;

        // The object is named by its battle index, the same index RemoveNpc uses to unregister it.
        m_pNpcObj.Name = m_uiIndex.ToString();
        m_pNpcObj.CallBack = LoadNpcCompleted;
        m_pNpcObj.IsMemoryFactory = true;
        m_pNpcObj.ObjectType = eObjectType.Monster;

        //npc位置调整（目前比较hack，真正位置不知道在那里）
        Ray ray = new Ray(position + Vector3.up * 5.0f, Vector3.down);
        RaycastHit hitInfo;
        // Casts down from 5 units above the spawn point, up to 100 units, against the BattleGround
        // layer only. On a hit, y becomes ground height plus 1 and x and z are kept, so ground at
        // y 2 gives y 3. On a miss, the position is left unchanged.
        if (Physics.Raycast(ray, out hitInfo, 100, 1 << (int)eGameLayer.BattleGround))
        {
            position = new Vector3(position.x, hitInfo.point.y, position.z) + Vector3.up * 1.0f;

        }

        m_pNpcObj.BornPosition = position;
        m_pNpcObj.BornRotation = rotation;
        // This is only the first placement; LoadNpcCompleted moves the body next to the summoner
        // once loading ends.
        m_pNpcObj.LoadObject();
    }


    protected override void LoadAI()
    {
        base.LoadAI();
        if(m_pAI != null && m_mercenaryContent != null)
        {
            // Each active skill and the normal attack become keys with null info. Dictionary.Add
            // throws on a duplicate key, so the normal attack must not also appear in
            // ActiveSkillList.
            Dictionary<int, CSkillupInfo> attackSkillDict = new Dictionary<int, CSkillupInfo>();
            var activeList = m_mercenaryContent.ActiveSkillList;
            for(int i=0,count=activeList.Count;i<count;i++)
            {
                attackSkillDict.Add(activeList[i], null);
            }
            attackSkillDict.Add(m_mercenaryContent.NormalAttack, null);
            m_pAI.SetAI(1036, null, attackSkillDict);
        }
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        // A failed load returns before any base setup, so the mercenary is left without a body.
        if (o == null)
        {
            return;
        }
        base.LoadNpcCompleted(o, args);
        AddBuff(9008);
        // Scale is forced to 1 whatever the model row holds.
        m_modelSize = 1f;
        o.transform.localScale = Vector3.one * m_modelSize;
        string path = m_monsterModelContent.AniPath;
        // The animator controller loads separately from AniPath and arrives through
        // LoadAcnimatorCtrl.
        LoadHelp.LoadObject("", path, ThreadPriority.High, LoadAcnimatorCtrl, false, true);
        // Overrides BornPosition with a spot that SummonPosition picks from the summoner's
        // position and CharacterRadius.
        m_myTrans.position = m_pBattleScene.SummonPosition(SummonerNpc.GetPosition(), SummonerNpc.CharacterRadius, false, this, NpcCollider, 1);
        BornScript();
        // Without this, the mercenary's collider would push against the summoner it spawns beside.
        Common.IgnoreCollision(this.NpcCollider, m_pSummoner.NpcCollider);
    }

    protected override void InitModel(GameObject o)
    {
        base.InitModel(o);

        // The controller is used only when the prefab has one; SimpleMove does nothing while it is
        // missing or disabled.
        m_characterController = o.GetComponent<CharacterController>();

        if (m_characterController != null)
        {
            m_characterController.enabled = true;
            SetCollider(m_characterController, 0f);
        }
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);

        // Idle is entered once the animator exists, and the ragdoll is built after it.
        EnterState(eActionState.Idle);
        
        m_pRagdoll = new CRagdoll();
        m_pRagdoll.Init(this);
    }

    public override bool CanMove
    {
        get
        {
            // With no AI the answer is always true, and the m_bMove flag set through the setter is
            // ignored.
            if (m_pAI == null)
            {
                return true;
            }
            return m_pAI.CanMove() && m_bMove;
        }
        set
        {
            m_bMove = value;
        }
    }

    public override bool CanTurn
    {
        get
        {
            // Same rule as CanMove: without AI the m_bTurn flag has no effect.
            if (m_pAI == null)
            {
                return true;
            }
            return m_pAI.CanTurn() && m_bTurn;
        }
        set
        {
            m_bTurn = value;
        }
    }

    public override void SimpleMove(Vector3 dir, float speed)
    {
        if (null != m_characterController && m_characterController.enabled)
        {
            // Speed is per second, so it is scaled by Time.deltaTime below.
            Vector3 realMove = dir.normalized * speed;
            // The stop flag cancels only the horizontal move; the downward push on the next line
            // still applies.
            if (m_bStopSimpleMove)
            {
                realMove = Vector3.zero;
            }
            // A fixed 5-unit downward offset, not scaled by time, is added on every call to keep
            // the controller pressed onto the ground.
            m_characterController.Move(realMove * Time.deltaTime - Vector3.up * 5.0f);
            // A body that drops below y -100 is treated as fallen out of the level and killed.
            if (m_myTrans.position.y < -100f)
            {
				NpcDead(false, null, false);
            }
        }
    }

    public override void Update()
    {
        base.Update();
        if (null != m_pAI)
        {
            // The AI ticks after the base update each frame.
            m_pAI.Update();
        }
        if(this.m_mercenaryMaterials.Count>0)
        {
            // Alpha is recomputed once per frame and then written to every collected material.
            m_mercenaryAlpha -= 1f / m_alphaVertexSpeed * Timer.GetTimeForDateTime(Time.deltaTime);
            foreach (Material materialItem in this.m_mercenaryMaterials)
            {
                materialItem.SetFloat("_AlphaCon", m_mercenaryAlpha);
            }
        }
    }

    public override void NpcDead(bool bNaturalDeath, CBaseNpc attack = null, bool fromMsg = false)
    {
        base.NpcDead(bNaturalDeath, attack, fromMsg);
    }

    public override void RemoveNpc()
    {
        base.RemoveNpc();
        // Unregisters by battle index and then hides the object rather than destroying it.
        m_pBattleScene.RemoveNpc(m_uiIndex);

        if (null != m_myTrans)
        {
            m_myTrans.gameObject.SetActive(false);
        }
    }

    public override void ResetMaterial()
    {
        base.ResetMaterial();

        // Puts the shader named here back on every material FadeOut switched.
        foreach (Material materialItem in this.m_mercenaryMaterials)
        {
            materialItem.shader = DynamicShader.GetShader("BF/Spec/Illum_Light/Bump");
        }

        if (this.m_leftWeapon!=null)
        {
            // As in FadeOut, only the first MeshRenderer of each weapon is touched.
            MeshRenderer[] meshRenders = this.m_leftWeapon.GetComponentsInChildren<MeshRenderer>();
            if(meshRenders.Length>0)
            {
                foreach (Material materialItem in meshRenders[0].materials)
                {
                    materialItem.shader = DynamicShader.GetShader("BF/Spec/Illum_Light/Bump");
                }
            }
        }
        if (this.m_rightWeapon != null)
        {
            MeshRenderer[] meshRenders = this.m_rightWeapon.GetComponentsInChildren<MeshRenderer>();
            if (meshRenders.Length > 0)
            {
                foreach (Material materialItem in meshRenders[0].materials)
                {
                    materialItem.shader = DynamicShader.GetShader("BF/Spec/Illum_Light/Bump");
                }
            }
        }
    }
    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
        // Clearing the list stops the fade in Update for this instance.
        this.m_mercenaryMaterials.Clear();
    }

    public void FadeOut()
    {
        // Cleared first so that a second call does not add the same materials twice.
        this.m_mercenaryMaterials.Clear();
        SkinnedMeshRenderer[] meshs = m_myTrans.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer meshItem in meshs)
        {
            // Renderer.materials returns instances for this renderer, so the shader and alpha
            // changes affect only this mercenary.
            foreach(Material materialItem in meshItem.materials)
            {
                this.m_mercenaryMaterials.Add(materialItem);
                materialItem.shader = DynamicShader.GetShader("MyMobile/Monster/Transparent_VertLit");
            }   
        }

        if (this.m_leftWeapon != null)
        {
            MeshRenderer[] meshRenders = this.m_leftWeapon.GetComponentsInChildren<MeshRenderer>();
            if (meshRenders.Length > 0)
            {
                foreach (Material materialItem in meshRenders[0].materials)
                {
                    this.m_mercenaryMaterials.Add(materialItem);
                    materialItem.shader = DynamicShader.GetShader("MyMobile/Monster/Transparent_VertLit");
                }
            }
        }
        if (this.m_rightWeapon != null)
        {
            MeshRenderer[] meshRenders = this.m_rightWeapon.GetComponentsInChildren<MeshRenderer>();
            if (meshRenders.Length > 0)
            {
                foreach (Material materialItem in meshRenders[0].materials)
                {
                    this.m_mercenaryMaterials.Add(materialItem);
                    materialItem.shader = DynamicShader.GetShader("MyMobile/Monster/Transparent_VertLit");
                }
            }
        }


        // Starts fully opaque; Update lowers the alpha from the next frame on.
        this.m_mercenaryAlpha = 1;
    }
    public void UpdateLevel()
    {
        if (m_cdBloodName != null)
        {
            // The label is rebuilt because GetName includes the current level.
            m_cdBloodName.Text = GetName();
        }
        this.CreateParticle(70000114);
        UpdateMercenaryCard();
        // The card was just rebuilt, so HP is refilled to the new max before the bar refreshes.
        SetHp((long)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP));
        RrefeshHPComponent();

    }

    public override void RrefeshHPComponent()
    {
        base.RrefeshHPComponent();
        long hp = GetHp();
        long maxHp = (long)m_pCard.GetAttr(EnumAttr.ATTR_MAXHP);
        // The float cast avoids integer division; 300 of 1200 gives 0.25.
        SingletonObject<BattleInfoMediator>.GetInst().SetMercenaryHp((float)hp / maxHp);
    }

    public override eNpcSortType GetNpcSortType()
    {
        return eNpcSortType.Mercenary;
    }

    public override List<float> GetAniMoveSpeed()
    {
        return m_monsterModelContent.AniMoveSpeed;
    }

    public override float GetMaxMoveSpeed()
    {
        return 100;
    }

    /// <summary>
    /// Fixed answers: the mercenary can be killed, is never knocked down or launched, and uses dead
    /// action ID 0.
    /// </summary>
    public override bool IsKill()
    {
        return true;
    }

    public override bool IsHitDown()
    {
        return false;
    }

    public override bool IsBeatFly()
    {
        return false;
    }

    public override int GetDeadActID()
    {
        return 0;
    }

    public override string GetName()
    {
        // Without a row the name is empty, so the label shows nothing.
        if(m_mercenaryContent == null)
        {
            return string.Empty;
        }
        string name = Common.GetText(m_mercenaryContent.Name);
        Color qualityColor = Common.GetQualityColor(m_mercenaryContent.Quality);
        // Wraps the name in NGUI colour markup made from the quality colour and closed by [-].
        name = "[" + Common.GetColorString(qualityColor) + "]" + name + "[-]";
        string phyleString = Common.GetPhyleString((ePhyleType)m_mercenaryContent.PhyleType);
        // Result looks like coloured name, a space, the phyle text, three spaces, then "Lv." and
        // the display level from MercenaryManager.
        return name +" "+ phyleString + "   Lv." + SingletonObject<MercenaryManager>.GetInst().GetShowLevel(this.MyMercenaryData);
    }
}
