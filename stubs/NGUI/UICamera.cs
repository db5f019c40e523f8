// Stand-in for NGUI's UICamera: the camera component that hands touches to the interface as messages (OnPress, OnClick, OnDrag ...). No device input arrives here; Notify delivers an event as a touch would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
    }

    /// <summary>
    /// What is known about one touch (or the mouse).
    /// </summary>
    public class MouseOrTouch
    {
        /// <summary>
        /// Whether releasing this touch still counts as a click; a drag handler may set None.
        /// </summary>
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    /// <summary>
    /// Every enabled event camera.
    /// </summary>
    public static List<UICamera> list = new List<UICamera>();

    public static UICamera current;

    /// <summary>
    /// The touch being handled; the stand-in keeps one record, so it is never null.
    /// </summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static GameObject hoveredObject;

    public static bool IsHighlighted(GameObject go)
    {
        return go != null && hoveredObject == go;
    }

    /// <summary>
    /// Looks for an interface collider under the screen point. Nothing is drawn and no collider
    /// is hit in the stand-in, so this is always false with an empty hit.
    /// </summary>
    public static bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        hit = new RaycastHit();
        return false;
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
        if (current == null)
        {
            current = this;
        }
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
        if (current == this)
        {
            current = list.Count > 0 ? list[0] : null;
        }
    }
}
