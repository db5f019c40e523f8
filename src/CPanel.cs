/*
 * Wrapper of a loaded panel or of one component copy in a dynamic grid. GetElementBase hands out
 * the wrapper of a named element "(Type)name" below it (CButton for "(Button)…", CLabel for
 * "(Label)…" and so on), made once and kept; the panel object itself answers to its own name. It
 * also moves, orders (UIPanel depth) and shows the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPanel : CElementBase
{
    private Dictionary<string, CElementBase> m_elementDict = new Dictionary<string, CElementBase>();

    public CPanel(GameObject panelObj)
        : base(null, panelObj)
    {
    }

    public CPanel(GameObject itemObj, CDynamicComponent parentComponent)
        : base(parentComponent != null ? parentComponent.ParentPanel : null, itemObj)
    {
    }

    /// <summary>
    /// The wrapper of the element named elementName (searched below the panel, by name or path),
    /// or null when the panel has no such element; bLogMissing logs that case.
    /// </summary>
    public CElementBase GetElementBase(string elementName, bool bLogMissing = false)
    {
        if (m_elementObj == null || string.IsNullOrEmpty(elementName))
        {
            return null;
        }
        CElementBase element = null;
        if (m_elementDict.TryGetValue(elementName, out element) && element.ElementObj != null)
        {
            return element;
        }

        GameObject elementObj = null;
        if (m_elementObj.name == elementName)
        {
            elementObj = m_elementObj;
        }
        else
        {
            Transform found = FindInChildren(m_elementObj.transform, elementName);
            if (found == null)
            {
                found = m_elementObj.transform.Find(elementName);
            }
            if (found != null)
            {
                elementObj = found.gameObject;
            }
        }
        if (elementObj == null)
        {
            if (bLogMissing)
            {
                MyLog.LogError("CPanel " + m_elementName + " has no element " + elementName);
            }
            return null;
        }

        element = CreateElement(elementName, elementObj);
        m_elementDict[elementName] = element;
        return element;
    }

    private CElementBase CreateElement(string elementName, GameObject elementObj)
    {
        string type = string.Empty;
        if (elementName.StartsWith("("))
        {
            int end = elementName.IndexOf(')');
            if (end > 0)
            {
                type = elementName.Substring(1, end - 1);
            }
        }
        switch (type)
        {
            case "Button":
                return new CButton(this, elementObj);
            case "Label":
                return new CLabel(this, elementObj);
            case "Sprite":
                return new CSprite(this, elementObj);
            case "Texture":
                return new CUITexture(this, elementObj);
            case "DynamicComponent":
            case "DynamicComponent2":
                return new CDynamicComponent(this, elementObj);
            case "Toggle":
                return new CCheckbox(this, elementObj);
            case "TabButton":
                return new CTabButton(this, elementObj);
            case "ProgressBar":
                return new CProgressBar(this, elementObj);
            case "ScrollBar":
                return new CScrollBar(this, elementObj);
            case "PopupList":
                return new CPopupList(this, elementObj);
            case "Input":
                return new CInput(this, elementObj);
            default:
                return new CElementBase(this, elementObj);
        }
    }

    private static Transform FindInChildren(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            // The copies a dynamic component holds belong to their own panels, not to this one.
            Transform child = parent.GetChild(i);
            if (child.name.StartsWith("(DynamicComponent"))
            {
                continue;
            }
            Transform found = FindInChildren(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The object at path below the panel ("center/drag"), or null.
    /// </summary>
    public GameObject FindChild(string path)
    {
        if (m_elementObj == null)
        {
            return null;
        }
        Transform found = m_elementObj.transform.Find(path);
        return found != null ? found.gameObject : null;
    }

    /// <summary>
    /// The object the panel hangs under (for a grid item, the grid).
    /// </summary>
    public GameObject ParentObj
    {
        get
        {
            if (m_elementObj == null || m_elementObj.transform.parent == null)
            {
                return null;
            }
            return m_elementObj.transform.parent.gameObject;
        }
    }

    public UIPanel GetUIPanel
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIPanel>() : null; }
    }

    /// <summary>
    /// The panel's draw order (its UIPanel depth).
    /// </summary>
    public override int Depth
    {
        get
        {
            UIPanel uiPanel = GetUIPanel;
            return uiPanel != null ? uiPanel.depth : 0;
        }
        set
        {
            UIPanel uiPanel = GetUIPanel;
            if (uiPanel != null)
            {
                uiPanel.depth = value;
            }
        }
    }

    public Quaternion LocalRotation
    {
        get { return m_elementObj != null ? m_elementObj.transform.localRotation : Quaternion.identity; }
        set { if (m_elementObj != null) m_elementObj.transform.localRotation = value; }
    }

    /// <summary>
    /// Places the panel at a point of a 1024 by 768 screen layout counted from the top left.
    /// </summary>
    public Vector2 Position
    {
        set
        {
            if (m_elementObj == null)
            {
                return;
            }
            Vector2 size = SingletonObject<UIManager>.GetInst().GetScreenSize();
            float x = value.x / 1024f * size.x - size.x / 2f;
            float y = size.y / 2f - value.y / 768f * size.y;
            m_elementObj.transform.localPosition = new Vector3(x, y, m_elementObj.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Switches the panel's tap sounds on or off with the sound setting.
    /// </summary>
    public void InitSound()
    {
        if (m_elementObj == null)
        {
            return;
        }
        bool bSound = SingletonObject<CMusicManager>.GetInst().GetSoundState();
        UIPlaySound[] sounds = m_elementObj.GetComponentsInChildren<UIPlaySound>(true);
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].enabled = bSound;
        }
    }

    /// <summary>
    /// Destroys the panel object and its effect.
    /// </summary>
    internal void Destroy()
    {
        ReleaceParticle(eObjectDestroyType.Memory);
        if (m_elementObj != null)
        {
            Object.Destroy(m_elementObj);
        }
        m_elementDict.Clear();
    }
}
