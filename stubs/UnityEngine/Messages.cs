// Part of the Unity engine stand-in: finds a script's message methods (Awake, Update, OnClick, ...) by name
// and calls them the way the engine does (public or private, declared on the class or a base script class).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Methods of that name taking no or one argument, most derived class first.
        private static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Cache[type] = byName;
            }
            MethodInfo[] methods;
            if (byName.TryGetValue(name, out methods))
            {
                return methods;
            }
            List<MethodInfo> found = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1 && !IsOverridden(method, found))
                    {
                        found.Add(method);
                    }
                }
            }
            methods = found.ToArray();
            byName[name] = methods;
            return methods;
        }

        private static bool IsOverridden(MethodInfo method, List<MethodInfo> found)
        {
            MethodInfo baseDefinition = method.GetBaseDefinition();
            foreach (MethodInfo other in found)
            {
                if (other.GetBaseDefinition() == baseDefinition && other.GetParameters().Length == method.GetParameters().Length)
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool Has(object target, string name)
        {
            return Find(target.GetType(), name).Length > 0;
        }

        // Calls the method if the script has it; returns its result (null when missing). Exceptions are logged.
        internal static object Call(object target, string name, object value, bool hasValue)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0)
            {
                return null;
            }
            MethodInfo method = Pick(methods, value, hasValue);
            if (method == null)
            {
                return null;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type parameterType = parameters[0].ParameterType;
                object argument = value;
                if (argument == null && parameterType.IsValueType)
                {
                    argument = Activator.CreateInstance(parameterType);
                }
                args = new object[] { argument };
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message);
            }
            return null;
        }

        // With a value: a one-argument method that takes it, else a method without arguments, else the first.
        // Without a value (engine callbacks): only a method without arguments.
        private static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue)
        {
            if (hasValue && value != null)
            {
                foreach (MethodInfo method in methods)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType.IsInstanceOfType(value))
                    {
                        return method;
                    }
                }
            }
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length == 0)
                {
                    return method;
                }
            }
            return hasValue ? methods[0] : null;
        }

        // An engine callback (Awake, Start, Update, ...): a method returning IEnumerator runs as a coroutine.
        internal static void Lifecycle(MonoBehaviour target, string name)
        {
            object result = Call(target, name, null, false);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                EngineHost.StartCoroutine(target, routine);
            }
        }

        // SendMessage to one GameObject: every MonoBehaviour of an active scene object that has the method.
        internal static bool SendTo(GameObject go, string name, object value)
        {
            if (go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.m_Destroyed || !Has(behaviour, name))
                {
                    continue;
                }
                received = true;
                Call(behaviour, name, value, true);
            }
            return received;
        }
    }
}
