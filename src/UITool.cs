/*
 * Loads the art the screens put on their elements: icon textures by name and kind (eResType,
 * each kind in its own folder), shielded icons (an icon with a round or soul-shaped mask) and
 * atlas sprites. Icon textures are shared and counted: each load on a texture element takes one
 * reference (and gives back the icon the element showed before), ReleaseTexture gives one back,
 * and the last one unloads the texture.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UITool
{
    public delegate void LoadCompleteDelegate(params object[] args);

    private const string ICON_PATH = "uiresources/icon/";
    private const string ATLAS_PATH = "uiresources/atlas/";
    private const string MASK_PATH = "uiresources/mask/";

    private static Dictionary<string, Texture> s_textureDict = new Dictionary<string, Texture>();
    private static Dictionary<string, int> s_refCount = new Dictionary<string, int>();
    private static Dictionary<string, UIAtlas> s_atlasDict = new Dictionary<string, UIAtlas>();
    private static Dictionary<eShieldHeadIconType, Material> s_shieldMaterial = new Dictionary<eShieldHeadIconType, Material>();

    /// <summary>
    /// Shows the icon iconName of kind resType on tex, at the icon's own size when bPixelPerfect;
    /// callback gets tex afterwards. An empty name or "0" clears the texture.
    /// </summary>
    public static void LoadIconTexture(CUITexture tex, string iconName, eResType resType, LoadCompleteDelegate callback = null, bool bPixelPerfect = false)
    {
        if (tex == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(iconName) || iconName == "0")
        {
            tex.ResetTexture();
            return;
        }
        // The new icon is taken before the old one is given back, so reloading the same icon
        // keeps it loaded.
        Texture texture = TakeTexture(iconName, resType);
        tex.ResetTexture();
        tex.texture = texture;
        tex.SetIcon(iconName, resType);
        if (bPixelPerfect)
        {
            tex.MakePixelPerfect();
        }
        if (callback != null)
        {
            callback(tex);
        }
    }

    /// <summary>
    /// Shows an icon through the mask of shieldType (skill icons in a round frame).
    /// </summary>
    public static void LoadShieldIcon(eResType resType, CUITexture tex, string iconName, eShieldHeadIconType shieldType, LoadCompleteDelegate callback = null, bool bPixelPerfect = false)
    {
        if (tex == null)
        {
            return;
        }
        LoadIconTexture(tex, iconName, resType, null, bPixelPerfect);
        tex.Material = new Material(GetShieldMaterial(shieldType));
        if (callback != null)
        {
            callback(tex);
        }
    }

    /// <summary>
    /// Shows the sprite spriteName of the atlas atlasName on sprite, at its own size when
    /// bPixelPerfect and greyed when bGray; callback gets sprite afterwards.
    /// </summary>
    public static void LoadSprite(CSprite sprite, string atlasName, string spriteName, bool bPixelPerfect = false, bool bGray = false, LoadCompleteDelegate callback = null)
    {
        if (sprite == null || sprite.MySprite == null)
        {
            return;
        }
        UIAtlas atlas = null;
        if (!s_atlasDict.TryGetValue(atlasName, out atlas) || atlas == null)
        {
            atlas = Resources.Load(ATLAS_PATH + atlasName, typeof(UIAtlas)) as UIAtlas;
            s_atlasDict[atlasName] = atlas;
        }
        sprite.MySprite.atlas = atlas;
        sprite.SetSprite(spriteName, bPixelPerfect);
        sprite.SetGrayscale(bGray);
        if (callback != null)
        {
            callback(sprite);
        }
    }

    /// <summary>
    /// Loads an icon ahead of use; it counts as one reference until ReleaseTexture.
    /// </summary>
    public static void PreloadIconTexture(string iconName, eResType resType)
    {
        if (!string.IsNullOrEmpty(iconName) && iconName != "0")
        {
            TakeTexture(iconName, resType);
        }
    }

    /// <summary>
    /// Gives back one reference to an icon; the last one unloads it.
    /// </summary>
    public static void ReleaseTexture(string iconName, eResType resType)
    {
        if (string.IsNullOrEmpty(iconName))
        {
            return;
        }
        string key = GetIconPath(iconName, resType);
        int count = 0;
        if (!s_refCount.TryGetValue(key, out count))
        {
            return;
        }
        count--;
        if (count > 0)
        {
            s_refCount[key] = count;
            return;
        }
        s_refCount.Remove(key);
        Texture texture = null;
        if (s_textureDict.TryGetValue(key, out texture))
        {
            s_textureDict.Remove(key);
            if (texture != null)
            {
                Resources.UnloadAsset(texture);
            }
        }
    }

    private static Texture TakeTexture(string iconName, eResType resType)
    {
        string key = GetIconPath(iconName, resType);
        Texture texture = null;
        if (!s_textureDict.TryGetValue(key, out texture) || texture == null)
        {
            texture = Resources.Load(key, typeof(Texture)) as Texture;
            s_textureDict[key] = texture;
        }
        int count = 0;
        s_refCount.TryGetValue(key, out count);
        s_refCount[key] = count + 1;
        return texture;
    }

    private static string GetIconPath(string iconName, eResType resType)
    {
        string folder;
        switch (resType)
        {
            case eResType.HeadIcon:
                folder = "headicon/";
                break;
            case eResType.ItemOrEquip:
                folder = "item/";
                break;
            case eResType.Mercenary:
                folder = "mercenary/";
                break;
            case eResType.Skill:
                folder = "skill/";
                break;
            case eResType.Tarot:
                folder = "tarot/";
                break;
            default:
                folder = "public/";
                break;
        }
        return ICON_PATH + folder + iconName;
    }

    private static Material GetShieldMaterial(eShieldHeadIconType shieldType)
    {
        Material material = null;
        if (s_shieldMaterial.TryGetValue(shieldType, out material) && material != null)
        {
            return material;
        }
        material = new Material(Shader.Find("Unlit/Transparent Colored Mask"));
        string maskName = shieldType == eShieldHeadIconType.Soul ? "mask_soul" : "mask_round";
        material.SetTexture("_AlphaTex", Resources.Load(MASK_PATH + maskName, typeof(Texture)) as Texture);
        s_shieldMaterial[shieldType] = material;
        return material;
    }
}
