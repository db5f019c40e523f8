// Stand-in for NGUI's UIButtonScale: grows its target a little while hovered or pressed.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    private Vector3 mScale;
    private bool mStarted = false;

    private void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget == null)
            {
                tweenTarget = transform;
            }
            mScale = tweenTarget.localScale;
        }
    }

    private void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tc = NGUITools.FindComponent<TweenScale>(tweenTarget.gameObject);
            if (tc != null)
            {
                tc.value = mScale;
                tc.enabled = false;
            }
        }
    }

    private void OnPress(bool isPressed)
    {
        if (enabled)
        {
            Start();
            // Release returns to the base scale here; NGUI's version returns to the hover scale
            // while still highlighted and eases in and out.
            TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale);
        }
    }

    private void OnHover(bool isOver)
    {
        if (enabled)
        {
            Start();
            TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale);
        }
    }
}
