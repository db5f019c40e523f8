/*
 * Tints a monster by switching it to the AddColor shader and ramping that material's _Percent from
 * 0 to 1 over the particle info's OriginTime. When the monster dies, the references are dropped
 * and EffectEnd is scheduled 3 seconds later through UnityCallBackManager to queue the particle's
 * destruction.
 */
using UnityEngine;

//默认particle构造函数自动播放
public class CChangeColorParticle : CParticle
{
    CBaseNpc pNpc = null;
    Material m_material;
    float m_animationTime;
    float m_speed;
    float m_curFloat; 
    public CChangeColorParticle(uint uiParticleIndex, uint uiParticleType, CBaseNpc pNpc) 
        : base(uiParticleIndex, uiParticleType, false)
    {
        this.pNpc = pNpc;
        CreateMaterial();
    }

    public override void Update()
    {
        // Once pNpc is cleared, every Update queues destruction again through SetLeave until the
        // manager removes the particle.
        if (m_pParticleInfo == null || pNpc == null)
        {
            SetLeave();
            return;
        }
        if (m_state != eParticleState.WaitToDelete)
        {
            if (pNpc.IsDead())
            {
                pNpc = null;
                m_material = null;
                m_state = eParticleState.WaitToDelete;
                SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(3, EffectEnd, null);
            }
        }
        if (m_state == eParticleState.Update)
        {
            if (m_material == null)
            {
                SetLeave();
                return;
            }
            m_curFloat += Time.deltaTime*m_speed;
            m_curFloat = Mathf.Clamp01(m_curFloat);
            if (m_material.HasProperty("_Percent"))
            {
                m_material.SetFloat("_Percent", m_curFloat);
            }
        }
    }

    void CreateMaterial()
	{
        Shader AddColorShader = DynamicShader.GetShader(@"MyMobile/Monster/AddColor");
        if(AddColorShader == null)
        {
            return;
        }
        // pNpc must be a Monster, since the cast throws for any other CBaseNpc.
        m_material = ((Monster)pNpc).ChangeToShader(AddColorShader);
        if (m_material!=null && m_material.HasProperty("_Percent"))
        {
            m_curFloat = 0;
            m_material.SetFloat("_Percent", m_curFloat);
            m_material.SetColor("_Color", new Color(0.8156863f, 0.168627456f, 0.1686275f, 1f));
            m_animationTime = m_pParticleInfo.OriginTime;
            // Example: an OriginTime of 0.5 gives a speed of 2, so _Percent reaches 0.5 after 0.25
            // s and holds at 1 from 0.5 s on.
            m_speed = 1 / m_animationTime;
            m_state = eParticleState.Update;
        }
        else
        {
            SetLeave();
        }
	}

	void EffectEnd(params object[] args)
	{
        // The monster's material is restored only while both references remain; the death path
        // clears them first, so in that case EffectEnd only destroys the particle.
        if(m_material != null && pNpc != null)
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
