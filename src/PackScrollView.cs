/*
 * A bag scroll view that keeps a small pool of row components and reuses them. As the content
 * moves, rows that leave the clip area are moved to the opposite end and given the next data row.
 * dataList holds rows of ItemData. Init must run first to hand over the pooled rows and the data
 * and to size the scroll bar. AddItem, RemoveItem and ReplaceItem then edit that same list in
 * place, and a pooled row picks up the change the next time it is reassigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(UIPanel))]
public class PackScrollView : UIScrollView
{
	/// <summary>
	/// Used as the vertical spacing of rows in local y.
	/// </summary>
	public int mItemWidth = 118;

	/// <summary>
	/// Distance from the view centre beyond which a row counts as scrolled out: half the clip
	/// height plus one row.
	/// </summary>
	private float offsetY;

	private int dataCount;

	private float positionY;

	private float localY;

	private List<ItemComponent> childList = new List<ItemComponent>();

	private List<List<ItemData>> dataList = new List<List<ItemData>>();

	private List<ItemComponent> moveList = new List<ItemComponent>();

	private UIPanel mUiPanel;

	public Transform DynamicComponent;

	/// <summary>
	/// Row count used for sizing; Init and AddItem never let it fall below 5.
	/// </summary>
	public int itemCount = 5;

	public Transform mTrans;

	private float startScrollValue;

	private float endScollValue;

	private float currentScrollValue;

	public UIScrollBar scrollBar;

	public float BarSize
	{
		get
		{
			if (this.scrollBar == null)
			{
				return 0f;
			}
			return this.scrollBar.barSize;
		}
		set
		{
			if (this.scrollBar != null)
			{
				if (value > 0.9f)
				{
					value = 0.9f;
				}
				this.scrollBar.barSize = value;
			}
		}
	}

	public float BarValue
	{
		get
		{
			if (this.scrollBar == null)
			{
				return 0f;
			}
			return this.scrollBar.value;
		}
		set
		{
			if (this.scrollBar != null)
			{
				this.scrollBar.value = value;
			}
		}
	}

	public float BarAlpha
	{
		get
		{
			if (this.scrollBar == null)
			{
				return 0f;
			}
			return this.scrollBar.alpha;
		}
		set
		{
			if (this.scrollBar != null)
			{
			}
		}
	}

	/// <summary>
	/// Example: 10 data rows, a clip height of 400, a clip centre y of 0 and a pitch of 118 give
	/// itemCount 10, content 1180 and endScollValue 780. BarValue is then 4/780 and BarSize
	/// 400/1180 ≈ 0.34, while the setter caps the bar size at 0.9. Fewer than five rows are still
	/// sized as five.
	/// </summary>
	public void Init(List<ItemComponent> component, List<List<ItemData>> partner)
	{
		this.itemCount = 5;
		this.dataCount = partner.Count;
		this.childList = component;
		this.dataList = partner;
		this.mTrans = base.transform;
		this.itemCount = ((this.dataCount >= this.itemCount) ? this.dataCount : this.itemCount);
		Vector4 finalClipRegion;
		if (null == this.mUiPanel)
		{
			finalClipRegion = (this.mUiPanel = base.gameObject.GetComponent<UIPanel>()).finalClipRegion;
		}
		else
		{
			finalClipRegion = this.mUiPanel.finalClipRegion;
		}
		this.offsetY = finalClipRegion.w * 0.5f + mItemWidth;
		this.startScrollValue = 4f;
		this.endScollValue = itemCount * (float)this.mItemWidth - finalClipRegion.w;
		this.BarValue = this.startScrollValue / this.endScollValue;
		this.BarSize = finalClipRegion.w / (itemCount * (float)this.mItemWidth);
	}

	/// <summary>
	/// Empties the first slot whose gameDataStr matches and leaves a null gap instead of shifting
	/// later items, so AddItem can refill that slot.
	/// </summary>
	public void RemoveItem(ItemData itemData)
	{
		bool found = false;
		for (int i = 0; i < this.dataList.Count; i++)
		{
			if (found)
			{
				break;
			}
			for (int j = 0; j < this.dataList[i].Count; j++)
			{
				if (this.dataList[i][j] != null && this.dataList[i][j].gameDataStr == itemData.gameDataStr)
				{
					this.dataList[i][j] = null;
					found = true;
					break;
				}
			}
		}
	}

	public void ReplaceItem(ItemData itemData, ItemData replaceData)
	{
		bool found = false;
		for (int i = 0; i < this.dataList.Count; i++)
		{
			if (found)
			{
				break;
			}
			for (int j = 0; j < this.dataList[i].Count; j++)
			{
				if (this.dataList[i][j] != null && this.dataList[i][j].gameDataStr == itemData.gameDataStr)
				{
					this.dataList[i][j] = replaceData;
					found = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns the slot holding data through row and vertial. The first pass matches with ==, and
	/// because its break leaves only the inner loop, the last match wins. Failing that, the first
	/// null or blank slot is reused. Failing that, a new row of four is appended with data at
	/// column 0 and three placeholders, whose empty gameDataStr marks them free for later adds.
	/// </summary>
	public void AddItem(ItemData data, ref int row, ref int vertial)
	{
		bool found = false;
		for (int i = 0; i < this.dataList.Count; i++)
		{
			for (int j = 0; j < this.dataList[i].Count; j++)
			{
				if (this.dataList[i][j] == data)
				{
					found = true;
					row = i;
					vertial = j;
					break;
				}
			}
		}
		if (!found)
		{
			for (int k = 0; k < this.dataList.Count; k++)
			{
				if (found)
				{
					break;
				}
				for (int l = 0; l < this.dataList[k].Count; l++)
				{
					if (this.dataList[k][l] == null || string.IsNullOrEmpty(this.dataList[k][l].gameDataStr))
					{
						this.dataList[k][l] = data;
						row = k;
						vertial = l;
						found = true;
						break;
					}
				}
			}
		}
		if (!found)
		{
			row = this.dataList.Count;
			vertial = 0;
			List<ItemData> list = new List<ItemData>();
			list.Add(data);
			list.Add(new ItemData(string.Empty));
			list.Add(new ItemData(string.Empty));
			list.Add(new ItemData(string.Empty));
			this.dataList.Add(list);
		}
		this.itemCount = 5;
		this.dataCount = this.dataList.Count;
		this.mTrans = base.transform;
		this.itemCount = ((this.dataCount >= this.itemCount) ? this.dataCount : this.itemCount);
	}

	/// <summary>
	/// Moves the content, then recycles rows. The pool is sorted by y from top to bottom, so index
	/// 0 is the highest row and the last index the lowest.
	/// </summary>
	public override void MoveRelative(Vector3 relative)
	{
		if (this.childList.Count > 0)
		{
			relative.y = Mathf.Clamp(relative.y, -50f, 50f);
			if (relative.y > 150f)
			{
				relative.y = 150f;
			}
			if (relative.y < -150f)
			{
				relative.y = -150f;
			}
			base.MoveRelative(relative);
			this.BarAlpha = 1f;
			this.childList.Sort(delegate(ItemComponent a, ItemComponent b)
			{
				Vector3 position = b.GetPosition();
				return position.y.CompareTo(a.GetPosition().y);
			});
			this.moveList.Clear();
			// Dragging up: the lowest row's index is |y| / pitch, so y -472 gives row 4. While
			// data rows remain below it, rows are collected from the top as long as their y,
			// summed with the panel and DynamicComponent offsets, is at or above offsetY.
			if (relative.y > 0f)
			{
				int lowestChild = this.childList.Count - 1;
				if (lowestChild > this.childList.Count - 1)
				{
					lowestChild = this.childList.Count - 1;
				}
				if (lowestChild < 0)
				{
					lowestChild = 0;
				}
				Transform transform = this.childList[lowestChild].GetTransform();
				this.positionY = transform.localPosition.y;
				this.positionY = Mathf.Abs(this.positionY);
				int lastRow = (int)(this.positionY / mItemWidth);
				if (lastRow < this.dataCount - 1)
				{
					int count = this.childList.Count;
					for (int i = 0; i < count; i++)
					{
						transform = this.childList[i].GetTransform();
						this.localY = transform.localPosition.y + base.transform.localPosition.y + this.DynamicComponent.localPosition.y;
						if (this.localY < this.offsetY)
						{
							break;
						}
						this.moveList.Add(this.childList[i]);
					}
				}
				int count2 = this.moveList.Count;
				// Each collected row goes one pitch below the last: with the lowest row at -472,
				// the first moves to -590 and shows row 5 and the next to -708 with row 6,
				// stopping once the last data row is assigned.
				for (int j = 0; j < count2; j++)
				{
					if (lastRow >= this.dataCount - 1)
					{
						break;
					}
					lastRow++;
					if (lastRow >= 0 && lastRow < this.dataList.Count)
					{
						this.moveList[j].GetTransform().localPosition = new Vector3(0f, (float)(-(float)(this.mItemWidth * (j + 1)) - this.positionY), 0f);
						this.moveList[j].SetItemInfo(this.dataList[lastRow], lastRow);
					}
				}
			}
			else if (relative.y < 0f)
			{
				Transform transform2 = this.childList[0].GetTransform();
				this.positionY = transform2.localPosition.y;
				this.positionY = Mathf.Abs(this.positionY);
				int firstRow = (int)(this.positionY / mItemWidth);
				if (firstRow > 0 && firstRow > 0)
				{
					for (int k = this.childList.Count - 1; k >= 0; k--)
					{
						transform2 = this.childList[k].GetTransform();
						this.localY = transform2.localPosition.y + base.transform.localPosition.y + this.DynamicComponent.localPosition.y;
						if (this.localY > -this.offsetY)
						{
							break;
						}
						this.moveList.Add(this.childList[k]);
					}
				}
				int count3 = this.moveList.Count;
				for (int l = 0; l < count3; l++)
				{
					if (firstRow <= 0)
					{
						break;
					}
					firstRow--;
					if (firstRow >= 0 && firstRow < this.dataList.Count)
					{
						this.moveList[l].GetTransform().localPosition = new Vector3(0f, -(this.positionY - this.mItemWidth * (l + 1)), 0f);
						this.moveList[l].SetItemInfo(this.dataList[firstRow], firstRow);
					}
				}
			}
			// The bar tracks the panel's local y as a fraction of endScollValue.
			this.currentScrollValue = this.mTrans.localPosition.y;
			this.BarValue = this.currentScrollValue / this.endScollValue;
		}
	}

	/// <summary>
	/// Passes the difference from the current local position to the base move, so the panel lands
	/// on relative without recycling any rows.
	/// </summary>
	public void ResetPositionFirst(Vector3 relative)
	{
		base.MoveRelative(relative - base.transform.localPosition);
	}
}
