// Part of the Unity engine stand-in: Instantiate's deep copy of a GameObject hierarchy and its components.
// Fields of components (public and private) are copied; references to objects inside the copied hierarchy
// point at their copies; arrays and lists are copied; delegates and other collections keep the fresh
// component's own values (the engine does not copy those either).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Deep-copies a GameObject tree for Instantiate in two passes: CopyNode walks the children,
    /// creating each GameObject with its transform values and a fresh instance of each
    /// non-Transform, not-destroyed component, and records each original-to-copy pair in the shared
    /// map; only once the whole tree exists does CopyFields fill the new components, so references
    /// to objects in the tree can resolve to their copies.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Copies the hierarchy below original; the copy stays inert (an asset) until the caller makes it live.
        internal static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CopyNode(original, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            return copy;
        }

        private static GameObject CopyNode(GameObject original, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = GameObject.CreateClone(original.name, true);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            copy.m_IsPlaceholder = original.m_IsPlaceholder;
            copy.m_IsElementGroup = original.m_IsElementGroup;
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.isStatic = original.isStatic;
            Transform source = original.transform;
            Transform target = copy.transform;
            if (parent != null)
            {
                target.m_Parent = parent;
                parent.m_Children.Add(target);
            }
            target.localPosition = source.localPosition;
            target.localRotation = source.localRotation;
            target.localScale = source.localScale;
            map[original] = copy;
            map[source] = target;
            foreach (Component component in original.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                Component clone;
                try
                {
                    clone = (Component)Activator.CreateInstance(component.GetType(), true);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                    continue;
                }
                clone.m_GameObject = copy;
                copy.m_Components.Add(clone);
                map[component] = clone;
                pairs.Add(new KeyValuePair<Component, Component>(component, clone));
            }
            foreach (Transform child in source.m_Children)
            {
                CopyNode(child.m_GameObject, target, map, pairs);
            }
            return copy;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            Behaviour sourceBehaviour = source as Behaviour;
            if (sourceBehaviour != null)
            {
                ((Behaviour)target).m_Enabled = sourceBehaviour.m_Enabled;
            }
            for (Type t = source.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Flags))
                {
                    if (field.IsLiteral || field.IsNotSerialized)
                    {
                        continue;
                    }
                    object copy;
                    if (TryCopyValue(field.GetValue(source), map, out copy))
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null)
            {
                return true;
            }
            if (value is Object)
            {
                Object mapped;
                if (map.TryGetValue((Object)value, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            if (value is Delegate)
            {
                return false;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return true;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array newArray = (Array)array.Clone();
                if (array.Rank == 1)
                {
                    for (int i = 0; i < newArray.Length; i++)
                    {
                        object element;
                        if (TryCopyValue(newArray.GetValue(i), map, out element))
                        {
                            newArray.SetValue(element, i);
                        }
                    }
                }
                copy = newArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    newList.Add(TryCopyValue(item, map, out element) ? element : item);
                }
                copy = newList;
                return true;
            }
            if (type.Namespace == "System.Collections.Generic" || type.Namespace == "System.Collections")
            {
                return false;
            }
            // Any other reference value, such as an instance of a plain class, stays shared with
            // the original in this stub, whereas Unity gives the clone its own copy of a
            // Serializable class field.
            return true;
        }
    }
}
