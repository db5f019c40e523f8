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
    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] corners = localCorners;
            Transform t = cachedTransform;
            for (int i = 0; i < 4; i++)
            {
                corners[i] = t.TransformPoint(corners[i]);
            }
            return corners;
        }
    }

    /// <summary>
    /// The four corners in the element's own space, bottom-left first, clockwise.
    /// </summary>
    public abstract Vector3[] localCorners { get; }

    /// <summary>
    /// The corners of the rectangle x0..x1, y0..y1, bottom-left first, clockwise.
    /// </summary>
    protected static Vector3[] Corners(float x0, float y0, float x1, float y1)
    {
        return new Vector3[]
        {
            new Vector3(x0, y0, 0f),
            new Vector3(x0, y1, 0f),
            new Vector3(x1, y1, 0f),
            new Vector3(x1, y0, 0f),
        };
    }
}
