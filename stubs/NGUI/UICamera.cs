// Stand-in for NGUI's UICamera: the camera component that hands touches to the interface as messages (OnPress, OnClick, OnDrag ...). No device input arrives here; Notify delivers an event as a touch would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    /// <summary>
    /// What is known about one touch (or the mouse).
    /// </summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;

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
    public static Camera currentCamera;

    /// <summary>
    /// The touch being handled; the stand-in keeps one record, so it is never null.
    /// </summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static GameObject hoveredObject;

    public bool useMouse = true;
    public bool useTouch = true;

    private Camera mCam;

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null)
            {
                mCam = GetComponent<Camera>();
            }
            return mCam;
        }
    }

    /// <summary>
    /// Whether the last touch is over an interface object.
    /// </summary>
    public static bool isOverUI
    {
        get { return hoveredObject != null; }
    }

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

    /// <summary>
    /// Sends an event message to the object, as a touch on it would, keeping currentTouch up to
    /// date: OnPress(true) starts a touch, OnDrag adds its delta, and an OnClick / OnDoubleClick is
    /// dropped (once) when the touch's clickNotification was set to None. Touches reach the interface
    /// only through an enabled event camera, so nothing is sent while every UICamera is disabled.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy || list.Count == 0)
        {
            return;
        }
        MouseOrTouch touch = currentTouch;
        if (funcName == "OnPress" && obj is bool && (bool)obj)
        {
            touch.current = go;
            touch.pressed = go;
            touch.dragged = null;
            touch.delta = Vector2.zero;
            touch.totalDelta = Vector2.zero;
            touch.pressTime = RealTime.time;
            touch.clickNotification = ClickNotification.Always;
        }
        else if (funcName == "OnDrag" && obj is Vector2)
        {
            touch.delta = (Vector2)obj;
            touch.totalDelta += touch.delta;
            touch.dragged = go;
        }
        else if ((funcName == "OnClick" || funcName == "OnDoubleClick") && touch.clickNotification == ClickNotification.None)
        {
            // The touch that was dragged ends here; the next one may click again.
            touch.clickNotification = ClickNotification.Always;
            return;
        }

        if (obj == null)
        {
            go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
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
            currentCamera = cachedCamera;
        }
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
        if (current == this)
        {
            current = list.Count > 0 ? list[0] : null;
            currentCamera = current != null ? current.cachedCamera : null;
        }
    }
}
