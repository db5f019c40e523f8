/*
 * Recycles the six mission cards while the list is dragged, so a longer mission list can be shown
 * with a fixed set of cards. Init takes the mediator's card and data lists. MoveRelative moves
 * cards that scrolled past offsetY to the opposite end and loads the next or previous mission into
 * them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class MissionScorllView : UIScrollView
{

	public int mItemWidth = 145;
	private float offsetY;
	public int itemCount = 6;
	private int dataCount;
	private int targetCount;
	private float positionY;
	private float localY;
	private List<MissionComponent> childList;
	private List<MissionData> dataList;
	private List<MissionComponent> moveList = new List<MissionComponent>();
	private UIPanel mUiPanel;
	public Transform DynamicComponent;
	public Transform mTrans;
	private float startScrollValue;
	private float endScollValue;

	public void Init(List<MissionComponent> component, List<MissionData> mission)
	{
		itemCount = 6;
		dataCount = mission.Count;
		// This is the mediator's own list, not a copy, so sorting in MoveRelative also reorders
		// missionComponents.
		childList = component;
		dataList = mission;
		mTrans = transform;

		// itemCount becomes the larger of 6 and the mission count. offsetY is 7 × 145 / 2 = 507.5,
		// the distance past which a card is recycled.
		itemCount = dataCount < itemCount ? itemCount : dataCount;
		offsetY = 7 * mItemWidth / 2f;
		startScrollValue = 4f;
	}

	public override void MoveRelative(Vector3 relative)
	{
		
		// Each drag step is limited to 50 units either way.
		relative.y = Mathf.Clamp(relative.y, -50f, 50f);
		base.MoveRelative(relative);
        if (childList == null || childList.Count == 0)
		{
			return;
		}
        // Sorting by y from top to bottom makes the first and last entries the top and bottom
        // cards.
        childList.Sort((a,b) => { return b.GetPosition().y.CompareTo(a.GetPosition().y); }   );
		moveList.Clear();
		//Start Move
		if (relative.y > 0)
		{
			Transform componentTrans = childList[childList.Count - 1].GetTransform();
			positionY = componentTrans.localPosition.y;
			positionY = Mathf.Abs(positionY);
			// Data index of the bottom card, taken from its depth: y −725 gives 5. Recycling stops
			// at the last mission.
			int itemindex = (int)(positionY / mItemWidth);
			if (itemindex < dataCount - 1)
			{
				for (int i = 0, imax = childList.Count; i < imax; i++)
				{
					componentTrans = childList[i].GetTransform();
					localY = componentTrans.localPosition.y + this.transform.localPosition.y + DynamicComponent.localPosition.y;
					if (localY < offsetY)
					{
						break;
					}
					moveList.Add(childList[i]);
				}
			}
			
			for(int i = 0, imax = moveList.Count; i < imax; i++)
			{
				if (itemindex >= dataCount - 1)
				{
					break;
				}
				itemindex ++;
				// Recycled cards go below the bottom one, so with the bottom card at −725 the
				// first moves to −870 and shows mission 6.
				moveList[i].GetTransform().localPosition = new Vector3(0, -(mItemWidth * (i + 1) + positionY), 0);
				moveList[i].SetItemInfo(dataList[itemindex]);
			}			
		}
		else if (relative.y < 0)
		{
			Transform componentTrans = childList[0].GetTransform();
			positionY = componentTrans.localPosition.y;
			positionY = Mathf.Abs(positionY);
			// This is the mirror case: cards below −offsetY move above the top card one step at a
			// time, taking earlier missions and stopping at index 0.
			int itemindex = (int)(positionY / mItemWidth);
			if (itemindex > 0)
			{
				for (int i = childList.Count - 1; i >= 0; i--)
				{
					componentTrans = childList[i].GetTransform();
					localY = componentTrans.localPosition.y + this.transform.localPosition.y + DynamicComponent.localPosition.y;
					if (localY > -offsetY)
					{
						break;
					}
					moveList.Add(childList[i]);
				}
			}
			
			for(int i = 0, imax = moveList.Count; i < imax; i++)
			{
				if (itemindex <= 0)
				{
					break;
				}
				itemindex --;
				moveList[i].GetTransform().localPosition = new Vector3(0, -(positionY - mItemWidth * (i + 1)), 0);
				moveList[i].SetItemInfo(dataList[itemindex]);
			}
		}
		
		if (mMovePanelCallBack != null)
		{
			mMovePanelCallBack();
		}

	}
	
	public delegate void MovePanelCallBack();
	
	public MovePanelCallBack mMovePanelCallBack;
}
