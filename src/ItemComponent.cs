/*
 * Builds and refreshes one row of four item elements in a bag grid, each created in the row's own
 * panel. The constructor makes the elements once. SetItemInfo rebinds the whole row to another
 * list and row number, and SetItem changes a single column. Both skip elements that were never
 * created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemComponent
{
	private CDynamicComponent dynamicCom;

	public CPanel dyPanel;

	private List<ItemData> lineItem;

	/// <summary>
	/// Row index that is copied into every element.
	/// </summary>
	public int Row;

	public ItemElement[] itemList = new ItemElement[4];


	public ItemComponent(BaseMediator parentMediator, UIScrollView scrollview, BaseBag parentPanel, CDynamicComponent dynamic, List<ItemData> lineItem, int index = 0, bool inBag = true, bool allowDrag = true)
	{
		this.dynamicCom = dynamic;
		this.lineItem = lineItem;
		this.dyPanel = dynamic.AddItem("component_item", true);
		this.Row = index;
		if (lineItem == null)
		{
			for (int i = 0; i < this.itemList.Length; i++)
			{
				// Elements get a 1-based index (i + 1) but a 0-based Vertial column.
				this.itemList[i] = new ItemElement(parentMediator, scrollview, parentPanel, this.dyPanel, null, i + 1, inBag, allowDrag);
				this.itemList[i].Row = this.Row;
				this.itemList[i].Vertial = i;
				this.itemList[i].SetItemElement(0u, null);
			}
		}
		else
		{
			// With a list, only the first min(Count, 4) elements are created. A list of 2 leaves
			// entries 2 and 3 null for the life of the row. A null entry still gets an element,
			// but SetItemElement is not called for it.
			for (int j = 0; j < this.itemList.Length; j++)
			{
				if (j >= lineItem.Count)
				{
					break;
				}
				this.itemList[j] = new ItemElement(parentMediator, scrollview, parentPanel, this.dyPanel, lineItem[j], j + 1, inBag, allowDrag);
				this.itemList[j].Row = this.Row;
				this.itemList[j].Vertial = j;
				if (lineItem != null && lineItem[j] != null)
				{
					this.itemList[j].SetItemElement((uint)lineItem[j].ItemID, lineItem[j]);
				}
			}
		}
	}

	public void SetActive(bool active)
	{
		if (this.dyPanel != null)
		{
			this.dyPanel.SetActive(active);
		}
	}

	public void SetItemInfo(List<ItemData> lineItem, int row)
	{
		if (this.itemList != null)
		{
			this.lineItem = lineItem;
			this.Row = row;
			for (int i = 0; i < this.itemList.Length; i++)
			{
				if (this.itemList[i] == null)
				{
					continue;
				}
				// Columns past the end of the list, or holding null data, are shown empty with ID
				// 0.
				if (lineItem != null && i < lineItem.Count && lineItem[i] != null)
				{
					this.itemList[i].SetItemElement((uint)lineItem[i].ItemID, lineItem[i]);
				}
				else
				{
					this.itemList[i].SetItemElement(0u, null);
				}
				this.itemList[i].Row = row;
				this.itemList[i].Vertial = i;
			}
		}
	}

	public void SetItem(ItemData data, int rowPos)
	{
		// rowPos is the column, 0 to 3, within this row, not a row number.
		if (rowPos >= 4 || rowPos < 0 || this.itemList[rowPos] == null)
		{
			return;
		}
		if (data != null)
		{
			this.itemList[rowPos].SetItemElement((uint)data.ItemID, data);
		}
		else
		{
			this.itemList[rowPos].SetItemElement(0u, null);
		}
	}

	public void SetPosition(Vector3 p)
	{
		if (this.dyPanel == null)
		{
			return;
		}
		this.dyPanel.ElementObj.transform.localPosition = p;
	}

	public Vector3 GetPosition()
	{
		if (this.dyPanel == null)
		{
			return Vector3.zero;
		}
		return this.dyPanel.ElementObj.transform.localPosition;
	}

	public Transform GetTransform()
	{
		return this.dyPanel.ElementObj.transform;
	}

	public ItemElement[] ItemList
	{
		get
		{
			return this.itemList;
		}
	}
}
