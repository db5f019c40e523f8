// Stand-in for the NGUI joystick add-on's Joystick: a press and drag on its object move the thumb within Radius of the centre; the axis is reported every frame while held and once on release.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public delegate void JoystickEventHandler(Joystick joystick);

    /// <summary>
    /// Raised every frame while the stick is held.
    /// </summary>
    public static event JoystickEventHandler On_JoystickHolding;

    /// <summary>
    /// Raised when the stick is let go.
    /// </summary>
    public static event JoystickEventHandler On_JoystickMoveEnd;

    /// <summary>
    /// The ring the thumb moves in.
    /// </summary>
    public UISprite Bg;

    /// <summary>
    /// The knob that follows the finger.
    /// </summary>
    public UISprite Thumb;

    /// <summary>
    /// Farthest the thumb goes from the centre, in UI units.
    /// </summary>
    public float Radius = 50f;

    /// <summary>
    /// Alpha of the stick while it is not held.
    /// </summary>
    public float MinAlpha = 0.3f;

    /// <summary>
    /// Whether the stick is held; clearing it stops the holding reports.
    /// </summary>
    public bool IsHolding = false;

    private Vector2 mAxis = Vector2.zero;
    private Vector3 mThumbOffset = Vector3.zero;
    private Vector3 mThumbRest = Vector3.zero;
    private bool mRestKnown = false;

    /// <summary>
    /// The thumb's offset from the centre divided by Radius: each part from -1 to 1.
    /// </summary>
    public Vector2 JoystickAxis
    {
        get { return mAxis; }
    }

    private void Start()
    {
        SetAlpha(MinAlpha);
    }

    private void Update()
    {
        if (IsHolding && On_JoystickHolding != null)
        {
            On_JoystickHolding(this);
        }
    }

    private void OnPress(bool pressed)
    {
        if (pressed)
        {
            IsHolding = true;
            mThumbOffset = Vector3.zero;
            SetAlpha(1f);
            PlaceThumb();
        }
        else
        {
            IsHolding = false;
            mThumbOffset = Vector3.zero;
            PlaceThumb();
            SetAlpha(MinAlpha);
            if (On_JoystickMoveEnd != null)
            {
                On_JoystickMoveEnd(this);
            }
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (!IsHolding)
        {
            return;
        }
        float scale = UIRoot.GetPixelSizeAdjustment(gameObject);
        mThumbOffset += new Vector3(delta.x * scale, delta.y * scale, 0f);
        if (mThumbOffset.magnitude > Radius)
        {
            mThumbOffset = mThumbOffset.normalized * Radius;
        }
        PlaceThumb();
    }

    private void PlaceThumb()
    {
        mAxis = Radius > 0f ? new Vector2(mThumbOffset.x / Radius, mThumbOffset.y / Radius) : Vector2.zero;
        if (Thumb != null)
        {
            // The thumb's position before the first press is its resting place.
            if (!mRestKnown)
            {
                mThumbRest = Thumb.cachedTransform.localPosition;
                mRestKnown = true;
            }
            Thumb.cachedTransform.localPosition = mThumbRest + mThumbOffset;
        }
    }

    private void SetAlpha(float alpha)
    {
        if (Bg != null)
        {
            Bg.alpha = alpha;
        }
        if (Thumb != null)
        {
            Thumb.alpha = alpha;
        }
    }
}
