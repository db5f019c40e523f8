// Stand-in for NGUI's SpringPanel: eases a scroll panel toward a target position over frames, moving its clip offset the other way, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    private UIPanel mPanel;
    private Transform mTrans;
    private UIScrollView mDrag;

    /// <summary>
    /// A spring made on an object rests where the object is until Begin gives it a target.
    /// </summary>
    private void Awake()
    {
        mTrans = transform;
        target = mTrans.localPosition;
    }

    private void Start()
    {
        mPanel = NGUITools.FindComponent<UIPanel>(gameObject);
        mDrag = NGUITools.FindComponent<UIScrollView>(gameObject);
    }

    private void Update()
    {
        AdvanceTowardsPosition();
    }

    /// <summary>
    /// One step toward the target; the scroll view (if any) hears of the step through AdjustSpring.
    /// </summary>
    protected virtual void AdvanceTowardsPosition()
    {
        if (mPanel == null)
        {
            Start();
        }
        float delta = RealTime.deltaTime;
        bool trigger = false;
        Vector3 before = mTrans.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);

        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        mTrans.localPosition = after;

        Vector3 offset = after - before;
        if (mPanel != null)
        {
            Vector2 cr = mPanel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipOffset = cr;
        }
        if (mDrag != null)
        {
            mDrag.AdjustSpring(offset);
        }

        if (trigger && onFinished != null)
        {
            onFinished();
        }
    }

    /// <summary>
    /// Starts (or redirects) the spring on the object toward pos.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.FindComponent<SpringPanel>(go);
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
