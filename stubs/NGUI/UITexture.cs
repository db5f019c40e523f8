// Stand-in for NGUI's UITexture: a widget showing one whole texture (or a part of it).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>
    /// The part of the texture shown, in 0..1 texture coordinates.
    /// </summary>
    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    /// <summary>
    /// Gives a Simple or Filled texture widget the texture's size (when the texture has one).
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType != Type.Simple && mType != Type.Filled)
        {
            return;
        }
        Texture tex = mainTexture;
        if (tex != null && tex.width > 0 && tex.height > 0)
        {
            int w = Mathf.RoundToInt(tex.width * mRect.width);
            int h = Mathf.RoundToInt(tex.height * mRect.height);
            SetDimensions(w, h);
        }
    }
}
