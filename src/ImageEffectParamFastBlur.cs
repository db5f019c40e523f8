/*
 * A fast blur of a camera's picture, put behind a screen that opens over the game, with an
 * optional fade in. Nothing is drawn here, so the blur's passes, spread, down-scaling, shader and
 * material are taken and not kept.
 */
using UnityEngine;

public class ImageEffectParamFastBlur : ImageEffectParam
{
    public ImageEffectParamFastBlur(Camera camera, int iterations = 1, float blurSpread = 3f, float downSample = 0.25f,
        bool bFade = false, float fadeTime = 0f, Shader blurShader = null, Material blurMaterial = null)
        : base(eImageEffect.FastBlur, camera, bFade, fadeTime)
    {
    }
}
