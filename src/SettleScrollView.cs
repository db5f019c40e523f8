/*
 * A UIScrollView that reports every move to one callback, which the win panel uses to recycle and
 * restyle its reward cards.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(UIPanel))]
public class SettleScrollView : UIScrollView
{
    public delegate void MovePanelCallBack();

    public SettleScrollView.MovePanelCallBack mMovePanelCallBack;

    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        if (mMovePanelCallBack != null)
        {
            mMovePanelCallBack();
        }
    }

    /// <summary>
    /// Replaces the spring adjustment: the panel isn't moved here, only the callback runs.
    /// </summary>
    public override void AdjustSpring(Vector3 relative)
    {
        if (mMovePanelCallBack != null)
        {
            mMovePanelCallBack();
        }
    }

    public void CenterOnFirst(Vector3 relative)
    {
        if (null == mTrans)
        {
            return;
        }
        base.MoveRelative(relative - mTrans.localPosition);
    }
}
