/*
 * One game object (model, weapon, effect, stage) made from an asset path. LoadObject takes an idle
 * copy from the pool of its ObjectType when IsMemoryFactory is set, otherwise loads the asset
 * through LoadHelp and instantiates it; the copy is then named, placed at BornPosition/BornRotation,
 * put on Layer and handed to CallBack (at once for a pooled copy, on arrival for a load).
 * DestroyGameObject gives a pooled copy back to its pool (Memory) or destroys the copy (Pool); a
 * load that arrives after DestroyGameObject is dropped.
 */
using UnityEngine;
using GameLibrary;

public class CObject
{
    private string m_strPath;
    private string m_strName = string.Empty;
    private ObjectCallback m_callBack = null;
    private bool m_bMemoryFactory = false;
    private eObjectType m_objectType = eObjectType.Monster;
    //小于0时不改层
    private int m_nLayer = -1;
    private Vector3 m_bornPosition = Vector3.zero;
    private Quaternion m_bornRotation = Quaternion.identity;

    private GameObject m_gameObject = null;
    private FactoryObject m_factoryObject = null;
    private bool m_bDestroyed = false;

    public CObject(string path)
    {
        m_strPath = path;
    }

    /// <summary>
    /// A copy kept in the pool of its type, handed to callBack; layer below 0 keeps the asset's own.
    /// </summary>
    public CObject(string path, eObjectType type, ObjectCallback callBack, int layer = -1)
    {
        m_strPath = path;
        m_objectType = type;
        m_callBack = callBack;
        m_nLayer = layer;
        m_bMemoryFactory = true;
    }

    public string Name
    {
        get { return m_strName; }
        set { m_strName = value; }
    }

    public ObjectCallback CallBack
    {
        get { return m_callBack; }
        set { m_callBack = value; }
    }

    public bool IsMemoryFactory
    {
        get { return m_bMemoryFactory; }
        set { m_bMemoryFactory = value; }
    }

    public eObjectType ObjectType
    {
        get { return m_objectType; }
        set { m_objectType = value; }
    }

    public int Layer
    {
        get { return m_nLayer; }
        set { m_nLayer = value; }
    }

    public Vector3 BornPosition
    {
        get { return m_bornPosition; }
        set { m_bornPosition = value; }
    }

    public Quaternion BornRotation
    {
        get { return m_bornRotation; }
        set { m_bornRotation = value; }
    }

    /// <summary>
    /// 加载出的对象(未加载完成时为null)
    /// </summary>
    public GameObject gameCObject
    {
        get { return m_gameObject; }
    }

    public Transform transform
    {
        get
        {
            if (m_gameObject == null)
            {
                return null;
            }
            return m_gameObject.transform;
        }
    }

    /// <summary>
    /// Where the object is, or where it will be born while it is still loading.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            if (m_gameObject == null)
            {
                return m_bornPosition;
            }
            return m_gameObject.transform.position;
        }
    }

    public void LoadObject()
    {
        m_bDestroyed = false;
        if (m_gameObject != null)
        {
            ObjectReady(m_gameObject);
            return;
        }
        if (string.IsNullOrEmpty(m_strPath) || m_strPath.Equals("0"))
        {
            MyLog.LogError("CObject path is empty: " + m_strName);
            if (m_callBack != null)
            {
                m_callBack(null);
            }
            return;
        }
        if (m_bMemoryFactory)
        {
            FactoryObject fo = BaseFactory.GetFactory(m_objectType).GetMemoryObj(m_strPath);
            if (fo != null)
            {
                m_factoryObject = fo;
                ObjectReady(fo.obj);
                return;
            }
        }
        LoadHelp.LoadObject(m_strPath, m_strPath, ThreadPriority.Normal, LoadAssetCompleted);
    }

    private void LoadAssetCompleted(string interim, Object asset)
    {
        // Destroyed (or loaded again) while the asset was on its way.
        if (m_bDestroyed || m_gameObject != null)
        {
            return;
        }
        GameObject prefab = asset as GameObject;
        if (prefab == null)
        {
            MyLog.LogError("CObject load failed: " + m_strPath);
            if (m_callBack != null)
            {
                m_callBack(null);
            }
            return;
        }
        GameObject go = Object.Instantiate(prefab);
        if (m_bMemoryFactory)
        {
            m_factoryObject = BaseFactory.GetFactory(m_objectType).AddMemoryObj(m_strPath, go);
        }
        ObjectReady(go);
    }

    private void ObjectReady(GameObject go)
    {
        m_gameObject = go;
        go.SetActive(true);
        if (!string.IsNullOrEmpty(m_strName))
        {
            go.name = m_strName;
        }
        go.transform.position = m_bornPosition;
        go.transform.rotation = m_bornRotation;
        if (m_nLayer >= 0)
        {
            Common.SetObjectAlllayer(go, m_nLayer);
        }
        if (m_callBack != null)
        {
            m_callBack(go);
        }
    }

    public void DestroyGameObject(eObjectDestroyType type)
    {
        m_bDestroyed = true;
        if (m_gameObject == null)
        {
            m_factoryObject = null;
            return;
        }
        if (m_factoryObject != null)
        {
            ObjectFactory factory = BaseFactory.GetFactory(m_objectType);
            if (type == eObjectDestroyType.Memory)
            {
                factory.RemoveMemoryObj(m_factoryObject);
            }
            else
            {
                factory.DeleteMemoryObj(m_factoryObject);
                Object.Destroy(m_gameObject);
            }
        }
        else
        {
            Object.Destroy(m_gameObject);
        }
        m_gameObject = null;
        m_factoryObject = null;
    }
}
