/*
 * Drives one kind of NGUI tween (T) on the objects a screen animates. Begin sets up and starts the
 * tween of an object (adding the tween component the first time) from a value to a value; the
 * value kind follows the tween: positions, scales and rotations take vectors, alpha, width and
 * height take numbers (an alpha tween also takes colours, using their alpha). SetFinishDelegate
 * adds a call to the end of the tween begun last; RemoveEventDelegate drops all such calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITweenControl<T> where T : UITweener
{
    private Dictionary<GameObject, T> m_tweenerDict = new Dictionary<GameObject, T>();
    private T m_current;

    public UITweenControl()
    {
    }

    /// <summary>
    /// Puts a stopped tween of kind T on go and makes it the current one.
    /// </summary>
    public void AddTweener(GameObject go)
    {
        T tweener = GetTweener(go);
        if (tweener != null)
        {
            m_current = tweener;
        }
    }

    /// <summary>
    /// The tween of kind T on go (added, stopped, the first time).
    /// </summary>
    public T GetTweener(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        T tweener = null;
        if (m_tweenerDict.TryGetValue(go, out tweener) && tweener != null)
        {
            return tweener;
        }
        tweener = go.GetComponent<T>();
        if (tweener == null)
        {
            tweener = go.AddComponent<T>();
            tweener.enabled = false;
        }
        m_tweenerDict[go] = tweener;
        return tweener;
    }

    public void Begin(GameObject go, Vector3 from, Vector3 to, float duration, float delay, AnimationCurveTool.CurveBaseType curveType,
        UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once, int tweenGroup = 0, AnimationCurve curve = null)
    {
        T tweener = GetTweener(go);
        if (tweener == null)
        {
            return;
        }
        if (tweener is TweenPosition)
        {
            TweenPosition tween = tweener as TweenPosition;
            tween.from = from;
            tween.to = to;
        }
        else if (tweener is TweenScale)
        {
            TweenScale tween = tweener as TweenScale;
            tween.from = from;
            tween.to = to;
        }
        else if (tweener is TweenRotation)
        {
            TweenRotation tween = tweener as TweenRotation;
            tween.from = from;
            tween.to = to;
        }
        else
        {
            MyLog.LogError("UITweenControl: " + typeof(T).Name + " takes no vectors");
            return;
        }
        Play(tweener, duration, delay, curveType, method, style, tweenGroup, curve);
    }

    public void Begin(GameObject go, float from, float to, float duration, float delay, AnimationCurveTool.CurveBaseType curveType,
        UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once, int tweenGroup = 0, AnimationCurve curve = null)
    {
        T tweener = GetTweener(go);
        if (tweener == null)
        {
            return;
        }
        if (tweener is TweenAlpha)
        {
            TweenAlpha tween = tweener as TweenAlpha;
            tween.from = from;
            tween.to = to;
        }
        else if (tweener is TweenWidth)
        {
            TweenWidth tween = tweener as TweenWidth;
            tween.from = Mathf.RoundToInt(from);
            tween.to = Mathf.RoundToInt(to);
        }
        else if (tweener is TweenHeight)
        {
            TweenHeight tween = tweener as TweenHeight;
            tween.from = Mathf.RoundToInt(from);
            tween.to = Mathf.RoundToInt(to);
        }
        else
        {
            MyLog.LogError("UITweenControl: " + typeof(T).Name + " takes no numbers");
            return;
        }
        Play(tweener, duration, delay, curveType, method, style, tweenGroup, curve);
    }

    public void Begin(GameObject go, Color from, Color to, float duration, float delay, AnimationCurveTool.CurveBaseType curveType,
        UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once, int tweenGroup = 0, AnimationCurve curve = null)
    {
        Begin(go, from.a, to.a, duration, delay, curveType, method, style, tweenGroup, curve);
    }

    /// <summary>
    /// Adds callback to the end of the current tween (nothing for null); a one-shot call is
    /// dropped after it ran.
    /// </summary>
    public void SetFinishDelegate(EventDelegate.Callback callback = null, bool bOneShot = false)
    {
        if (m_current == null || callback == null)
        {
            return;
        }
        EventDelegate.Add(m_current.onFinished, callback, bOneShot);
    }

    /// <summary>
    /// Drops the end calls of all the tweens of this control.
    /// </summary>
    public void RemoveEventDelegate()
    {
        foreach (KeyValuePair<GameObject, T> kvp in m_tweenerDict)
        {
            if (kvp.Value != null)
            {
                kvp.Value.onFinished.Clear();
            }
        }
    }

    /// <summary>
    /// Stops the tween on go and puts the object back at the tween's start.
    /// </summary>
    public void Reset(GameObject go)
    {
        T tweener = GetTweener(go);
        if (tweener == null)
        {
            return;
        }
        tweener.enabled = false;
        tweener.tweenFactor = 0f;
        tweener.Sample(0f, false);
    }

    private void Play(T tweener, float duration, float delay, AnimationCurveTool.CurveBaseType curveType,
        UITweener.Method method, UITweener.Style style, int tweenGroup, AnimationCurve curve)
    {
        tweener.duration = duration;
        tweener.delay = delay;
        tweener.method = method;
        tweener.style = style;
        tweener.tweenGroup = tweenGroup;
        tweener.animationCurve = curve != null ? curve : AnimationCurveTool.BaseCurve(curveType);
        tweener.ResetToBeginning();
        tweener.PlayForward();
        m_current = tweener;
    }
}
