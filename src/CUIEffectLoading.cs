/*
 * One UI particle effect (a UIEffectHolder row) shown under an interface object. LoadUIEffect
 * loads the effect's prefab (a blank placeholder when the art is missing), puts a copy under the
 * parent and then calls the completion delegate with the arguments given at construction.
 * PlayOverRelease lets the effect play its table time once and then removes it; Release removes it
 * at once (Pool keeps the object hidden for the next effect of the same id).
 */
using UnityEngine;
using System.Collections.Generic;

public class CUIEffectLoading
{
    public enum EffectType
    {
        Invalid = 0,
        LoadRunning = 1,
        LoadComplete = 2,
    }

    public delegate void EffectLoadCompleteDelegate(params object[] args);

    private static Dictionary<uint, List<GameObject>> s_pool = new Dictionary<uint, List<GameObject>>();

    private uint m_effectID;
    private GameObject m_parent;
    private EffectLoadCompleteDelegate m_callback;
    private object[] m_args;
    private GameObject m_effectObj;
    private EffectType m_stage = EffectType.Invalid;
    private uint m_releaseCallback;

    public CUIEffectLoading(uint effectID, GameObject parent, EffectLoadCompleteDelegate callback, params object[] args)
    {
        m_effectID = effectID;
        m_parent = parent;
        m_callback = callback;
        m_args = args;
    }

    public GameObject EffectObj
    {
        get { return m_effectObj; }
    }

    public EffectType EffectStage
    {
        get { return m_stage; }
    }

    /// <summary>
    /// Shows the effect under its parent (or under parent when one is given), replacing the copy
    /// shown before.
    /// </summary>
    public void LoadUIEffect(GameObject parent = null)
    {
        if (parent != null)
        {
            m_parent = parent;
        }
        if (m_parent == null)
        {
            return;
        }
        UIEffectContent content = HolderManager.m_UIEffectHolder.GetStaticInfo(m_effectID);
        if (content == null)
        {
            MyLog.LogError("CUIEffectLoading: no UI effect " + m_effectID);
            m_stage = EffectType.Invalid;
            return;
        }
        RemoveEffectObject(eObjectDestroyType.Memory);
        m_stage = EffectType.LoadRunning;

        m_effectObj = TakeFromPool(m_effectID);
        if (m_effectObj == null)
        {
            GameObject prefab = Resources.Load(content.EffectPath, typeof(GameObject)) as GameObject;
            m_effectObj = Object.Instantiate(prefab);
            m_effectObj.name = prefab.name;
        }
        m_effectObj.transform.parent = m_parent.transform;
        m_effectObj.transform.localPosition = Vector3.zero;
        m_effectObj.transform.localRotation = Quaternion.identity;
        m_effectObj.transform.localScale = Vector3.one;
        m_effectObj.SetActive(true);
        m_stage = EffectType.LoadComplete;

        if (m_callback != null)
        {
            m_callback(m_args);
        }
    }

    /// <summary>
    /// Removes the effect once it has played its time from the table.
    /// </summary>
    public void PlayOverRelease()
    {
        UIEffectContent content = HolderManager.m_UIEffectHolder.GetStaticInfo(m_effectID);
        float time = content != null ? content.Time : 0f;
        if (m_releaseCallback != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_releaseCallback);
        }
        m_releaseCallback = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(time, new RegisterEvent(OnPlayOver));
    }

    public void Release(eObjectDestroyType destroyType = eObjectDestroyType.Memory)
    {
        if (m_releaseCallback != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_releaseCallback);
            m_releaseCallback = 0;
        }
        RemoveEffectObject(destroyType);
        m_stage = EffectType.Invalid;
    }

    private void OnPlayOver(params object[] args)
    {
        m_releaseCallback = 0;
        Release(eObjectDestroyType.Memory);
    }

    private void RemoveEffectObject(eObjectDestroyType destroyType)
    {
        if (m_effectObj == null)
        {
            m_effectObj = null;
            return;
        }
        if (destroyType == eObjectDestroyType.Pool)
        {
            m_effectObj.SetActive(false);
            m_effectObj.transform.parent = null;
            List<GameObject> pool = null;
            if (!s_pool.TryGetValue(m_effectID, out pool))
            {
                pool = new List<GameObject>();
                s_pool[m_effectID] = pool;
            }
            pool.Add(m_effectObj);
        }
        else
        {
            Object.Destroy(m_effectObj);
        }
        m_effectObj = null;
    }

    private static GameObject TakeFromPool(uint effectID)
    {
        List<GameObject> pool = null;
        if (!s_pool.TryGetValue(effectID, out pool))
        {
            return null;
        }
        while (pool.Count > 0)
        {
            GameObject obj = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            if (obj != null)
            {
                return obj;
            }
        }
        return null;
    }
}
