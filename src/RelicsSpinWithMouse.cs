/*
 * Spins a target about the Y axis on its own and lets the user turn it by dragging. A press pauses
 * the automatic spin and release resumes it.
 */
using UnityEngine;

/// <summary>
/// 圣物界面旋转
/// </summary>
public class RelicsSpinWithMouse : MonoBehaviour
{

    // 需要旋转的物体
    public Transform target;
    // 本身
    private Transform mTrans;
    public Vector3 initRotation;
    public float speed = 1f;
    public float time = 30f;

    // Tween控件
    public TweenRotation tweenRotation;
    private UITweenControl<TweenRotation> mTweenControl = null;

    bool bRotaion = false;
    void Start()
    {
        bRotaion = true;
        mTrans = transform;
        mTweenControl = new UITweenControl<TweenRotation>();
    }

    void Update()
    {
        bool bRot = bRotaion;
        if (bRot == false)
            return;
        if (target != null && mTweenControl != null)
        {
            // Turns 360 / time degrees per second, so the default of 30 gives 12 degrees per
            // second; it needs Start to have created mTweenControl.
            target.transform.Rotate(0, 360 / time * Time.deltaTime, 0);
        }
    }

    void OnDragStart()
    {
        if (mTweenControl != null && null != target)
        {
            tweenRotation = mTweenControl.GetTweener(target.gameObject);
        }
        if (tweenRotation != null)
        {
            tweenRotation.enabled = false;
        }
    }
    void OnDrag(Vector2 delta)
    {
        // Clearing the click notification keeps a drag from also firing as a click.
        UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
        if (target != null)
        {
            // Each unit of drag turns -0.5 × speed degrees, so delta.x 20 at speed 1 gives -10
            // degrees. Pre-multiplying turns about the parent's Y axis.
            target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
        }
        else
        {
            mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed == false)
        {
            bRotaion = true;
        }
        else
        {
            bRotaion = false;
        }
    }
}
