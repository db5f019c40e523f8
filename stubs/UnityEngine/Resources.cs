// Stand-in for the Unity engine's Resources: the game ships no art, so loading any path gives a blank
// placeholder of the asked type named after the path's last part (a GameObject placeholder by default).
// The same path and type give the same object until it is unloaded, destroyed, moved into the scene
// or the engine is reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = systemTypeInstance.FullName + "|" + path;
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset) && IsStillAsset(asset))
            {
                return asset;
            }
            string name = path.TrimEnd('/');
            int slash = name.LastIndexOf('/');
            if (slash >= 0)
            {
                name = name.Substring(slash + 1);
            }
            asset = MakeBlank(systemTypeInstance, name);
            if (asset != null)
            {
                s_Loaded[key] = asset;
            }
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            string found = null;
            foreach (KeyValuePair<string, Object> pair in s_Loaded)
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    found = pair.Key;
                    break;
                }
            }
            if (found != null)
            {
                s_Loaded.Remove(found);
            }
        }

        // A loaded placeholder stays the asset until destroyed or moved into the scene.
        private static bool IsStillAsset(Object asset)
        {
            if (Object.IsNull(asset))
            {
                return false;
            }
            GameObject go = asset as GameObject;
            Component component = asset as Component;
            if (component != null)
            {
                go = component.gameObject;
            }
            return go == null || go.m_IsAsset;
        }

        internal static void ClearCache()
        {
            s_Loaded.Clear();
        }

        // A blank object of the type: a placeholder GameObject for GameObject/Object, the component on a
        // placeholder for component types, a Texture2D for Texture, else a new instance of the type.
        private static Object MakeBlank(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return GameObject.CreatePlaceholder(name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = GameObject.CreatePlaceholder(name);
                return type == typeof(Transform) ? go.transform : go.GetComponent(type);
            }
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
            {
                return null;
            }
            Object blank;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                blank = ScriptableObject.CreateInstance(type);
            }
            else
            {
                blank = (Object)Activator.CreateInstance(type, true);
            }
            blank.name = name;
            return blank;
        }
    }
}
