/*
 * Keeps every world effect (CParticle) under an index: CreateBindEffect hangs an effect on a
 * bone of an object, CreateGroundEffect places one in the world; GetParticle finds one by index.
 * Update runs the effects (while paused only those that ignore the pause) and then destroys the
 * ones queued through AddDestroyParticle. Release destroys them all when a scene is left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效管理
/// </summary>
public class CParticleManager : SingletonObject<CParticleManager>
{
    /// <summary>
    /// Counter behind NewIndex; it holds the last index handed out, and 0 is never used for an
    /// effect.
    /// </summary>
    private uint m_uiParticleIndex = 0;
    private Dictionary<uint, CParticle> m_particleDict = new Dictionary<uint, CParticle>();
    /// <summary>
    /// Indexes queued by AddDestroyParticle; each is destroyed at the end of the next Update, not
    /// at once.
    /// </summary>
    private List<uint> m_destroyList = new List<uint>();
    /// <summary>
    /// Reused each Update to hold a copy of the effects, so the dictionary can change while they
    /// run.
    /// </summary>
    private List<CParticle> m_updateList = new List<CParticle>();
    private bool m_bPause = false;

    public CParticleManager()
    {
    }

    public CParticle GetParticle(uint uiIndex)
    {
        CParticle particle = null;
        m_particleDict.TryGetValue(uiIndex, out particle);
        return particle;
    }

    /// <summary>
    /// 挂点特效；bPushCongener 为true时顶掉同一物体上的同类特效
    /// </summary>
    public uint CreateBindEffect(uint uiParticleID, GameObject parent, bool bPushCongener)
    {
        // Returns 0, the index no effect ever gets, so a caller can tell that nothing was made.
        if (parent == null)
        {
            return 0;
        }
        uint index = NewIndex();
        CBindParticle particle = new CBindParticle(index, uiParticleID, parent, bPushCongener, false, null);
        // The effect is entered before its load starts, because the load callback may arrive at
        // once and the index must already be found.
        m_particleDict.Add(index, particle);
        particle.LoadParticle();
        return index;
    }

    /// <summary>
    /// 地面特效(世界坐标)
    /// </summary>
    public uint CreateGroundEffect(uint uiParticleID, Vector3 position, Vector3 eulerAngles, bool bIgnorePause)
    {
        uint index = NewIndex();
        CParticle particle = new CParticle(index, uiParticleID, bIgnorePause);
        particle.SetTransform(position, eulerAngles);
        m_particleDict.Add(index, particle);
        particle.LoadParticle();
        return index;
    }

    /// <summary>
    /// 删除同一物体上同类(同表ID)的其他挂点特效
    /// </summary>
    public void DestroySameBindEffect(CBindParticle self, uint uiParticleKey, GameObject parent)
    {
        foreach (KeyValuePair<uint, CParticle> pair in m_particleDict)
        {
            CBindParticle bind = pair.Value as CBindParticle;
            if (bind == null || bind == self || bind.IsRemoved)
            {
                continue;
            }
            if (bind.Parent == parent && bind.ParticleKey == uiParticleKey)
            {
                // Only queues the other effect, because removing it here would change the
                // dictionary while it is being enumerated.
                AddDestroyParticle(pair.Key);
            }
        }
    }

    public void AddDestroyParticle(uint uiIndex)
    {
        // Skips an index already queued, so a second Remove or push does not queue it twice.
        if (!m_destroyList.Contains(uiIndex))
        {
            m_destroyList.Add(uiIndex);
        }
    }

    /// <summary>
    /// 战斗暂停时暂停特效
    /// </summary>
    public void Pause(bool bPause)
    {
        m_bPause = bPause;
        foreach (KeyValuePair<uint, CParticle> pair in m_particleDict)
        {
            if (!pair.Value.IgnorePause)
            {
                pair.Value.Pause(bPause);
            }
        }
    }

    public void Update()
    {
        m_updateList.Clear();
        m_updateList.AddRange(m_particleDict.Values);
        for (int i = 0, count = m_updateList.Count; i < count; i++)
        {
            CParticle particle = m_updateList[i];
            // A paused effect does not run its Update, so its lifetime does not count down during
            // the pause.
            if (m_bPause && !particle.IgnorePause)
            {
                continue;
            }
            particle.Update();
        }

        for (int i = 0; i < m_destroyList.Count; i++)
        {
            CParticle particle = null;
            // An index no longer in the dictionary (for example, cleared by Release) is skipped.
            if (m_particleDict.TryGetValue(m_destroyList[i], out particle))
            {
                m_particleDict.Remove(m_destroyList[i]);
                particle.Destroy();
            }
        }
        m_destroyList.Clear();
    }

    /// <summary>
    /// 切换场景时删除全部特效
    /// </summary>
    public void Release()
    {
        // Destroys every effect directly, whether or not it was queued; the queue is then cleared,
        // so none is destroyed twice.
        foreach (KeyValuePair<uint, CParticle> pair in m_particleDict)
        {
            pair.Value.Destroy();
        }
        m_particleDict.Clear();
        m_destroyList.Clear();
        m_bPause = false;
    }

    private uint NewIndex()
    {
        ++m_uiParticleIndex;
        // Skips 0 when the counter wraps: after 4294967295 comes 0, which is stepped over to 1.
        if (m_uiParticleIndex == 0)
        {
            ++m_uiParticleIndex;
        }
        return m_uiParticleIndex;
    }
}
