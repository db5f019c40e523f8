/*
 * Shader and material lookups for models and effects loaded at run time. GetShader finds a shader
 * by name once and caches it; ReplaceUnSupportShader binds every material of a loaded object to
 * the shader of the same name found here (shaders packed into loaded assets are not used as they
 * come); GetMaterials gives a fresh copy of a material asset; LoadAllMaterials preloads the
 * material assets that particle records name (paths under a "/material/" folder).
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动态Shader与材质
/// </summary>
public static class DynamicShader
{
    private static Dictionary<string, Shader> s_shaderDict = new Dictionary<string, Shader>();
    private static Dictionary<string, Material> s_materialDict = new Dictionary<string, Material>();

    /// <summary>
    /// 按名字取Shader，找不到返回null
    /// </summary>
    public static Shader GetShader(string shaderName)
    {
        if (string.IsNullOrEmpty(shaderName))
        {
            return null;
        }
        Shader shader = null;
        if (s_shaderDict.TryGetValue(shaderName, out shader) && shader != null)
        {
            return shader;
        }
        shader = Shader.Find(shaderName);
        if (shader != null)
        {
            s_shaderDict[shaderName] = shader;
        }
        return shader;
    }

    /// <summary>
    /// 资源里带的Shader换成本地同名Shader
    /// </summary>
    public static void ReplaceUnSupportShader(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0, count = renderers.Length; i < count; i++)
        {
            Material[] materials = renderers[i].sharedMaterials;
            if (materials == null)
            {
                continue;
            }
            for (int j = 0; j < materials.Length; j++)
            {
                Material material = materials[j];
                if (material == null || material.shader == null)
                {
                    continue;
                }
                Shader shader = GetShader(material.shader.name);
                if (shader != null && shader != material.shader)
                {
                    material.shader = shader;
                }
            }
        }
    }

    /// <summary>
    /// 取材质(每次返回一份拷贝，修改不影响其他使用者)
    /// </summary>
    public static Material GetMaterials(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        Material material = null;
        if (!s_materialDict.TryGetValue(path, out material) || material == null)
        {
            material = Resources.Load(path, typeof(Material)) as Material;
            if (material == null)
            {
                return null;
            }
            s_materialDict[path] = material;
        }
        return new Material(material);
    }

    /// <summary>
    /// 预加载特效表里的材质
    /// </summary>
    public static void LoadAllMaterials()
    {
        foreach (KeyValuePair<int, ParticleContent> pair in HolderManager.m_ParticleHolder.GetDict())
        {
            string path = pair.Value.Path;
            if (string.IsNullOrEmpty(path) || !path.Contains("/material/") || s_materialDict.ContainsKey(path))
            {
                continue;
            }
            LoadHelp.LoadObject(path, path, ThreadPriority.Low, LoadMaterialCompleted);
        }
    }

    private static void LoadMaterialCompleted(string interim, Object asset)
    {
        Material material = asset as Material;
        if (material != null)
        {
            s_materialDict[interim] = material;
        }
    }
}
