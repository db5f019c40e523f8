/*
 * UIBaseDrawCall for a UI particle effect: besides the sorting order, each renderer's material
 * goes to the transparent render queue offset by Depth, so the effect sorts between the widgets
 * of its panel.
 */
using UnityEngine;

public class UIParticleRenderQuquq : UIBaseDrawCall
{
    private const int TRANSPARENT_QUEUE = 3000;

    protected override void ApplyDepth()
    {
        base.ApplyDepth();
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material material = renderers[i].sharedMaterial;
            if (material != null)
            {
                material.renderQueue = TRANSPARENT_QUEUE + m_depth;
            }
        }
    }
}
