// Stand-in for NGUI's UIRoot: the top of an interface; works out the height in UI units the screen stands for and scales itself to match.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;

    private Transform mTrans;

    /// <summary>
    /// Flexible: the screen height kept within minimumHeight..maximumHeight. Constrained: the
    /// manual size fitted to the screen's shape by fitWidth / fitHeight. ConstrainedOnMobiles acts
    /// as Flexible off mobile platforms.
    /// </summary>
    public int activeHeight
    {
        get
        {
            Scaling style = scalingStyle;
            if (style == Scaling.ConstrainedOnMobiles)
            {
                bool mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
                style = mobile ? Scaling.Constrained : Scaling.Flexible;
            }
            if (style == Scaling.Flexible)
            {
                int h = Screen.height;
                if (h < minimumHeight)
                {
                    h = minimumHeight;
                }
                if (h > maximumHeight)
                {
                    h = maximumHeight;
                }
                return h;
            }
            float screenAspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float initialAspect = manualHeight > 0 ? (float)manualWidth / manualHeight : 1f;
            if (fitWidth && fitHeight)
            {
                return initialAspect < screenAspect ? manualHeight : Mathf.RoundToInt(manualWidth / screenAspect);
            }
            if (fitWidth)
            {
                return Mathf.RoundToInt(manualWidth / screenAspect);
            }
            return manualHeight;
        }
    }

    /// <summary>
    /// UI units per screen pixel.
    /// </summary>
    public float pixelSizeAdjustment
    {
        get { return GetPixelSizeAdjustment(Screen.height); }
    }

    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        return (float)activeHeight / height;
    }

    /// <summary>
    /// UI units per screen pixel for the root above go (1 when there is none).
    /// </summary>
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    protected virtual void Awake()
    {
        mTrans = transform;
    }

    protected virtual void Start()
    {
        UpdateScale();
    }

    protected virtual void Update()
    {
        UpdateScale();
    }

    /// <summary>
    /// Scales the root so that activeHeight UI units span two world units, the height an
    /// orthographic UI camera of size 1 shows.
    /// </summary>
    public void UpdateScale()
    {
        if (mTrans == null)
        {
            mTrans = transform;
        }
        float h = activeHeight;
        if (h > 0f)
        {
            float size = 2f / h;
            Vector3 ls = mTrans.localScale;
            if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
            {
                mTrans.localScale = new Vector3(size, size, size);
            }
        }
    }
}
