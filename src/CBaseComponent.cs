/*
 * Base for the list items that a scroll view moves and refills. InitComponent binds an item to a
 * panel's transform; until then, the position and rotation accessors read zero and ignore writes.
 * Subclasses override InitData to show the data at a given index.
 */
using UnityEngine;

// 游戏动态组件基类 
public class CBaseComponent
{
    protected CPanel mPanel;
    private UnityEngine.Transform mTransform;
    private UIPanel mUIPanel;

    public CBaseComponent()
    {
    }

    public UnityEngine.Transform ComTransform
    { 
        get
        { 
            return mTransform; 
        }
    }

    public Vector3 LocalPosition
    {
        get { return mTransform != null ? mTransform.localPosition : Vector3.zero; }
        set { if (mTransform != null) mTransform.localPosition = value; }
    }

    public Vector3 EulerAngles
    {
        get { return mTransform != null ? mTransform.eulerAngles : Vector3.zero; }
        set { if (mTransform != null) mTransform.eulerAngles = value; }
    }

    public UIPanel UiPanel
    {
        get
        {
            // Looked up once and cached; while no transform is bound it stays null and is retried
            // on a later read.
            if (mTransform != null && mUIPanel == null)
                mUIPanel = mTransform.GetComponent<UIPanel>();
            return mUIPanel;
        }
    }

    /// <summary>
    /// 初始化Item
    /// </summary>
    public void InitComponent(CPanel panel)
    {
        mPanel = panel;
        mTransform = mPanel.ElementObj.transform;
    }

    //初始化item 数据
    public virtual void InitData(int index)
    {
    }
}
