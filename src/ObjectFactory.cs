/*
 * A memory pool of loaded objects of one kind (weapons, NPC models, UI scenes, effects...), keyed by
 * asset path. AddMemoryObj registers a new copy as in use, RemoveMemoryObj puts a copy back
 * (hidden under the factory's root) and GetMemoryObj hands an idle copy out again. ClearAllMemory
 * destroys the idle copies, and with bClearUsing also those still in use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLibrary
{
    public class ObjectFactory
    {
        protected string m_strFactoryName;
        private GameObject m_root = null;
        //空闲的对象(按路径)
        private Dictionary<string, List<FactoryObject>> m_memoryDict = new Dictionary<string, List<FactoryObject>>();
        //正在使用的对象
        private List<FactoryObject> m_usingList = new List<FactoryObject>();

        public ObjectFactory(string strFactoryName)
        {
            m_strFactoryName = strFactoryName;
        }

        /// <summary>
        /// Parent of the idle copies; made again when the engine has destroyed it.
        /// </summary>
        protected Transform Root
        {
            get
            {
                if (m_root == null)
                {
                    m_root = new GameObject(m_strFactoryName + "Factory");
                    Object.DontDestroyOnLoad(m_root);
                }
                return m_root.transform;
            }
        }

        /// <summary>
        /// 取一个空闲的对象，没有时返回null
        /// </summary>
        public virtual FactoryObject GetMemoryObj(string path)
        {
            List<FactoryObject> list = null;
            if (path == null || !m_memoryDict.TryGetValue(path, out list))
            {
                return null;
            }
            while (list.Count > 0)
            {
                FactoryObject fo = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                // Copies destroyed with their parent or by a scene change are dropped.
                if (fo.obj == null)
                {
                    continue;
                }
                fo.bUsing = true;
                fo.obj.transform.parent = null;
                fo.obj.SetActive(true);
                m_usingList.Add(fo);
                return fo;
            }
            return null;
        }

        /// <summary>
        /// 登记一个新加载的对象(使用中)
        /// </summary>
        public FactoryObject AddMemoryObj(string path, GameObject obj)
        {
            FactoryObject fo = new FactoryObject(path, obj);
            m_usingList.Add(fo);
            return fo;
        }

        /// <summary>
        /// 回收对象到内存池
        /// </summary>
        public void RemoveMemoryObj(FactoryObject fo)
        {
            if (fo == null || !fo.bUsing)
            {
                return;
            }
            m_usingList.Remove(fo);
            fo.bUsing = false;
            if (fo.obj == null)
            {
                return;
            }
            fo.obj.SetActive(false);
            fo.obj.transform.parent = Root;
            List<FactoryObject> list = null;
            if (!m_memoryDict.TryGetValue(fo.path, out list))
            {
                list = new List<FactoryObject>();
                m_memoryDict.Add(fo.path, list);
            }
            list.Add(fo);
        }

        /// <summary>
        /// 对象被使用者销毁时，从工厂中去掉
        /// </summary>
        public void DeleteMemoryObj(FactoryObject fo)
        {
            if (fo == null)
            {
                return;
            }
            m_usingList.Remove(fo);
            List<FactoryObject> list = null;
            if (m_memoryDict.TryGetValue(fo.path, out list))
            {
                list.Remove(fo);
            }
            fo.bUsing = false;
        }

        /// <summary>
        /// Number of idle copies kept for a path.
        /// </summary>
        public int GetMemoryCount(string path)
        {
            List<FactoryObject> list = null;
            if (path == null || !m_memoryDict.TryGetValue(path, out list))
            {
                return 0;
            }
            return list.Count;
        }

        /// <summary>
        /// 清除内存池；bClearUsing为true时连使用中的对象一起销毁
        /// </summary>
        public void ClearAllMemory(bool bClearUsing = false)
        {
            foreach (KeyValuePair<string, List<FactoryObject>> kvp in m_memoryDict)
            {
                foreach (FactoryObject fo in kvp.Value)
                {
                    if (fo.obj != null)
                    {
                        Object.Destroy(fo.obj);
                    }
                    fo.obj = null;
                }
            }
            m_memoryDict.Clear();
            if (bClearUsing)
            {
                foreach (FactoryObject fo in m_usingList)
                {
                    if (fo.obj != null)
                    {
                        Object.Destroy(fo.obj);
                    }
                    fo.obj = null;
                    fo.bUsing = false;
                }
                m_usingList.Clear();
            }
        }
    }
}
