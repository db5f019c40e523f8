// Stand-in for NGUI's NGUITools: helpers for making children, switching objects on and off, finding components up the hierarchy and playing interface sounds.
using UnityEngine;

public static class NGUITools
{
    private static AudioSource mSoundSource;

    /// <summary>
    /// The component of type T on the object, or null; unlike a placeholder's GetComponent it never
    /// makes one.
    /// </summary>
    public static T FindComponent<T>(GameObject go) where T : class
    {
        if (go == null)
        {
            return null;
        }
        Component[] comps = go.GetComponents<Component>();
        for (int i = 0; i < comps.Length; i++)
        {
            T comp = comps[i] as T;
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// The first component of type T on the active objects below go (depth first), or null.
    /// </summary>
    public static T FindComponentInChildren<T>(GameObject go) where T : class
    {
        if (go == null)
        {
            return null;
        }
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject child = t.GetChild(i).gameObject;
            if (!child.activeSelf)
            {
                continue;
            }
            T comp = FindComponent<T>(child);
            if (comp == null)
            {
                comp = FindComponentInChildren<T>(child);
            }
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// The component of type T on the object or the nearest one above it, or null.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = FindComponent<T>(t.gameObject);
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    /// <summary>
    /// A new empty child of parent, at its origin, on its layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// A copy of prefab made a child of parent, at its origin, on its layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A new child holding a widget of type T, drawn above the widgets already under go.
    /// </summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.width = 100;
        widget.height = 100;
        widget.depth = depth;
        return widget;
    }

    /// <summary>
    /// One more than the highest widget depth under go.
    /// </summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < widgets.Length; i++)
        {
            depth = Mathf.Max(depth, widgets[i].depth);
        }
        return depth + 1;
    }

    /// <summary>
    /// Gives the object a box collider the size of its widget (or of the widgets below it), so
    /// touches find it.
    /// </summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        BoxCollider box = FindComponent<BoxCollider>(go);
        if (box == null)
        {
            box = go.AddComponent<BoxCollider>();
        }
        UIWidget w = FindComponent<UIWidget>(go);
        if (w != null)
        {
            Vector3[] corners = w.localCorners;
            box.center = Vector3.Lerp(corners[0], corners[2], 0.5f);
            box.size = new Vector3(w.width, w.height, 0f);
        }
        else
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
            box.center = b.center;
            box.size = new Vector3(b.size.x, b.size.y, 0f);
        }
        return box;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static void SetActive(GameObject go, bool state)
    {
        SetActive(go, state, true);
    }

    /// <summary>
    /// Switches the object on or off. Switching on in compatibility mode also switches on the
    /// children when none of them is on.
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform, compatibilityMode);
        }
        else
        {
            go.SetActive(false);
        }
    }

    private static void Activate(Transform t, bool compatibilityMode)
    {
        t.gameObject.SetActive(true);
        if (!compatibilityMode)
        {
            return;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Activate(t.GetChild(i), true);
        }
    }

    /// <summary>
    /// Plays the clip once on the interface's shared audio source; nothing when there is no clip or
    /// the volume is zero.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        if (mSoundSource == null)
        {
            GameObject go = new GameObject("NGUI Sound");
            Object.DontDestroyOnLoad(go);
            mSoundSource = go.AddComponent<AudioSource>();
        }
        mSoundSource.pitch = pitch;
        mSoundSource.PlayOneShot(clip, volume);
        return mSoundSource;
    }
}
