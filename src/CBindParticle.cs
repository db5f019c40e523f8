/*
 * Attaches a loaded effect to a named bone of a parent object and keeps it following that parent.
 * The constructor looks up the bone named by the particle info's BindPoint and removes the effect
 * if there is none. If the bone is inactive in the hierarchy, it finds or creates a holder object
 * under the root, named after the bone plus "_active". On load the effect is parented to the bone,
 * or to the holder when the bone is inactive, and Update copies the bone's world position and
 * rotation onto the holder.
 */
using UnityEngine;
//主要技能特效类
//生命周期内保持和Parent相同，可以设置挂载点等信息
public class CBindParticle : CParticle
{
	public delegate void OnEffectLoadComplete(GameObject o);
	private GameObject m_Parent;
	private GameObject m_ParentClone;
    private ParticleSystem[] m_particleSystem;
	private Transform m_bindTrans;
	private bool m_bPushCongener = false;
	public OnEffectLoadComplete onEffectLoadComplete;
	public CBindParticle(uint uiParticleIndex, uint uiParticleType, GameObject pParent, bool bPushCongener, bool bIgnorePause, OnEffectLoadComplete loadCallBack)
            :base(uiParticleIndex, uiParticleType, bIgnorePause)
	{
		m_Parent = pParent;
		m_bPushCongener = bPushCongener;
		onEffectLoadComplete = loadCallBack;
        string strBindArtPoint = m_pParticleInfo.BindPoint;
        m_bindTrans = Common.GetBone(m_Parent.transform,strBindArtPoint);
        m_ParentClone = null;
		if(null == m_bindTrans)
		{
			Remove();
			return;
		}
        if (!(m_bindTrans.gameObject.activeInHierarchy))
        {
            string namestr = m_bindTrans.name + "_active";
            Transform canClon = Common.GetBone(m_bindTrans.root, namestr);
            if (null == canClon)
            {
                m_ParentClone = new GameObject(namestr);
                // The holder hangs off the root rather than the bone, so it does not follow the
                // bone by itself, which is why Update copies the bone's pose onto it.
                m_ParentClone.transform.parent = m_bindTrans.root;
            }
            else if (null == m_ParentClone)
            {
                m_ParentClone = canClon.gameObject;
            }
        }

	}
	protected override void LoadParticleCompleted(GameObject o, params object[] args)
	{
		base.LoadParticleCompleted (o, args);
		if (null == o)
		{
			return;
		}
		if (m_Parent != null && m_ParticleObj != null)
		{
            if (m_bindTrans.gameObject.activeInHierarchy)
            {
                MyTrans.parent = m_bindTrans;
            }
            else
            {
                if (null == m_ParentClone)
                {
                    Remove();
                    return;
                }
                MyTrans.parent = m_ParentClone.transform;
            }

            SetParticleSimulationSpace(false);
            MyTrans.localPosition = m_offsetPos;
            MyTrans.localRotation = Quaternion.identity;

            var scaleValue = m_pParticleInfo.Scale;
            // Scale.x drives the local x axis and Scale.y drives the local z axis, with y fixed at
            // 1.
            MyTrans.localScale = new Vector3(scaleValue.x, 1, scaleValue.y);
            SetParticleSimulationSpace(true);
            
            SetActive(o, true);
		}
		if (m_bPushCongener)
		{
			// When m_bPushCongener is set, other effects with the same key on the same parent are
			// destroyed, and the destroy callback receives this effect's index.
			SingletonObject<CParticleManager>.GetInst().DestroySameBindEffect(this, (uint)m_pParticleInfo.Key, m_Parent);
			if (m_destoryCallback != null)
			{
				m_destoryCallback(m_uiParticleIndex);
			}
		}
		if (onEffectLoadComplete != null)
			onEffectLoadComplete(o);
	}
	public GameObject Parent
	{
		get
		{
			return m_Parent;
		}
	}
	public override void Update()
	{
		base.Update();
		if (null != m_ParentClone && null != m_bindTrans)
		{
			m_ParentClone.transform.position = m_bindTrans.position;
            m_ParentClone.transform.eulerAngles = m_bindTrans.eulerAngles;
		}
	}

    public override void Remove(System.Type type = null)
	{
		bool bShared = false;
		if (null != m_ParentClone)
		{
			foreach (Transform child in m_ParentClone.transform)
			{
				if (null == m_ParticleObj || child != m_ParticleObj.transform)
				{
					bShared = true;
				}
			}
		}
		base.Remove(type);
		if (null != m_ParentClone && !bShared)
		{
            GameObject.Destroy(m_ParentClone);
		}
	}
}
