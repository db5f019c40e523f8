/*
 * Switches a monster's skinned renderer to a material loaded from the particle info's Path and
 * fades that material's _Percent from 1 to 0. The constructor applies the material, but nothing
 * moves until StartPlay schedules PlayEffect after DelayTime. PlayEffect turns the Update fade on
 * and schedules EffectEnd after OriginTime, which restores the monster's material and queues the
 * particle for destruction.
 */
using UnityEngine;

//默认particle构造函数自动播放
public class CChangeMaterialParticle : CParticle
{
    CBaseNpc pNpc = null;
    SkinnedMeshRenderer m_smr;
    Material m_material; 
    float m_animationTime;
    float m_speed;
    float m_curFloat; 
    public CChangeMaterialParticle(uint uiParticleIndex, uint uiParticleType, CBaseNpc pNpc) 
        : base(uiParticleIndex, uiParticleType, false)
    {
        this.pNpc = pNpc;
        CreateMaterial();
    }

    public override void Update()
    {
        if (m_pParticleInfo == null || pNpc == null)
        {
            SetLeave();
            return;
        }
        if (m_state == eParticleState.Update)
        {
            if (m_smr == null || m_material == null)
            {
                SetLeave();
                return;
            }
            m_curFloat -= Time.deltaTime*m_speed;
            m_curFloat = Mathf.Clamp01(m_curFloat);
            if (m_material.HasProperty("_Percent"))
            {
                m_material.SetFloat("_Percent", m_curFloat);
            }
        }
    }

    void CreateMaterial()
	{
		m_smr = pNpc.SkinnedRenderer;
		if(m_smr == null)
		{
			SetLeave();
			return;
		}
        m_material = DynamicShader.GetMaterials(m_pParticleInfo.Path);
        if (m_material!=null && m_material.HasProperty("_Percent"))
        {
            m_material.SetFloat("_Percent", 1);
            m_curFloat = 1;
            ((Monster)pNpc).ChangeToMaterial(m_material);
            // Reading the renderer's material after the swap makes later _Percent writes reach the
            // material the renderer holds rather than the loaded one.
            m_material = m_smr.material;
        }
        else
        {
            SetLeave();
			return;
        }
	}

    public void StartPlay()
    {
        // If construction already called SetLeave, m_material is null or the state is
        // WaitToDelete, so StartPlay leaves again here.
        if (m_material == null || m_state == eParticleState.WaitToDelete)
        {
            SetLeave();
            return;
        }
        m_animationTime = m_pParticleInfo.OriginTime;
        if (m_material.HasProperty("_Percent"))
        {
            // Starting from 1, an OriginTime of 2 gives a speed of 0.5 per second. With a
            // DelayTime of 0.3, the fade begins at 0.3 s and reaches 0 at 2.3 s.
            m_speed = m_curFloat / m_animationTime;
        }
        else
        {
            SetLeave();
            return;
        }
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_pParticleInfo.DelayTime, PlayEffect, null);
    }
    void PlayEffect(params object[] args)
    {
        m_state = eParticleState.Update;
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_animationTime, EffectEnd, null);
    }
	void EffectEnd(params object[] args)
	{
        if (m_material != null && pNpc != null)
        {
            ((Monster)pNpc).RestoreChangeMaterialParticleMaterial();
        }
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
    }
    void SetLeave()
    {
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
        m_state = eParticleState.WaitToDelete;
    }
}
