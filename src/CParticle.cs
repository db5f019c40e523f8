/*
 * One effect in the world, made from its particle record (ParticleHolder): the constructor looks
 * the record up, LoadParticle (called by CParticleManager once the subclass is set up) starts
 * loading the effect object, and LoadParticleCompleted keeps the object and shows it. Update
 * counts the record's OriginTime (0 = plays until removed) and removes the effect when it is
 * over. Remove hides it and queues it for CParticleManager, which destroys it at the end of its
 * next Update. Subclasses bind the object to a bone, the camera or a monster.
 */
using UnityEngine;

/// <summary>
/// 特效基类
/// </summary>
public class CParticle
{
    public delegate void OnDestroyCallback(uint uiParticleIndex);

    protected uint m_uiParticleIndex;
    protected ParticleContent m_pParticleInfo;
    protected eParticleState m_state = eParticleState.Update;
    // 特效资源
    protected CObject m_ParticleObj;
    protected GameObject m_gameObj;
    protected Vector3 m_offsetPos = Vector3.zero;
    // 被顶掉或删除时回调
    public OnDestroyCallback m_destoryCallback;

    private bool m_bIgnorePause;
    private float m_fLifeTime = 0f;
    private bool m_bRemoved = false;
    private bool m_bWorldPlace = false;
    private Vector3 m_eulerAngles = Vector3.zero;

    public CParticle(uint uiParticleIndex, uint uiParticleType, bool bIgnorePause)
    {
        m_uiParticleIndex = uiParticleIndex;
        m_bIgnorePause = bIgnorePause;
        m_pParticleInfo = HolderManager.m_ParticleHolder.GetStaticInfo(uiParticleType);
        if (m_pParticleInfo == null)
        {
            MyLog.LogError("particle not found: " + uiParticleType);
            m_state = eParticleState.WaitToDelete;
        }
    }

    /// <summary>
    /// 开始加载特效资源(构造完成后调用，加载回调可能立即到来)
    /// </summary>
    public void LoadParticle()
    {
        if (m_bRemoved || m_ParticleObj != null || m_pParticleInfo == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(m_pParticleInfo.Path) || m_pParticleInfo.Path.Equals("0"))
        {
            return;
        }
        m_ParticleObj = new CObject(m_pParticleInfo.Path, eObjectType.Particle, LoadParticleCompleted);
        m_ParticleObj.Name = m_pParticleInfo.Key.ToString();
        m_ParticleObj.LoadObject();
    }

    public uint ParticleKey
    {
        get { return m_pParticleInfo == null ? 0 : (uint)m_pParticleInfo.Key; }
    }

    public bool IgnorePause
    {
        get { return m_bIgnorePause; }
    }

    public bool IsRemoved
    {
        get { return m_bRemoved; }
    }

    /// <summary>
    /// 特效物体的Transform(加载完成前为null)
    /// </summary>
    public Transform MyTrans
    {
        get { return m_gameObj == null ? null : m_gameObj.transform; }
    }

    /// <summary>
    /// 放在世界坐标的特效(地面特效)：位置与朝向，加载完成前设置的在加载完成时生效
    /// </summary>
    public void SetTransform(Vector3 position, Vector3 eulerAngles)
    {
        m_bWorldPlace = true;
        m_offsetPos = position;
        m_eulerAngles = eulerAngles;
        if (MyTrans != null)
        {
            MyTrans.position = position;
            MyTrans.eulerAngles = eulerAngles;
        }
    }

    protected virtual void LoadParticleCompleted(GameObject o, params object[] args)
    {
        if (o == null)
        {
            return;
        }
        m_gameObj = o;
        if (m_bWorldPlace)
        {
            o.transform.position = m_offsetPos;
            o.transform.eulerAngles = m_eulerAngles;
        }
        if (m_bRemoved)
        {
            SetActive(o, false);
            return;
        }
        SetActive(o, true);
    }

    public virtual void Update()
    {
        if (m_state != eParticleState.Update || m_pParticleInfo == null)
        {
            return;
        }
        if (m_pParticleInfo.OriginTime <= 0f)
        {
            return;
        }
        m_fLifeTime += Time.deltaTime;
        if (m_fLifeTime >= m_pParticleInfo.DelayTime + m_pParticleInfo.OriginTime)
        {
            Remove();
        }
    }

    /// <summary>
    /// 删除特效；type 不为空时只删除该类型的特效
    /// </summary>
    public virtual void Remove(System.Type type = null)
    {
        if (type != null && !type.IsInstanceOfType(this))
        {
            return;
        }
        if (m_bRemoved)
        {
            return;
        }
        m_bRemoved = true;
        m_state = eParticleState.WaitToDelete;
        if (m_gameObj != null)
        {
            SetActive(m_gameObj, false);
        }
        SingletonObject<CParticleManager>.GetInst().AddDestroyParticle(m_uiParticleIndex);
    }

    /// <summary>
    /// 由CParticleManager调用：真正销毁特效物体
    /// </summary>
    public void Destroy()
    {
        m_bRemoved = true;
        if (m_ParticleObj != null)
        {
            m_ParticleObj.DestroyGameObject(eObjectDestroyType.Memory);
            m_ParticleObj = null;
        }
        m_gameObj = null;
    }

    /// <summary>
    /// 暂停/恢复特效播放
    /// </summary>
    public void Pause(bool bPause)
    {
        if (m_gameObj == null)
        {
            return;
        }
        ParticleSystem[] systems = m_gameObj.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].playbackSpeed = bPause ? 0f : 1f;
        }
    }

    protected void SetActive(GameObject o, bool bActive)
    {
        if (o == null)
        {
            return;
        }
        o.SetActive(bActive);
        ParticleSystem[] systems = o.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            if (bActive)
            {
                systems[i].Play();
            }
            else
            {
                systems[i].Stop();
            }
        }
    }

    /// <summary>
    /// 设置粒子的模拟空间：true 世界空间，false 本地空间(挂点时先用本地空间，避免拖尾)
    /// </summary>
    protected void SetParticleSimulationSpace(bool bWorld)
    {
        if (m_gameObj == null)
        {
            return;
        }
        ParticleSystem[] systems = m_gameObj.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < systems.Length; i++)
        {
            systems[i].simulationSpace = bWorld ? ParticleSystemSimulationSpace.World : ParticleSystemSimulationSpace.Local;
        }
    }
}
