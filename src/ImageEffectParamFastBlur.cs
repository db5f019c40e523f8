/*
 * A fast blur of a camera's picture, put behind a screen that opens over the game: how many blur
 * passes, how far each pass spreads and how much the picture is scaled down first, with an
 * optional fade in and optional shader and material to blur with.
 */
using UnityEngine;

public class ImageEffectParamFastBlur : ImageEffectParam
{
    private int m_iterations;
    private float m_blurSpread;
    private float m_downSample;
    private Shader m_blurShader;
    private Material m_blurMaterial;

    public ImageEffectParamFastBlur(Camera camera, int iterations = 1, float blurSpread = 3f, float downSample = 0.25f,
        bool bFade = false, float fadeTime = 0f, Shader blurShader = null, Material blurMaterial = null)
        : base(eImageEffect.FastBlur, camera, bFade, fadeTime)
    {
        m_iterations = iterations;
        m_blurSpread = blurSpread;
        m_downSample = downSample;
        m_blurShader = blurShader;
        m_blurMaterial = blurMaterial;
    }
}
