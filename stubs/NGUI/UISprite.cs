// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    protected UIAtlas mAtlas;
    protected string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public override Material material
    {
        get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; }
        set { mMat = value; }
    }

    public override Texture mainTexture
    {
        get { return mAtlas != null ? mAtlas.texture : mTex; }
        set { mTex = value; }
    }
}
