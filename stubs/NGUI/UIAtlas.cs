// Stand-in for NGUI's UIAtlas: a sprite sheet, kept as the material its sprites are drawn with.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    protected Material material;

    public Material spriteMaterial
    {
        get { return material; }
        set { material = value; }
    }

    public Texture texture
    {
        get { return material != null ? material.mainTexture : null; }
    }
}
