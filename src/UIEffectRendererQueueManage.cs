/*
 * Behaviour on a part of a UI effect that keeps the render queue of the part's renderer: reading
 * RendererQueue gives the queue the part draws in, setting it moves the part's material there.
 */
using UnityEngine;

public class UIEffectRendererQueueManage : MonoBehaviour
{
    private int m_rendererQueue = 3000;

    void Awake()
    {
        Renderer renderer = gameObject.GetComponent<Renderer>();
        if (renderer != null && renderer.sharedMaterial != null)
        {
            m_rendererQueue = renderer.sharedMaterial.renderQueue;
        }
    }

    public int RendererQueue
    {
        get { return m_rendererQueue; }
        set
        {
            m_rendererQueue = value;
            Renderer renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null && renderer.sharedMaterial != null)
            {
                renderer.sharedMaterial.renderQueue = value;
            }
        }
    }
}
