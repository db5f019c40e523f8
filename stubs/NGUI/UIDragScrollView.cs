// Stand-in for NGUI's UIDragScrollView: passes press and drag messages on its object to a scroll view, so dragging an item scrolls the list.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    /// <summary>
    /// The scroll view moved; when not set, the nearest one above this object.
    /// </summary>
    public UIScrollView scrollView;

    private void Start()
    {
        FindScrollView();
    }

    private void FindScrollView()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
    }

    private void OnPress(bool pressed)
    {
        FindScrollView();
        if (scrollView != null && enabled && NGUITools.GetActive(gameObject))
        {
            scrollView.Press(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        FindScrollView();
        if (scrollView != null && NGUITools.GetActive(this))
        {
            scrollView.Drag(delta);
        }
    }
}
