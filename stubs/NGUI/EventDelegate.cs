// Stand-in for NGUI's EventDelegate: a callback kept in a list (button clicks, toggle changes, tween ends) and run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds a callback either directly or as a target and method name, which the first Execute
/// resolves by reflection to a parameterless void method on the target's type or a base type. Two
/// entries count as equal when their callbacks match, or else when their target and method name
/// match, so the static Add methods skip a callback the list already holds. The static Execute runs
/// a list in order and removes one-shot entries after they run. It skips that removal when the
/// callback has already removed or replaced its own entry.
/// </summary>
public class EventDelegate
{
    public delegate void Callback();

    private MonoBehaviour mTarget;
    private string mMethodName;
    private Callback mCachedCallback;

    /// <summary>
    /// A one-shot delegate is removed from its list after it has run once.
    /// </summary>
    public bool oneShot = false;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public bool isValid
    {
        get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
    }

    public void Set(Callback call)
    {
        Clear();
        if (call != null)
        {
            mCachedCallback = call;
            mTarget = call.Target as MonoBehaviour;
            mMethodName = call.Method.Name;
        }
    }

    public void Clear()
    {
        mTarget = null;
        mMethodName = null;
        mCachedCallback = null;
    }

    /// <summary>
    /// Runs the callback; a target/method pair is resolved by name on first use.
    /// </summary>
    public bool Execute()
    {
        if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
        {
            MethodInfo method = FindMethod(mTarget.GetType(), mMethodName);
            if (method != null)
            {
                mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method, false);
            }
        }
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        return false;
    }

    private static MethodInfo FindMethod(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method != null && method.ReturnType == typeof(void))
            {
                return method;
            }
        }
        return null;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return !isValid;
        }
        if (obj is Callback)
        {
            Callback callback = (Callback)obj;
            if (mCachedCallback != null)
            {
                return mCachedCallback.Equals(callback);
            }
            return mTarget == callback.Target as MonoBehaviour && mMethodName == callback.Method.Name;
        }
        EventDelegate other = obj as EventDelegate;
        if (other != null)
        {
            if (mCachedCallback != null && other.mCachedCallback != null)
            {
                return mCachedCallback.Equals(other.mCachedCallback);
            }
            return mTarget == other.mTarget && mMethodName == other.mMethodName;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName == null ? 0 : mMethodName.GetHashCode();
    }

    public override string ToString()
    {
        if (mTarget != null)
        {
            return mTarget.GetType().Name + "/" + mMethodName;
        }
        return mMethodName;
    }

    /// <summary>
    /// Runs every delegate of the list; one-shot ones are removed after running. A delegate may
    /// change the list while it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                EventDelegate del = list[i];
                if (del != null && del.isValid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    /// <summary>
    /// Adds the callback unless the list already holds it; the existing entry is returned then.
    /// </summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate existing = list[i];
            if (existing != null && existing.Equals(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate existing = list[i];
            if (existing != null && existing.Equals(ev))
            {
                return;
            }
        }
        ev.oneShot = oneShot;
        list.Add(ev);
    }
}
