// Stand-in for NGUI's UIGrid: lays its children out in one row of fixed-size cells (the layout no caller changes).
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public OnReposition onReposition;

    private bool mReposition = false;

    /// <summary>
    /// Asks for a layout on the next frame.
    /// </summary>
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
        enabled = false;
    }

    /// <summary>
    /// Places child i at (cellWidth * i, 0), keeping its z, and then calls onReposition.
    /// </summary>
    public virtual void Reposition()
    {
        mReposition = false;
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform t = myTrans.GetChild(i);
            t.localPosition = new Vector3(cellWidth * i, 0f, t.localPosition.z);
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}
