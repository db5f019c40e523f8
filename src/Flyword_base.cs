/*
 * Base of the animators of battle fly-words (damage, heal, critical, miss numbers on a pooled
 * FlywordFactory object). Reset restarts the animation clock at full alpha and scale 1 and shows
 * or hides the word's renderers by Show; SetScale and SetAlpha act on the word's transform and
 * renderer materials; the ease helpers give sine-eased values between two ends. When a subclass
 * finishes it hands fo to callback so the word goes back to its pool.
 */
using System;
using UnityEngine;

public class Flyword_base : MonoBehaviour
{
    public Action<FactoryObject> callback;
    public FactoryObject fo;

    protected Transform myTransform;
    protected float m_startTime = 0f;
    protected float m_scale = 1f;
    protected float m_alpha = 1f;
    private bool m_bShow = true;
    private MeshRenderer[] m_renderers = null;

    /// <summary>
    /// 是否显示飘字
    /// </summary>
    public bool Show
    {
        get { return m_bShow; }
        set
        {
            m_bShow = value;
            ApplyShow();
        }
    }

    public virtual void Awake()
    {
        myTransform = transform;
    }

    public virtual void Reset()
    {
        if (myTransform == null)
        {
            myTransform = transform;
        }
        m_renderers = GetComponentsInChildren<MeshRenderer>(true);
        m_startTime = Time.time;
        m_scale = 1f;
        m_alpha = 1f;
        ApplyShow();
    }

    private void ApplyShow()
    {
        if (m_renderers == null)
        {
            return;
        }
        foreach (MeshRenderer renderer in m_renderers)
        {
            renderer.enabled = m_bShow;
        }
    }

    protected void SetScale(float fScale)
    {
        myTransform.localScale = new Vector3(fScale, fScale, fScale);
    }

    protected void SetAlpha(float fAlpha)
    {
        if (m_renderers == null)
        {
            return;
        }
        fAlpha = Mathf.Clamp01(fAlpha);
        foreach (MeshRenderer renderer in m_renderers)
        {
            Material material = renderer.material;
            Color color = material.color;
            color.a = fAlpha;
            material.color = color;
            material.SetFloat("_Alpha", fAlpha);
        }
    }

    /// <summary>
    /// 正弦缓出：t为0到1
    /// </summary>
    protected float easeOutSine(float start, float end, float t)
    {
        return (end - start) * Mathf.Sin(t * (Mathf.PI / 2f)) + start;
    }

    /// <summary>
    /// 正弦缓入：t为0到1
    /// </summary>
    protected float easeInSine(float start, float end, float t)
    {
        return -(end - start) * Mathf.Cos(t * (Mathf.PI / 2f)) + (end - start) + start;
    }
}
