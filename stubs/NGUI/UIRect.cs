// Stand-in for NGUI's UIRect: the common base of widgets and panels (alpha, cached transform, the UIRoot above).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    protected GameObject mGo;
    protected Transform mTrans;

    public GameObject cachedGameObject
    {
        get
        {
            if (mGo == null)
            {
                mGo = gameObject;
            }
            return mGo;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    /// <summary>
    /// The UIRoot this element lives under, or null.
    /// </summary>
    public UIRoot root
    {
        get { return NGUITools.FindInParents<UIRoot>(cachedGameObject); }
    }

    public abstract float alpha { get; set; }

    /// <summary>
    /// Own alpha times the alpha of the panels above.
    /// </summary>
    public float finalAlpha
    {
        get { return CalculateFinalAlpha(Time.frameCount); }
    }

    public abstract float CalculateFinalAlpha(int frameID);

    /// <summary>
    /// The four corners in world space, bottom-left first, clockwise.
    /// </summary>
    public abstract Vector3[] worldCorners { get; }

    /// <summary>
    /// The four corners in the element's own space, bottom-left first, clockwise.
    /// </summary>
    public abstract Vector3[] localCorners { get; }
}
