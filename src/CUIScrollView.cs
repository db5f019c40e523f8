/*
 * Extends NGUI's scroll view to show a long list with a fixed pool of CBaseComponent items. After
 * every drag or spring step, items that have scrolled past one edge are moved to the other end and
 * refilled with the next or previous data index. Init must run first to supply the pool, the item
 * spacing, the total count and the transform the items live under. With paging on, reaching the
 * last loaded item calls mOnMoveNextPage once per page, and RefreshTotalNumber then raises the
 * count. With the 3D style on, items tilt and recede by their distance from the centre, and the
 * nearest one becomes mCenterTranform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUIScrollView : UIScrollView
{
    public delegate void OnMoveCallBack();

    public delegate void OnMoveNextPage(int pageindex);

    public OnMoveCallBack mOnMoveCallback;

    public OnMoveNextPage mOnMoveNextPage;

    private int mItemIntervalValue = 0;

    /// <summary>
    /// Distance from the clip centre past which an item counts as off-screen: half the clip size
    /// plus half a spacing.
    /// </summary>
    private float mOffSetValue = 0;

    private int mTotalCount;

    /// <summary>
    /// Absolute position of the last or first item along the scroll axis, which is its data index
    /// times the spacing.
    /// </summary>
    private float mTempPosition = 0;

    private float mBorderValue = 0;

    private Transform DynamicComponentTran;

    private UIPanel mUIPanel;

    private Vector4 mPanelFinalClipRegion;

    private bool bNeedReqNextPage = false;

    private int mPrePageNumber;

    private bool bIsRankModel = false;

    private int mCurrentMyRank = 0;

    private List<CBaseComponent> mCurrentComList = new List<CBaseComponent>();

    private List<CBaseComponent> mTempComList = new List<CBaseComponent>();

    private float xPos = 0;

    private float yPos = 0;

    /// <summary>
    /// Pages already requested; a page's flag turns false after its one request, so dragging at the
    /// end does not repeat it.
    /// </summary>
    private Dictionary<int, bool> bHasRequestDic = new Dictionary<int, bool>();

    private bool bShow3DStyle = false;

    public UnityEngine.Transform mCenterTranform = null;

    private UIPanel mTempUIPanel;
    /// <summary>
    /// In 3D style, item panels draw from ten above the scroll panel's own depth.
    /// </summary>
    private int mUIPanelDepth = 1;

    /// <summary>
    /// Item positions along the axis must equal their data index times itemIntervalValue, because
    /// the index is read back from the position; prepagenum is the page size used when needrequest
    /// is on.
    /// </summary>
    public void Init<T>(System.Collections.Generic.List<T> components, int maxShowNum, int totalNumber, int itemIntervalValue, UnityEngine.Transform dyTransorm, UIScrollView.Movement moveMent = UIScrollView.Movement.Horizontal, bool needrequest = false, int prepagenum = 0, bool isrank = false, int myrank = 0, bool bshow3d = false) where T : CBaseComponent
    {
        mCurrentComList.Clear();
        for (int i = 0, count = components.Count; i < count; i++)
        {
            if (components[i] is CBaseComponent)
                mCurrentComList.Add(components[i]);
        }

        mItemIntervalValue = itemIntervalValue;
        DynamicComponentTran = dyTransorm;
        mTotalCount = totalNumber;
        movement = moveMent;
        mPanelFinalClipRegion = (mUIPanel ?? (mUIPanel = gameObject.GetComponent<UIPanel>())).finalClipRegion;
        mUIPanelDepth = mUIPanel.depth + 10;

        if (movement == UIScrollView.Movement.Horizontal)
        {
            // For example, a 600-wide clip and a spacing of 100 give 350, so an item is off-screen
            // once its centre is 350 past the clip centre.
            mOffSetValue = mPanelFinalClipRegion.z / 2f + mItemIntervalValue / 2f;
        }
        else if (moveMent == UIScrollView.Movement.Vertical)
        {
            mOffSetValue = mPanelFinalClipRegion.w / 2f + mItemIntervalValue / 2f;
        }

        bNeedReqNextPage = needrequest;
        mPrePageNumber = prepagenum;
        bIsRankModel = isrank;
        mCurrentMyRank = myrank;
        bHasRequestDic.Clear();

        bShow3DStyle = bshow3d;
        
        momentumAmount = 35;
    }

    public override void MoveRelative(Vector3 relative)
    {
        // Both drag moves and spring-back moves recycle items, so the pool stays filled either
        // way.
        base.MoveRelative(relative);
        CheckScrollView(relative);
    }
    public override void AdjustSpring(Vector3 relative)
    {
        base.AdjustSpring(relative);
        CheckScrollView(relative);
    }
    private void CheckScrollView(Vector3 relative)
    {
        if (mCurrentComList == null || mCurrentComList.Count == 0)
            return;

        if (movement == UIScrollView.Movement.Horizontal)
        {
            xPos = relative.x;
            // Sorts the pool from first to last on screen: ascending x, or descending y because
            // vertical lists grow downward.
            mCurrentComList.Sort((a, b) => 
            { 
                return a.LocalPosition.x.CompareTo(b.LocalPosition.x); 
            });
        }
        else if (movement == UIScrollView.Movement.Vertical)
        {
            yPos = relative.y;
            mCurrentComList.Sort((a, b) => 
            { 
                return b.LocalPosition.y.CompareTo(a.LocalPosition.y); 
            });
        }

        mTempComList.Clear();
        // Content moving toward the list's end (left or up): items past the leading edge are moved
        // after the last one.
        if ((yPos > 0 && movement == UIScrollView.Movement.Vertical) || (xPos < 0 && movement == UIScrollView.Movement.Horizontal))
        {
            Transform itemTran = mCurrentComList[mCurrentComList.Count - 1].ComTransform;
            if (movement == UIScrollView.Movement.Horizontal)
            {
                mTempPosition = itemTran.localPosition.x;
            }
            else if (movement == UIScrollView.Movement.Vertical)
            {
                mTempPosition = itemTran.localPosition.y;
            }

            mTempPosition = Mathf.Abs(mTempPosition);

            // For example, a spacing of 100 and the last item at x 500 give index 5.
            int currentXIndex = (int)(mTempPosition / mItemIntervalValue);
            if (currentXIndex <= (mTotalCount - 1))
            {
                for (int i = 0, count = mCurrentComList.Count; i < count; i++)
                {
                    itemTran = mCurrentComList[i].ComTransform;
                    if (movement == UIScrollView.Movement.Horizontal)
                    {
                        mBorderValue = itemTran.localPosition.x + transform.localPosition.x + DynamicComponentTran.localPosition.x + Mathf.Abs(mPanelFinalClipRegion.x);
                        // Items are checked from the first; the first one still within the offset
                        // stops the scan, so only items fully past the edge are taken.
                        if (mBorderValue > -mOffSetValue)
                        {
                            break;
                        }
                    }
                    else if (movement == UIScrollView.Movement.Vertical)
                    {
                        mBorderValue = itemTran.localPosition.y + transform.localPosition.y + DynamicComponentTran.localPosition.y + Mathf.Abs(mPanelFinalClipRegion.y);
                        if (mBorderValue < mOffSetValue)
                        {
                            break;
                        }
                    }
                    if (bNeedReqNextPage)
                    {
                        // Paging example: with a page size of 20 and 40 loaded items, the last
                        // index is 39, 39 % 20 is 19 and 39 is the last loaded, so page 40 / 20 +
                        // 1 = 3 is requested.
                        if (currentXIndex % mPrePageNumber == mPrePageNumber - 1)
                        {
                            if (mOnMoveNextPage != null && currentXIndex == mTotalCount - 1)
                            {
                                int nextpage = mTotalCount / mPrePageNumber;
                                int requestpage = nextpage + 1;
                                if (!bHasRequestDic.ContainsKey(requestpage))
                                {
                                    bHasRequestDic.Add(requestpage, true);
                                }

                                if (bHasRequestDic.ContainsKey(requestpage) && bHasRequestDic[requestpage])
                                {
                                    bHasRequestDic[requestpage] = false;
                                    mOnMoveNextPage(requestpage);
                                }
                            }
                        }
                    }
                    // In rank mode, items are recycled only while the last index is below 1000.
                    if (bIsRankModel)
                    {
                        if (currentXIndex < 1000)
                        {
                            mTempComList.Add(mCurrentComList[i]);
                        }

                    }
                    else
                    {
                        mTempComList.Add(mCurrentComList[i]);
                    }

                }
            }
            // Taken items go after the last one at whole spacings, such as 600 and 700 with
            // indices 6 and 7; placement stops once index mTotalCount - 1 is shown, and any extra
            // items stay where they are.
            for (int i = 0, count = mTempComList.Count; i < count; i++)
            {
                if (currentXIndex >= (mTotalCount - 1))
                {
                    break;
                }
                currentXIndex += 1;
                if (movement == UIScrollView.Movement.Horizontal)
                {
                    mTempComList[i].LocalPosition = new Vector3(mItemIntervalValue * (i + 1) + mTempPosition, 0, 0);
                }
                else if (movement == UIScrollView.Movement.Vertical)
                {
                    mTempComList[i].LocalPosition = new Vector3(0, -(mItemIntervalValue * (i + 1) + mTempPosition), 0);
                }
                mTempComList[i].InitData(currentXIndex);
            }
        }
        else if ((yPos < 0 && movement == UIScrollView.Movement.Vertical) || (xPos > 0 && movement == UIScrollView.Movement.Horizontal))
        {
            Transform itemTran = mCurrentComList[0].ComTransform;
            if (movement == UIScrollView.Movement.Horizontal)
            {
                mTempPosition = itemTran.localPosition.x;
            }
            else if (movement == UIScrollView.Movement.Vertical)
            {
                mTempPosition = itemTran.localPosition.y;
            }
            mTempPosition = Mathf.Abs(mTempPosition);
            int currentXIndex = (int)(mTempPosition / mItemIntervalValue);
            // When the first item is already index 0 there is nothing before it, so nothing is
            // recycled.
            if (currentXIndex > 0)
            {
                for (int i = mCurrentComList.Count - 1; i >= 0; i--)
                {
                    itemTran = mCurrentComList[i].ComTransform;
                    if (movement == UIScrollView.Movement.Horizontal)
                    {
                        mBorderValue = itemTran.localPosition.x + transform.localPosition.x + DynamicComponentTran.localPosition.x + Mathf.Abs(mPanelFinalClipRegion.x);
                        if (mBorderValue < mOffSetValue)
                        {
                            break;
                        }
                    }
                    else if (movement == UIScrollView.Movement.Vertical)
                    {
                        mBorderValue = itemTran.localPosition.y + transform.localPosition.y + DynamicComponentTran.localPosition.y + Mathf.Abs(mPanelFinalClipRegion.y);
                        if (mBorderValue > -mOffSetValue)
                        {
                            break;
                        }
                    }

                    mTempComList.Add(mCurrentComList[i]);
                }
            }
            for (int i = 0, count = mTempComList.Count; i < count; i++)
            {
                if (currentXIndex <= 0)
                {
                    break;
                }
                currentXIndex -= 1;
                if (movement == UIScrollView.Movement.Horizontal)
                {
                    // For example, with the first item at 500 (index 5), taken items go to 400 and
                    // 300 with indices 4 and 3.
                    mTempComList[i].LocalPosition = new Vector3(mTempPosition - mItemIntervalValue * (i + 1), 0, 0);
                }
                else if (movement == UIScrollView.Movement.Vertical)
                {
                    mTempComList[i].LocalPosition = new Vector3(0, -(mTempPosition - mItemIntervalValue * (i + 1)), 0);
                }

                mTempComList[i].InitData(currentXIndex);
            }
        }

        if (movement == UIScrollView.Movement.Horizontal)
        {
            // Walks items left to right; each is pushed back by its distance d from the centre (d
            // / 165 * 300) and turned 30 * d / spacing degrees, capped at 30, so with a spacing of
            // 200 an item 100 away turns 15 degrees.
            if (bShow3DStyle)
            {
                mCurrentComList.Sort((a, b) => { return a.LocalPosition.x.CompareTo(b.LocalPosition.x); });
                float minValue = float.MaxValue;
                float xValue = 0;
                Transform temp = null;
                int depth = mUIPanelDepth;
                for (int i = 0, count = mCurrentComList.Count; i < count; i++)
                {
                    mTempUIPanel = mCurrentComList[i].UiPanel;
                    if (mTempUIPanel == null) continue;

                    xValue = Mathf.Abs(mCurrentComList[i].LocalPosition.x + mTrans.localPosition.x);
                    mCurrentComList[i].LocalPosition = new Vector3(mCurrentComList[i].LocalPosition.x, mCurrentComList[i].LocalPosition.y, xValue / 165 * 300);
                    float valueEuler = Mathf.Clamp(30 * (xValue / mItemIntervalValue), 0, 30);
                    mCurrentComList[i].EulerAngles = new Vector3(0, -valueEuler, 0);
                    // minValue holds the previous item's distance, so depth rises while distances
                    // shrink and falls once they grow; the item nearest the centre draws on top
                    // and is kept in temp.
                    if (xValue < minValue)
                    {
                        mTempUIPanel.depth = ++depth;
                        minValue = xValue;
                        temp = mCurrentComList[i].ComTransform;
                    }
                    else
                    {
                        mTempUIPanel.depth = --depth;
                        minValue = xValue;
                    }
                }

                // The nearest item becomes the centre read by isCenter and centerObj.
                if (mCenterTranform == null)
                {
                    mCenterTranform = temp;
                }
                else if (mCenterTranform != temp)
                {
                    mCenterTranform = temp;
                }
            }
        }

        // Runs after every move, once positions and indices are settled.
        if (mOnMoveCallback != null)
        {
            mOnMoveCallback();
        }
    }

    /// <summary>
    /// Call this after a requested page arrives; the count limits how far items are recycled and
    /// when paging triggers.
    /// </summary>
    public void RefreshTotalNumber(int newtotalcount)
    {
        mTotalCount = newtotalcount;
    }

    public bool isCenter(Transform mTf)
    {
        if (null == mTf || null == mCenterTranform)
        {
            return false;
        }
        return mTf == mCenterTranform;
    }

    public Transform centerObj
    {
        set
        {
            mCenterTranform = value;
        }
        get
        {
            return mCenterTranform;
        }
    }

    public void CenterOnFirst(Vector3 relative)
    {
        // Moves through the base method, so no recycling runs and the view's local position ends
        // at relative; the centre stays cleared until the next move picks one.
        mCenterTranform = null;
        base.MoveRelative(relative - base.transform.localPosition);
    }

    public UIScrollView.Movement moveMent
    {
        get
        {
            return movement;
        }
        set
        {
            movement = value;
        }
    }
}
