// Stand-in for NGUI's UIFont: a bitmap font (or a reference to a dynamic font) with its default size.
using UnityEngine;

public class UIFont : MonoBehaviour
{
    protected Material mMat;
    protected Font mDynamicFont;
    protected int mDynamicFontSize = 16;

    public Material material
    {
        get { return mMat; }
        set { mMat = value; }
    }

    public Font dynamicFont
    {
        get { return mDynamicFont; }
        set { mDynamicFont = value; }
    }

    public int defaultSize
    {
        get { return mDynamicFontSize; }
        set { mDynamicFontSize = value; }
    }
}
