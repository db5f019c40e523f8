// Stand-in for the Unity engine's GameObject: a node of the scene hierarchy holding components.
// GameObject.CreatePlaceholder(name) makes a blank placeholder (a not-shipped prefab): its Transform.Find
// makes missing children on the spot and GetComponent adds missing engine/NGUI components on the spot
// (GetComponentInChildren on a blank child of its own).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_IsPlaceholder;
        // A blank group made on the spot around a blank element (see Transform.Find); lookups by name see through it.
        internal bool m_IsElementGroup;
        private string m_Tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false)
        {
        }

        private GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!isAsset)
            {
                EngineHost.Register(this);
            }
        }

        // A blank placeholder for art the project does not ship, held like a loaded prefab (outside the scene
        // until instantiated or parented into it). Resources.Load and the project's loader hand these out.
        public static GameObject CreatePlaceholder(string name)
        {
            GameObject go = new GameObject(name, true);
            go.m_IsPlaceholder = true;
            return go;
        }

        internal static GameObject CreateChildOf(Transform parent, string name, bool placeholder)
        {
            GameObject go = new GameObject(name, parent.gameObject.m_IsAsset);
            go.m_IsPlaceholder = placeholder;
            go.m_Transform.SetParent(parent, false);
            return go;
        }

        internal static GameObject CreateClone(string name, bool isAsset)
        {
            return new GameObject(name, isAsset);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is kept as the tag here, and null becomes Untagged; Unity rejects a tag
            // that is not defined in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                EngineHost.OnActiveChanged(this, isActive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return EngineHost.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            if (m_IsPlaceholder && EngineHost.IsBlankable(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in m_Components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
            return result.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    result.Add(component);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found, true);
            if (found.Count > 0)
            {
                return found[0];
            }
            if (m_IsPlaceholder && EngineHost.IsBlankable(type))
            {
                // As in a prefab, the widget sits on a child (a button's label), so hiding it
                // leaves this object shown.
                return CreateChildOf(m_Transform, type.Name, true).AddComponent(type);
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, found, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in t.m_GameObject.m_Components)
                {
                    if (type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    found.Add(component);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(type, includeInactive, found, firstOnly);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method on every MonoBehaviour of this active object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.SendTo(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Finds an active scene object by name, or by path from a root ("Root/Child").
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                string path = name.TrimStart('/');
                slash = path.IndexOf('/');
                string rootName = slash >= 0 ? path.Substring(0, slash) : path;
                foreach (GameObject go in EngineHost.SceneObjects())
                {
                    if (go.m_Transform.m_Parent != null || go.name != rootName)
                    {
                        continue;
                    }
                    Transform found = slash >= 0 ? go.m_Transform.FindExisting(path.Substring(slash + 1)) : go.m_Transform;
                    if (found != null && found.m_GameObject.activeInHierarchy)
                    {
                        return found.m_GameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
