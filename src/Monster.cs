/*
 * A monster in battle (MonsterHolder row; also the NPC a protect battle guards). Its card grows
 * with its level from the row's [base, growth] HP, attack and defence, changed by the tarot
 * monster effects and the map effects on monsters; extra skills from the spawner become passives.
 * Its AI (the row's BaseAI) hunts the nearest enemy with its normal attack and skills. When its
 * dead action is over its body is hidden. Particles can swap its material for a while
 * (ChangeToShader / ChangeToMaterial, undone by RestoreChangeMaterialParticleMaterial).
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A battle monster built from its MonsterHolder row. Init stores the row and the fields derived
/// from it and registers the spawner's extra skills as passives before handing over to the base
/// class. InitCharacterCard grows HP, attack and defence with level and adds the tarot changes. It
/// then stores the result as the origin card, applies map effects and lets the base finish. LoadAI
/// gives the AI the row's normal attack and skills, and a loaded model then fetches its animator
/// controller. For material swaps, the first swap saves the renderer's material so a restore
/// returns to the look from before any effect.
/// </summary>
public class Monster : CBaseNpc
{
    /// <summary>
    /// This row is set in Init. GetNpcSortType and GetName check it for null, but IsHitDown,
    /// IsBeatFly, LoadAI and InitCharacterCard read it directly, so they need Init to have found
    /// the row.
    /// </summary>
    private MonsterContent m_pMonsterContent = null;
    private MonsterModelContent m_pModelContent = null;
    //特效换材质前的材质
    private Material m_originMaterial = null;

    public Monster()
    {
    }

    public override bool Init(BattleScene battlescene, uint index, uint uiNpcID, eNpcGroup group, int nLevel, eNpcSort sort, Vector3 position, Quaternion rotation, string tag, List<int> ExtraAiList = null, Dictionary<int, int> ExtraSkillDict = null)
    {
        m_pMonsterContent = HolderManager.m_MonsterHolder.GetStaticInfo(uiNpcID);
        if (m_pMonsterContent == null)
        {
            // Without a row, Init returns false and base.Init is never called.
            MyLog.LogError("no monster config: " + uiNpcID);
            return false;
        }
        m_pModelContent = m_pMonsterContent.ModelLoader;
        // The first argument is half of the row's MoveSpeed and the second is MoveSpeed itself.
        SetOrigionSpeed(m_pMonsterContent.MoveSpeed * 0.5f, m_pMonsterContent.MoveSpeed);
        WeaponID = (uint)m_pMonsterContent.WeaponID;
        m_uiDefaultSkillID = (uint)m_pMonsterContent.NormalAttack;
        // A Size of zero or below falls back to a scale of 1.
        m_modelSize = m_pMonsterContent.Size > 0f ? m_pMonsterContent.Size : 1f;
        m_nLayer = eGameLayer.HeroMonster;
        // The list is emptied before the extra skills go in, so it holds only this spawn's
        // passives.
        m_unActiveSkillList.Clear();
        if (ExtraSkillDict != null)
        {
            foreach (KeyValuePair<int, int> kvp in ExtraSkillDict)
            {
                // Each key is a SkillUpHolder key, and its value is passed along with that skill.
                AddUnActiveSkill(HolderManager.m_SkillUpHolder.GetStaticInfo(kvp.Key), kvp.Value);
            }
            BattleInfoMediator battleInfo = SingletonObject<BattleInfoMediator>.GetInst();
            // The battle info screen hears of the special skills only if it is already open.
            if (battleInfo.IsOpen)
            {
                battleInfo.SetSpecialSkill((int)uiNpcID, ExtraSkillDict);
            }
        }
        return base.Init(battlescene, index, uiNpcID, group, nLevel, sort, position, rotation, tag, ExtraAiList, ExtraSkillDict);
    }

    public override void InitCharacterCard(int wLevel)
    {
        // A level below 1 counts as 1, so the growth term (level - 1) is never negative.
        int level = wLevel < 1 ? 1 : wLevel;
        TarotManager tarot = SingletonObject<TarotManager>.GetInst();
        double maxHp = GrowValue(m_pMonsterContent.Hp, level);
        double attack = GrowValue(m_pMonsterContent.Attack, level);
        double defence = GrowValue(m_pMonsterContent.Defence, level);
        // Each tarot change is a delta computed from the grown value and added to it.
        maxHp += tarot.GetTarotAttr(maxHp, eTarotEffectType.MonsterHP);
        attack += tarot.GetTarotAttr(attack, eTarotEffectType.MonsterAttack);
        defence += tarot.GetTarotAttr(defence, eTarotEffectType.MonsterDefence);
        // Move and attack speed start as a factor of 1 that the tarot deltas adjust.
        double moveSpeed = 1;
        moveSpeed += tarot.GetTarotAttr(moveSpeed, eTarotEffectType.MonsterMoveSpeed);
        double attackSpeed = 1;
        attackSpeed += tarot.GetTarotAttr(attackSpeed, eTarotEffectType.MonsterAttackSpeed);

        stCharacterCard card = new stCharacterCard(true);
        card.SetAttr(EnumAttr.ATTR_MAXHP, maxHp);
        card.SetAttr(EnumAttr.ATTR_ATTACK, attack);
        card.SetAttr(EnumAttr.ATTR_DEFENSE, defence);
        card.SetAttr(EnumAttr.ATTR_SPEED, moveSpeed);
        card.SetAttr(EnumAttr.ATTR_ATTACKSPEED, attackSpeed);
        card.SetAttr(EnumAttr.ATTR_CRITRATE, 0.05);
        card.SetAttr(EnumAttr.ATTR_CRITHURT, 0.5);
        // The origin card is stored before UpdateMapAttr(3) and base.InitCharacterCard, which come
        // after it.
        m_pOriginCard = card;
        UpdateMapAttr(3);
        base.InitCharacterCard(level);
        // HP and MP start full, and they are set only after the final card is built.
        SetHp(GetMaxHp());
        SetMp(GetMaxMp());
    }

    /// <summary>
    /// [基础值, 每级成长]：等级10、[100, 20]得280
    /// </summary>
    private static double GrowValue(List<int> values, int level)
    {
        // A null or empty list gives 0. A single entry gives the base value with no growth, and at
        // level 1 the growth term is also zero.
        if (values == null || values.Count == 0)
        {
            return 0;
        }
        double value = values[0];
        if (values.Count > 1)
        {
            value += values[1] * (level - 1);
        }
        return value;
    }

    protected override void LoadAI()
    {
        base.LoadAI();
        // Keying by skill id removes duplicates. An id of 0 in the normal attack or the skill list
        // is skipped, and the values stay null.
        Dictionary<int, CSkillupInfo> skillDict = new Dictionary<int, CSkillupInfo>();
        if (m_pMonsterContent.NormalAttack != 0)
        {
            skillDict[m_pMonsterContent.NormalAttack] = null;
        }
        if (m_pMonsterContent.SkillList != null)
        {
            foreach (int skillID in m_pMonsterContent.SkillList)
            {
                if (skillID != 0)
                {
                    skillDict[skillID] = null;
                }
            }
        }
        m_pAI.SetAI((uint)m_pMonsterContent.BaseAI, m_extraAIList, skillDict);
    }

    protected override void CreateNpc(Vector3 position, Quaternion rotation)
    {
        // Without a model record, the error is logged and no model is loaded.
        if (m_pModelContent == null)
        {
            MyLog.LogError("no monster model: " + m_uiNpcType);
            return;
        }
        // Named by battle index, as the battle scene registers it.
        LoadModel(m_pModelContent.Path, eObjectType.Monster, m_uiIndex.ToString(), position, rotation);
    }

    protected override void LoadNpcCompleted(GameObject o, params object[] args)
    {
        // A failed load stops here, so no animator controller is loaded and BornScript does not
        // run.
        if (o == null)
        {
            return;
        }
        base.LoadNpcCompleted(o, args);
        LoadHelp.LoadObject(string.Empty, m_pModelContent.AniPath, ThreadPriority.High, LoadAcnimatorCtrl);
        BornScript();
    }

    protected override void BuildAnimator(Animator animator)
    {
        base.BuildAnimator(animator);
        // A new ragdoll is made each time an animator is built.
        m_pRagdoll = new CRagdoll();
        m_pRagdoll.Init(this);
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
    /// 死亡动作结束后隐藏尸体(战斗场景结束时释放)
    /// </summary>
    public override void RemoveNpc()
    {
        base.RemoveNpc();
        if (m_myTrans != null)
        {
            m_myTrans.gameObject.SetActive(false);
        }
    }

    public override string GetName()
    {
        return m_pMonsterContent == null ? string.Empty : Common.GetText(m_pMonsterContent.NpcName);
    }

    public override eNpcSortType GetNpcSortType()
    {
        return (m_pMonsterContent != null && m_pMonsterContent.IsBoss) ? eNpcSortType.ChapterBoss : eNpcSortType.NormalMonster;
    }

    public override List<float> GetAniMoveSpeed()
    {
        if (m_pModelContent == null || m_pModelContent.AniMoveSpeed == null)
        {
            return base.GetAniMoveSpeed();
        }
        return m_pModelContent.AniMoveSpeed;
    }

    /// <summary>
    /// Bosses are neither stunned by hits nor knocked flying.
    /// </summary>
    public override bool IsHitDown()
    {
        return base.IsHitDown() && !m_pMonsterContent.IsBoss;
    }

    public override bool IsBeatFly()
    {
        return base.IsBeatFly() && !m_pMonsterContent.IsBoss;
    }

    #region 换材质
    public Material ChangeToShader(Shader shader)
    {
        // This copies the saved original material and changes the copy's shader, so the original
        // is left untouched and can be restored later.
        SkinnedMeshRenderer renderer = SkinnedRenderer;
        if (renderer == null || shader == null)
        {
            return null;
        }
        // Only the first swap saves a material. Later swaps keep that same original, so a restore
        // goes back to the look from before any effect.
        SaveOriginMaterial(renderer);
        Material material = new Material(m_originMaterial);
        material.shader = shader;
        renderer.material = material;
        return material;
    }

    public void ChangeToMaterial(Material material)
    {
        SkinnedMeshRenderer renderer = SkinnedRenderer;
        if (renderer == null || material == null)
        {
            return;
        }
        SaveOriginMaterial(renderer);
        renderer.material = material;
    }

    private void SaveOriginMaterial(SkinnedMeshRenderer renderer)
    {
        if (m_originMaterial == null)
        {
            m_originMaterial = renderer.material;
        }
    }

    /// <summary>
    /// The original is put back and the saved slot is cleared, so the next swap saves the
    /// renderer's current material again.
    /// </summary>
    public void RestoreChangeMaterialParticleMaterial()
    {
        SkinnedMeshRenderer renderer = SkinnedRenderer;
        if (renderer != null && m_originMaterial != null)
        {
            renderer.material = m_originMaterial;
        }
        m_originMaterial = null;
    }

    public override void ResetMaterial()
    {
        // The particle swap is undone before the base resets the material.
        RestoreChangeMaterialParticleMaterial();
        base.ResetMaterial();
    }
    #endregion
}
