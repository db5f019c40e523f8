// Stand-in for NGUI's UITexture: a widget showing one whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    /// <summary>
    /// Gives the widget the texture's size (when the texture has one).
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex != null && tex.width > 0 && tex.height > 0)
        {
            SetDimensions(tex.width, tex.height);
        }
    }
}
