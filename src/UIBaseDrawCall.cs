/*
 * Behaviour that draws the renderers under its object (particles, models) at a UI depth, so they
 * appear above or below the widgets of their panel: each renderer's sorting order follows Depth,
 * also for renderers that appear later.
 */
using UnityEngine;

public class UIBaseDrawCall : MonoBehaviour
{
    protected int m_depth;

    public int Depth
    {
        get { return m_depth; }
        set
        {
            m_depth = value;
            ApplyDepth();
        }
    }

    void OnEnable()
    {
        ApplyDepth();
    }

    void LateUpdate()
    {
        ApplyDepth();
    }

    protected virtual void ApplyDepth()
    {
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = m_depth;
        }
    }
}
