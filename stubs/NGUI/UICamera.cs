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

    public enum EventType
    {
        World_3D,
        UI_3D,
        World_2D,
        UI_2D,
    }

    /// <summary>
    /// What is known about one touch (or the mouse).
    /// </summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime = 0f;
        public float clickTime = 0f;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
    }

    /// <summary>
    /// Every enabled event camera.
    /// </summary>
    public static List<UICamera> list = new List<UICamera>();

    public static UICamera current;
    public static Camera currentCamera;
    public static int currentTouchID = -100;

    /// <summary>
    /// The touch being handled; the stand-in keeps one record, so it is never null.
    /// </summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static Vector2 lastTouchPosition = Vector2.zero;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static GameObject genericEventHandler;
    public static GameObject fallThrough;
    public static bool inputHasFocus = false;
    public static bool isDragging = false;

    public EventType eventType = EventType.UI_3D;
    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;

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
    /// The first enabled event camera.
    /// </summary>
    public static UICamera eventHandler
    {
        get { return list.Count > 0 ? list[0] : null; }
    }

    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = eventHandler;
            return mouse != null ? mouse.cachedCamera : null;
        }
    }

    /// <summary>
    /// Whether the last touch is over an interface object.
    /// </summary>
    public static bool isOverUI
    {
        get { return hoveredObject != null && hoveredObject != fallThrough; }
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
        lastTouchPosition = new Vector2(inPos.x, inPos.y);
        return false;
    }

    /// <summary>
    /// Sends an event message to the object (and to the generic handler), as a touch on it would.
    /// Touches reach the interface only through an enabled event camera, so nothing is sent while
    /// every UICamera is disabled.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy || list.Count == 0)
        {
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
        if (genericEventHandler != null && genericEventHandler != go)
        {
            if (obj == null)
            {
                genericEventHandler.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
            }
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
