// Stand-in for NGUI's UIBasicSprite: the base of sprites and textures (fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    protected float mFillAmount = 1f;

    /// <summary>
    /// How much of a Filled sprite is drawn, 0 to 1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
