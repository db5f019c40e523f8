// Stand-in for NGUI's UICenterOnChild: springs its scroll view so that a chosen child (or the one nearest the centre) sits in the middle of the panel.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public OnCenterCallback onCenter;

    private UIScrollView mScrollView;
    private GameObject mCenteredObject;

    private void Start()
    {
        Recenter();
    }

    private void OnEnable()
    {
        if (mScrollView != null)
        {
            mScrollView.centerOnChild = this;
            Recenter();
        }
    }

    private void OnDisable()
    {
        if (mScrollView != null && mScrollView.centerOnChild == this)
        {
            mScrollView.centerOnChild = null;
        }
    }

    private void OnDragFinished()
    {
        if (enabled)
        {
            Recenter();
        }
    }

    private bool FindScrollView()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView == null)
            {
                // With no scroll view above, this stub just returns false; NGUI's Recenter also
                // logs a warning and disables the component.
                return false;
            }
            mScrollView.centerOnChild = this;
            mScrollView.onDragFinished += OnDragFinished;
        }
        return mScrollView.panel != null;
    }

    /// <summary>
    /// Centres on the active child nearest to the middle of the panel.
    /// </summary>
    public void Recenter()
    {
        if (!FindScrollView())
        {
            return;
        }
        Transform trans = transform;
        if (trans.childCount == 0)
        {
            return;
        }
        // This stub picks the child nearest the panel centre itself; NGUI offsets that point by
        // the scroll view's momentum, clears the momentum, and may move to the next page past
        // nextPageThreshold.
        Vector3 panelCenter = PanelCenter();
        float min = float.MaxValue;
        Transform closest = null;
        for (int i = 0; i < trans.childCount; i++)
        {
            Transform t = trans.GetChild(i);
            if (!t.gameObject.activeInHierarchy)
            {
                continue;
            }
            float sqrDist = (t.position - panelCenter).sqrMagnitude;
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
            }
        }
        CenterOn(closest, panelCenter);
    }

    private Vector3 PanelCenter()
    {
        Vector3[] corners = mScrollView.panel.worldCorners;
        return (corners[2] + corners[0]) * 0.5f;
    }

    private void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target != null && mScrollView != null && mScrollView.panel != null)
        {
            Transform panelTrans = mScrollView.panel.cachedTransform;
            mCenteredObject = target.gameObject;

            Vector3 cp = panelTrans.InverseTransformPoint(target.position);
            Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
            Vector3 localOffset = cp - cc;
            if (!mScrollView.canMoveHorizontally)
            {
                localOffset.x = 0f;
            }
            if (!mScrollView.canMoveVertically)
            {
                localOffset.y = 0f;
            }
            localOffset.z = 0f;

            SpringPanel.Begin(mScrollView.panel.cachedGameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
        }
        else
        {
            mCenteredObject = null;
        }
        if (onCenter != null)
        {
            onCenter(mCenteredObject);
        }
    }

    /// <summary>
    /// Springs the scroll view so the target sits in the middle of the panel.
    /// </summary>
    public void CenterOn(Transform target)
    {
        if (FindScrollView())
        {
            CenterOn(target, PanelCenter());
        }
    }
}
