// Stand-in for NGUI's UITable: lays its children out in a table whose cells take the size of the widgets each child holds.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    /// <summary>
    /// Cells per row; 0 means one column.
    /// </summary>
    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    protected bool mReposition = false;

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

    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf))
            {
                list.Add(t);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort(UIGrid.SortByName);
        }
        else if (sorting == Sorting.Horizontal)
        {
            list.Sort(UIGrid.SortHorizontal);
        }
        else if (sorting == Sorting.Vertical)
        {
            list.Sort(UIGrid.SortVertical);
        }
        else if (sorting == Sorting.Custom && onCustomSort != null)
        {
            list.Sort(onCustomSort);
        }
        return list;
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
    /// Places the children now and then calls onReposition.
    /// </summary>
    public virtual void Reposition()
    {
        mReposition = false;
        RepositionVariableSize(GetChildList());
        if (onReposition != null)
        {
            onReposition();
        }
    }

    /// <summary>
    /// Every column is as wide as its widest child and every row as high as its highest, plus the
    /// padding on both sides. Each child's widget bounds are put at the top-left of its cell; rows
    /// go down (or up) from the table's origin, then the block is shifted by the pivot.
    /// </summary>
    protected void RepositionVariableSize(List<Transform> children)
    {
        int count = children.Count;
        int cols = columns > 0 ? columns : 1;
        int rows = (count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[Mathf.Max(rows, 1)];

        for (int i = 0; i < count; i++)
        {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
            Vector3 scale = t.localScale;
            b = new Bounds(Vector3.Scale(b.center, scale), Vector3.Scale(b.size, scale));
            bounds[i] = b;
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], Mathf.Abs(b.size.x));
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], Mathf.Abs(b.size.y));
        }

        float totalWidth = 0f;
        for (int c = 0; c < cols; c++)
        {
            totalWidth += colWidth[c] + padding.x * 2f;
        }
        float totalHeight = 0f;
        for (int r = 0; r < rows; r++)
        {
            totalHeight += rowHeight[r] + padding.y * 2f;
        }

        Vector2 po = NGUIMath.GetPivotOffset(pivot);
        float fx = Mathf.Lerp(0f, totalWidth, po.x);
        float fy = direction == Direction.Down ? Mathf.Lerp(-totalHeight, 0f, po.y) : Mathf.Lerp(0f, totalHeight, po.y);

        float yOffset = 0f;
        for (int r = 0; r < rows; r++)
        {
            float xOffset = 0f;
            for (int c = 0; c < cols; c++)
            {
                int i = r * cols + c;
                if (i >= count)
                {
                    break;
                }
                Transform t = children[i];
                Bounds b = bounds[i];
                Vector3 pos = t.localPosition;
                pos.x = xOffset + padding.x - b.min.x - fx;
                if (direction == Direction.Down)
                {
                    pos.y = -yOffset - padding.y - b.max.y - fy;
                }
                else
                {
                    pos.y = yOffset + padding.y - b.min.y - fy;
                }
                t.localPosition = pos;
                xOffset += colWidth[c] + padding.x * 2f;
            }
            yOffset += rowHeight[r] + padding.y * 2f;
        }
    }
}
