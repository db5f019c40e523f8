// Stand-in for the Unity engine's player loop: the host (example or test) calls Step to run one frame
// (pending Starts, Update, coroutines, navigation agents, LateUpdate, end-of-frame destroys) and Reset to clear
// everything between runs. Nothing else drives time. QuitRequested is set by Application.Quit().
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene in static lists of objects, scripts, running coroutines and timed destroys,
    /// and Step prunes destroyed objects and scripts at the end of each frame. Scripts on objects
    /// flagged m_IsAsset are not registered and get no messages until MakeLive registers the whole
    /// subtree, which Clone and OnParentChanged do once a copy lands outside an asset. Activation,
    /// enable and destroy changes send Awake, OnEnable, OnDisable and OnDestroy through Messages,
    /// and deactivating or destroying a script stops its coroutines.
    /// </summary>
    public static class EngineHost
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        private static bool s_QuitSent;

        public static bool QuitRequested { get; set; }

        // Runs one frame with the given time step (seconds of real time; game time is scaled by Time.timeScale).
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            // Step sends no FixedUpdate in this stub, unlike Unity's player loop, which also calls
            // FixedUpdate at its fixed time step.
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (CanUpdate(behaviour))
                {
                    Messages.Call(behaviour, "Update", null, false);
                }
            }
            RunCoroutines();
            NavMeshAgent.StepAll(Time.deltaTime);
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (CanUpdate(behaviour))
                {
                    Messages.Call(behaviour, "LateUpdate", null, false);
                }
            }
            RunDestroys();
            if (QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (!behaviour.m_Destroyed)
                    {
                        Messages.Call(behaviour, "OnApplicationQuit", null, false);
                    }
                }
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // Destroys every object (also DontDestroyOnLoad ones), resets time, the quit flag and cached state.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            QuitRequested = false;
            s_QuitSent = false;
            NavMeshAgent.Clear();
            Time.Reset();
            PlayerPrefs.DropCache();
            Resources.ClearCache();
            Application.ResetState();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static GameObject[] SceneObjects()
        {
            return s_Objects.FindAll(go => !go.m_Destroyed).ToArray();
        }

        private static bool CanUpdate(MonoBehaviour behaviour)
        {
            return !behaviour.m_Destroyed && behaviour.m_Started && behaviour.m_Enabled && behaviour.m_GameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
                {
                    if (!behaviour.m_Started && behaviour.m_Awoken && !behaviour.m_Destroyed && behaviour.m_Enabled && behaviour.m_GameObject.activeInHierarchy)
                    {
                        behaviour.m_Started = true;
                        any = true;
                        Messages.Lifecycle(behaviour, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // ---- components and activation ----

        // Engine or NGUI component types (they live in this assembly) can be made blank on a placeholder.
        internal static bool IsBlankable(Type type)
        {
            return type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Transform) && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.m_Destroyed)
            {
                return null;
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.Name));
                return null;
            }
            // Only m_Type0 of each RequireComponent is added in this stub, while Unity adds each
            // of the up to three required types that is missing.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (required.m_Type0 != null && go.GetComponents(required.m_Type0).Length == 0)
                {
                    AddComponent(go, required.m_Type0);
                }
            }
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            component.m_GameObject = go;
            go.m_Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !go.m_IsAsset)
            {
                s_Behaviours.Add(behaviour);
                if (go.activeInHierarchy)
                {
                    Awaken(behaviour);
                }
            }
            return component;
        }

        private static void Awaken(MonoBehaviour behaviour)
        {
            behaviour.m_Awoken = true;
            Messages.Lifecycle(behaviour, "Awake");
            if (behaviour.m_Enabled && !behaviour.m_Destroyed && behaviour.m_GameObject.activeInHierarchy)
            {
                Messages.Lifecycle(behaviour, "OnEnable");
            }
        }

        // The object and the active part of its subtree became active or inactive in the hierarchy.
        internal static void OnActiveChanged(GameObject go, bool active)
        {
            if (go.m_IsAsset)
            {
                return;
            }
            List<GameObject> affected = new List<GameObject>();
            CollectActivationSubtree(go, affected);
            foreach (GameObject node in affected)
            {
                foreach (Component component in node.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || behaviour.m_Destroyed || node.activeInHierarchy != active)
                    {
                        continue;
                    }
                    if (active)
                    {
                        if (!behaviour.m_Awoken)
                        {
                            Awaken(behaviour);
                        }
                        else if (behaviour.m_Enabled)
                        {
                            Messages.Lifecycle(behaviour, "OnEnable");
                        }
                    }
                    else
                    {
                        if (behaviour.m_Awoken && behaviour.m_Enabled)
                        {
                            Messages.Call(behaviour, "OnDisable", null, false);
                        }
                        StopAllCoroutines(behaviour);
                    }
                }
            }
        }

        private static void CollectActivationSubtree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    CollectActivationSubtree(child.m_GameObject, result);
                }
            }
        }

        internal static void OnParentChanged(GameObject go, bool wasActive)
        {
            Transform parent = go.transform.m_Parent;
            if (go.m_IsAsset && parent != null && !parent.m_GameObject.m_IsAsset)
            {
                MakeLive(go);
                return;
            }
            bool isActive = go.activeInHierarchy;
            if (wasActive != isActive && go.m_ActiveSelf)
            {
                OnActiveChanged(go, isActive);
            }
        }

        // Brings an inert copy or placeholder into the scene: registers it and wakes its active scripts.
        internal static void MakeLive(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            CollectSubtree(root, all);
            foreach (GameObject node in all)
            {
                node.m_IsAsset = false;
                s_Objects.Add(node);
                foreach (Component component in node.m_Components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        s_Behaviours.Add(behaviour);
                    }
                }
            }
            foreach (GameObject node in all)
            {
                foreach (Component component in node.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.m_Destroyed && !behaviour.m_Awoken && node.activeInHierarchy)
                    {
                        Awaken(behaviour);
                    }
                }
            }
        }

        private static void CollectSubtree(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                CollectSubtree(child.m_GameObject, result);
            }
        }

        internal static void OnEnabledChanged(Behaviour target, bool enabled)
        {
            MonoBehaviour behaviour = target as MonoBehaviour;
            if (behaviour == null || behaviour.m_GameObject == null || behaviour.m_GameObject.m_IsAsset || !behaviour.m_Awoken || !behaviour.m_GameObject.activeInHierarchy)
            {
                return;
            }
            Messages.Lifecycle(behaviour, enabled ? "OnEnable" : "OnDisable");
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.MinValue));
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 16 && s_Destroys.Count > 0; pass++)
            {
                List<KeyValuePair<Object, float>> due = s_Destroys.FindAll(entry => entry.Value <= Time.time);
                if (due.Count == 0)
                {
                    return;
                }
                s_Destroys.RemoveAll(entry => entry.Value <= Time.time);
                foreach (KeyValuePair<Object, float> entry in due)
                {
                    if (!entry.Key.m_Destroyed)
                    {
                        DestroyNow(entry.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: " + obj.name);
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectSubtree(go, all);
            bool live = !go.m_IsAsset;
            if (live)
            {
                foreach (GameObject node in all)
                {
                    if (!node.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component component in node.m_Components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null && !behaviour.m_Destroyed && behaviour.m_Awoken && behaviour.m_Enabled)
                        {
                            Messages.Call(behaviour, "OnDisable", null, false);
                        }
                    }
                }
                foreach (GameObject node in all)
                {
                    foreach (Component component in node.m_Components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null && !behaviour.m_Destroyed && behaviour.m_Awoken)
                        {
                            Messages.Call(behaviour, "OnDestroy", null, false);
                        }
                    }
                }
            }
            go.transform.DetachFromParent();
            foreach (GameObject node in all)
            {
                node.m_Destroyed = true;
                foreach (Component component in node.m_Components)
                {
                    component.m_Destroyed = true;
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        StopAllCoroutines(behaviour);
                    }
                }
            }
        }

        private static void DestroyComponent(Component component)
        {
            GameObject go = component.m_GameObject;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && go != null && !go.m_IsAsset && behaviour.m_Awoken)
            {
                if (behaviour.m_Enabled && go.activeInHierarchy)
                {
                    Messages.Call(behaviour, "OnDisable", null, false);
                }
                Messages.Call(behaviour, "OnDestroy", null, false);
            }
            if (behaviour != null)
            {
                StopAllCoroutines(behaviour);
            }
            if (go != null)
            {
                go.m_Components.Remove(component);
            }
            component.m_Destroyed = true;
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                Debug.LogError("The Object you want to instantiate is null.");
                return null;
            }
            Component originalComponent = original as Component;
            GameObject originalObject = original as GameObject;
            if (originalComponent != null)
            {
                originalObject = originalComponent.m_GameObject;
            }
            if (originalObject == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Cloner.CopyHierarchy(originalObject, map);
            root.name = originalObject.name + "(Clone)";
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            if (parent == null || !parent.m_GameObject.m_IsAsset)
            {
                if (root.m_IsAsset)
                {
                    MakeLive(root);
                }
            }
            return originalComponent != null ? map[originalComponent] : root;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            GameObject go = owner.m_GameObject;
            if (owner.m_Destroyed || go == null || go.m_IsAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (go != null ? go.name : owner.GetType().Name) + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_Coroutines)
            {
                if (coroutine.m_Owner == (object)owner)
                {
                    coroutine.m_Done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done)
                {
                    continue;
                }
                MonoBehaviour owner = coroutine.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
                {
                    coroutine.m_Done = true;
                    continue;
                }
                if (coroutine.IsReady)
                {
                    coroutine.Advance();
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
