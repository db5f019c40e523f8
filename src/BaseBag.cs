/*
 * Builds and maintains a scrolling bag grid of item slots laid out four per row, plus a concrete
 * bag panel that adds sort, sell, lock, multi-split and use/equip buttons. Init wires the panel's
 * dynamic component and scroll bar to a PackScrollView. UpdatePanel then creates blank row
 * components, and InitItem sorts the item list, cuts it into rows and binds those rows to
 * components. At most seven row components are bound for display, and the scroll view receives
 * every compiled row; SetItem, RemoveItem and ReplaceItem patch single slots in place. The
 * selected element is shared state: SelectItem changes it, and BagPanel reads it to decide which
 * buttons show and what sell and use act on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseBag
{
    /// <summary>
    /// Upper and lower bounds on how many row components are bound at once; InitTabItem clamps the
    /// row count into this range, so a short bag still shows five rows.
    /// </summary>
    protected const int maxComponent = 7;
    protected const int minComponent = 5;
    /// <summary>
    /// Slots per row; ItemListCompile uses it as the row width, and the placeholder rows are built
    /// to the same width.
    /// </summary>
    protected const int row = 4;

    /// <summary>
    /// Currently checked slot; SelectItem keeps at most one element checked, and it is reset to
    /// null whenever the components are cleared.
    /// </summary>
    protected ItemElement m_selectItemElement = null;
    protected BaseMediator m_parentMediator = null;

    protected CDynamicComponent itemComponent = null;
    protected List<ItemComponent> itemComponentList = new List<ItemComponent>();
    protected PackScrollView packScrollView = null;
    protected GameObject scrollViewObject = null;
    protected CScrollBar packScrollBar = null;

    /// <summary>
    /// emptyItemGroup holds placeholder rows that fill the visible minimum; allItemGroup holds
    /// every compiled row of the current item list and is what the scroll view receives.
    /// </summary>
    protected List<List<ItemData>> emptyItemGroup = new List<List<ItemData>>();
    protected List<List<ItemData>> allItemGroup = new List<List<ItemData>>();

    private bool m_bAllowDrag = false;

    private CLabel lab_bagNum;

    protected BaseBag()
	{
	}

    /// <summary>
    /// Looks up the item dynamic component and scroll bar on the panel, then reuses a
    /// PackScrollView already on the component's parent or adds and configures one, so a second
    /// Init does not stack scroll views. It must run before UpdatePanel or InitItem, which use
    /// itemComponent and packScrollView.
    /// </summary>
    public virtual void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        m_parentMediator = parentMediator;
        m_bAllowDrag = allowDrag;

        itemComponent = panel.GetElementBase("(DynamicComponent)packitem", true) as CDynamicComponent;
        packScrollBar = panel.GetElementBase("(ScrollBar)packviewbar", true) as CScrollBar;

        // scrollViewObject is kept across calls, so only the first Init derives it from the item
        // component's parent.
        if (scrollViewObject == null)
        {
            scrollViewObject = this.itemComponent.ElementObj.transform.parent.gameObject;
        }

        packScrollView = scrollViewObject.GetComponent<PackScrollView>();
        if (packScrollView == null)
        {
            packScrollView = scrollViewObject.AddComponent<PackScrollView>();
            packScrollView.movement = UIScrollView.Movement.Vertical;
            packScrollView.showScrollBars = UIScrollView.ShowCondition.Always;
            packScrollView.scrollBar = packScrollBar.MyScrollBar;
            packScrollView.DynamicComponent = itemComponent.ElementObj.transform;
            packScrollView.BarAlpha = 0.0f;
            // Only a freshly added scroll view gets these settings and the drag-finished handler;
            // an existing one keeps its own.
            packScrollView.onDragFinished = OnDragFinish;
        }

        // The optional packTouch object sits beside the scroll view's parent; pointing its drag
        // script at the scroll view lets drags on it scroll the bag.
        Transform touchTrans = itemComponent.ElementObj.transform.parent.parent.Find("packTouch");
        if(touchTrans != null)
        {
            UIDragScrollView uiDragScrollView = touchTrans.GetComponent<UIDragScrollView>();
            if (uiDragScrollView != null)
            {
                uiDragScrollView.scrollView = packScrollView;
            }
        }

        // Builds one placeholder row of four empty items and adds that same list object row + 1
        // (five) times, so every entry refers to one list. Five entries cover indices 0 to
        // minComponent - 1, the highest InitTabItem reads.
        List<ItemData> emptyItemList = new List<ItemData>();
        for (int i = 0; i < row; i++)
        {
            ItemData itemData = new ItemData(string.Empty);
            emptyItemList.Add(itemData);
        }

        for (int i = 0; i <= row; i++)
        {
            emptyItemGroup.Add(emptyItemList);
        }
        // Looked up with false, so the label may be absent, in which case UpdateBagNum does
        // nothing.
        lab_bagNum = panel.GetElementBase("(Label)itemnum", false) as CLabel;
    }

    /// <summary>
    /// Clears the components' items and the list together so they stay in step, and drops the
    /// selection because its element is gone.
    /// </summary>
    protected void ReleaseItem()
    {
        if (itemComponent != null)
        {
            itemComponent.ClearItem();
            itemComponentList.Clear();
        }
        m_selectItemElement = null;
    }
    /// <summary>
    /// Unchecks the old element before checking the new one, so only one slot shows as checked;
    /// passing null just clears the selection. The parameterless overload then runs so subclasses
    /// can react.
    /// </summary>
    public void SelectItem(ItemElement element)
    {
        if (m_selectItemElement != null)
        {
            m_selectItemElement.SetChecked(false);
        }
        m_selectItemElement = element;

        if (m_selectItemElement != null)
        {
            m_selectItemElement.SetChecked(true);
        }
        SelectItem();
    }
    public virtual void SelectItem()
    {

    }

	/// <summary>
	/// Resets the grid to minComponent blank rows, each built with a null item list and index 0 to
	/// 4, repositions them at once and refreshes the count label. BagPanel then calls InitItem to
	/// fill these rows.
	/// </summary>
	public virtual void UpdatePanel()
    {
        if (packScrollView != null)
        {
            packScrollView.movement = UIScrollView.Movement.Vertical;
        }

        itemComponentList.Clear();
        itemComponent.ClearItem();
        m_selectItemElement = null;
        for (int i = 0; i < minComponent; i++)
        {
            ItemComponent itemCom = new ItemComponent(m_parentMediator, packScrollView, this, itemComponent, null, i, true, m_bAllowDrag);
            itemComponentList.Add(itemCom);
        }

        itemComponent.RepositionNow(true);

        UpdateBagNum();
    }

    /// <summary>
    /// When sort is true the caller's list is sorted in place, so its order changes for the caller
    /// too. Rows are then compiled into allItemGroup and bound to components.
    /// </summary>
    public void InitItem(List<ItemData> itemList, bool sort = true)
    {
        if (sort)
        {
            itemList.Sort(CompareItem);
        }
        allItemGroup = ItemListCompile(itemList);
        InitTabItem(allItemGroup);
    }

    /// <summary>
    /// Comparison for List.Sort. Items whose id divided by MAIN_TYPE_DIV is the sundries category
    /// come first, in ascending id order. All other items follow, higher Quality first, then higher
    /// id % 10000 first: two such items of equal quality with id % 10000 of 42 and 105 put the 105
    /// item earlier. Equal quality and equal last four digits return 0, and List.Sort is not
    /// stable, so such items can come out in either order.
    /// </summary>
    protected int CompareItem(ItemData a, ItemData b)
    {
        int aID = a.ItemID;
        int bID = b.ItemID;

        if (aID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Sundries && bID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Sundries)
        {
            return aID.CompareTo(bID);
        }
        //sundries first
        else if (aID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Sundries)
        {
            return -1;
        }
        else if (bID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Sundries)
        {
            return 1;
        }
        else
        {
            //pinzhi
            byte aQualitLvl = a.Quality;
            byte bQualitLvl = b.Quality;
            if (aQualitLvl > bQualitLvl)
            {
                return -1;
            }
            else if (aQualitLvl < bQualitLvl)
            {
                return 1;
            }
            //pingji
            if (aID % 10000 > bID % 10000)
            {
                return -1;
            }
            else if (aID % 10000 < bID % 10000)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Cuts the list into rows of four and pads the last row with null entries. The row count is
    /// the ceiling of total / row. For 10 items, 10 / 4 = 2 remainder 2, giving 3 rows: items 0-3,
    /// items 4-7, and items 8-9 followed by two nulls. An empty list gives zero rows.
    /// </summary>
    protected List<List<ItemData>> ItemListCompile(List<ItemData> compileList)
    {
        List<List<ItemData>> itemGroup = new List<List<ItemData>>();

        int totalCount = compileList.Count;

        int i = 0;
        int count = totalCount / row;
        if (totalCount % row > 0)
        {
            count++;
        }

        int startIndex = 0;
        int getCount = 0;
        for (; i < count; i++)
        {
            startIndex = i * row;
            getCount = row;
            if (startIndex >= totalCount)
            {
                startIndex = totalCount - 1;
            }
            // Only the last row can be short; getCount becomes the number of items left, 10 - 8 =
            // 2 in the example above.
            if (totalCount - startIndex < getCount)
            {
                getCount = totalCount - startIndex;
                if (getCount <= 0)
                {
                    getCount = 0;
                }
            }
            List<ItemData> list = compileList.GetRange(startIndex, getCount);
            // Padding here uses null entries, whereas emptyItemGroup and SetItem use ItemData
            // built from an empty string.
            if (list.Count < row)
            {
                int j = list.Count;
                if (j <= 0)
                {
                    j = 0;
                }
                for (; j < row; j++)
                {
                    ItemData item = null;
                    list.Add(item);
                }
            }
            itemGroup.Add(list);
        }
        return itemGroup;
    }

    /// <summary>
    /// Binds up to maxComponent rows to components: indexCount = min(rows, 7) and infaceCount =
    /// max(indexCount, 5). With 3 rows, indexCount is 3 and infaceCount is 5, so components 3 and 4
    /// get placeholder rows. With 10 rows both values are 7. Existing components are reused,
    /// missing ones are created and extras are hidden.
    /// </summary>
    public void InitTabItem(List<List<ItemData>> itemGroup)
    {
        ItemComponent itemCom = null;
        int indexCount = itemGroup.Count >= maxComponent ? maxComponent : itemGroup.Count;
        int infaceCount = indexCount < minComponent ? minComponent : indexCount;
        GameObject oldParent = null;
        // Detaches every component object, then reattaches each one to the parent recorded from
        // the last component. Setting a Unity parent places the child last, so the component
        // objects end up at the end of the child order, in list order.
        for (int i = 0, count = itemComponentList.Count; i < count; i++)
        {
            oldParent = itemComponentList[i].dyPanel.ParentObj;
            itemComponentList[i].dyPanel.ElementObj.transform.parent = null;
        }

        for (int i = 0, count = itemComponentList.Count; i < count; i++)
        {
            itemComponentList[i].dyPanel.ElementObj.transform.parent = oldParent.transform;
        }

        for (int i = 0; i < infaceCount; i++)
        {
            List<ItemData> itemList = null;
            // Indices past the real rows occur only when there are fewer than five rows, and
            // emptyItemGroup has five entries, so i stays in range.
            if (i >= indexCount)
            {
                itemList = emptyItemGroup[i];
            }
            else
            {
                itemList = itemGroup[i];
            }

            if (i < itemComponentList.Count)
            {
                itemCom = itemComponentList[i];
                itemCom.SetActive(true);
                itemCom.SetItemInfo(itemList, i);
            }
            else
            {
                itemCom = new ItemComponent(m_parentMediator, packScrollView, this, itemComponent, itemList, i, true, m_bAllowDrag);
                itemComponentList.Add(itemCom);
            }
        }

        // Components beyond the needed count stay in the list but are hidden, so later calls can
        // reuse them.
        for (int i = infaceCount, count = itemComponentList.Count; i < count; i++)
        {
            itemComponentList[i].SetActive(false);
        }


        // The reposition callback is set before repositioning, so once the grid fires it, the
        // components and all rows can be handed to the scroll view.
        this.itemComponent.CDynamicUIGrid.onReposition=OnRepositionFinish;
        itemComponent.RepositionNow(true);
    }

    /// <summary>
    /// Springs the scroll panel toward local position (0, 2, 0) at strength 1000, then gives the
    /// scroll view the bound components together with every compiled row in allItemGroup.
    /// </summary>
    void OnRepositionFinish()
    {
        if (packScrollView != null)
        {
            if (packScrollView != null)
            {
                SpringPanel.Begin(packScrollView.gameObject, new Vector3(0.0f, 2.0f, 0.0f), 1000.0f);
            }

            packScrollView.Init(itemComponentList, allItemGroup);
        }
    }

    /// <summary>
    /// With sort, this goes through InitItem, which also rebinds components and repositions them.
    /// Without sort, it keeps the current order, recompiles the rows and reinitialises the scroll
    /// view directly with the existing components.
    /// </summary>
    public void Refresh(bool sort)
    {
        List<ItemData> myItemList = GetShowItemList();
        if (sort)
        {
            InitItem(myItemList, sort);
        }
        else
        {
            allItemGroup = ItemListCompile(myItemList);
            packScrollView.Init(itemComponentList, allItemGroup);
        }
    }

    void OnDragFinish()
    {
        this.packScrollView.BarAlpha = 0.0f;
    }

    /// <summary>
    /// Matches slots by gameDataStr rather than by reference, clears only the first match, tells
    /// the scroll view to drop the item and refreshes the count. Empty slots are skipped. If no
    /// bound slot matches, nothing happens, including no scroll-view update.
    /// </summary>
    public void RemoveItem(ItemData itemData)
    {
        for (int i = 0; i < itemComponentList.Count; i++)
        {
            ItemElement[] itemElements = itemComponentList[i].itemList;
            for (int j = 0; j < itemElements.Length; j++)
            {
                if (itemElements[j].packItemInfo == null)
                {
                    continue;
                }
                if (itemElements[j].packItemInfo.gameDataStr == itemData.gameDataStr)
                {
                    itemElements[j].ResetItem();
                    packScrollView.RemoveItem(itemData);
                    UpdateBagNum();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Finds the first bound slot with the same gameDataStr and unchecks it. It then either shows
    /// replaceData there and swaps it in the scroll view, or, when replaceData is null, empties the
    /// slot and removes the old item from the scroll view.
    /// </summary>
    public void ReplaceItem(ItemData itemData, ItemData replaceData)
    {
        for (int i = 0; i < itemComponentList.Count; i++)
        {
            ItemElement[] itemElements = itemComponentList[i].itemList;
            for (int j = 0; j < itemElements.Length; j++)
            {
                if (itemElements[j].packItemInfo == null)
                {
                    continue;
                }
                if (itemElements[j].packItemInfo.gameDataStr == itemData.gameDataStr)
                {
                    itemElements[j].SetChecked(false);
                    if(replaceData != null)
                    {
                        itemElements[j].SetItemElement((uint)replaceData.ItemID,replaceData);
                        packScrollView.ReplaceItem(itemData,replaceData);
                    }
                    else
                    {
                        itemElements[j].SetItemElement(0,null);
                        packScrollView.RemoveItem(itemData);
                    }
                    

                    UpdateBagNum();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Updates one item without rebuilding the grid. It is skipped when the parent mediator exists
    /// but is closed, or when the input is null. An item with a non-zero id, positive Num and
    /// non-empty gameDataStr is added to the scroll view, which reports the row and column it
    /// occupies, and the matching bound slot is set. Any other item is treated as gone and removed.
    /// </summary>
    public void SetItem(ItemData packItemInfo)
    {
        if (m_parentMediator != null && !m_parentMediator.IsOpen)
        {
            return;
        }

        if (packItemInfo == null)
        {
            return;
        }
        int itemID = packItemInfo.ItemID;
        if (itemID != 0 && packItemInfo.Num > 0 && !string.IsNullOrEmpty(packItemInfo.gameDataStr))
        {
            // This local row hides the class constant; both values start at -1 and are filled by
            // AddItem through ref.
            int row = -1;
            int vertical = -1;
            packScrollView.AddItem(packItemInfo, ref row, ref vertical);
            bool isAdd = false;
            for (int i = 0; i < itemComponentList.Count; i++)
            {
                if (isAdd)
                {
                    break;
                }
                ItemElement[] itemElements = itemComponentList[i].itemList;
                for (int j = 0; j < itemElements.Length; j++)
                {
                    if (itemElements[j].Row == row && itemElements[j].Vertial == vertical)
                    {
                        itemElements[j].SetItemElement((uint)itemID, packItemInfo);
                        isAdd = true;
                        break;
                    }
                }
            }

            // When no bound slot matched and at most minComponent components exist, a new
            // component is added with index 0 for a row holding this item plus three empty
            // placeholders, and the grid is repositioned.
            if (!isAdd && itemComponentList.Count <= minComponent)
            {
                List<ItemData> itemList = new List<ItemData>();
                itemList.Add(packItemInfo);
                itemList.Add(new ItemData(string.Empty));
                itemList.Add(new ItemData(string.Empty));
                itemList.Add(new ItemData(string.Empty));
                ItemComponent itemCom = new ItemComponent(m_parentMediator, packScrollView,
                    this, itemComponent, itemList, 0, true, m_bAllowDrag);
                itemComponentList.Add(itemCom);
                itemComponent.RepositionNow(true);
            }
            UpdateBagNum();
        }
        else
        {
            RemoveItem(packItemInfo);
        }
    }
    public virtual void DoubleClick()
    {
    }
    /// <summary>
    /// Shows ItemManager's total item count, not this bag's own list, against the bag capacity. At
    /// or over capacity the count is wrapped in NGUI colour tags to draw it red: 50 items of 50
    /// gives the label text, then [ff2222]50[-] / 50.
    /// </summary>
    protected void UpdateBagNum()
    {
        if (lab_bagNum == null)
        {
            return;
        }

        List<ItemData> itemList = ItemManager.GetInst().GetShowItemList();
        int maxNum = ItemManager.GetInst().GetMaxBagNum();
        if(itemList.Count >= maxNum)
        {
            lab_bagNum.Text = Common.GetText(2950008) + "[ff2222]" + itemList.Count + "[-] / "+ maxNum;
        }
        else
        {
            lab_bagNum.Text = Common.GetText(2950008) + itemList.Count + " / " + maxNum;
        }
    }

    /// <summary>
    /// Clears the rows, the components and the selection, then closes the three item tip mediators.
    /// </summary>
    public virtual void Close()
    {
        allItemGroup.Clear();
        ReleaseItem();

        SingletonObject<ItemTipMediator>.GetInst().Close();
        SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
        SingletonObject<ItemTipsRightMediator>.GetInst().Close();
    }

    /// <summary>
    /// On right mouse release, raycasts through the UI camera. A hit on a collider whose name
    /// contains neither "(Toggle)" nor "(Button)" clears the selection; a miss leaves it as is.
    /// </summary>
    public virtual void Update()
    {
        if (Input.GetKeyUp(KeyCode.Mouse1))
        {
            RaycastHit hit;
            hit = new RaycastHit();
            bool isHit = UICamera.Raycast(Input.mousePosition, out hit);
            if (isHit)
            {
                if (!hit.collider.name.Contains("(Toggle)") && !hit.collider.name.Contains("(Button)"))
                {
                    SelectItem(null);
                }
            }
        }
    }

    /// <summary>
    /// Supplies the items this bag shows; Refresh reads it.
    /// </summary>
    protected abstract List<ItemData> GetShowItemList();
}

/// <summary>
/// Main bag view. It adds buttons whose visibility follows the selection, selling and locking of
/// the selected item, equipping with a choice of ring slot, and item use with a click cooldown.
/// </summary>
public class BagPanel : BaseBag
{
    CButton btn_sort;
    CButton btn_lock;
    CButton btn_sell;
    CButton btn_multiSplit;
    CButton btn_useOrEquip;
    /// <summary>
    /// Flipped after each successful ring equip. It picks the ring slot only when both ring slots
    /// are already filled, so such rings alternate between positions 3 and 4.
    /// </summary>
    bool m_bLeftRingPos = false;
    /// <summary>
    /// True while the sell button acts as bulk sell, which opens the multi-event window instead of
    /// selling the selection.
    /// </summary>
    bool m_multiSell = false;
    /// <summary>
    /// Cooldown started after a click use of an item that cannot be press-used. While it runs,
    /// clicks and presses on the use button are ignored, and Update shows the time left.
    /// </summary>
    Timer m_useTimer = null;

    public BagPanel()
    {
    }

    /// <summary>
    /// Calls the base Init first so the grid exists, then binds each button. The use button also
    /// gets a held-press handler with IntervalTime 0.05 and PressTime 0.5.
    /// </summary>
    public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        base.Init(parentMediator, panel, allowDrag);
        btn_sort = panel.GetElementBase("(Button)sort", true) as CButton;
        btn_sort.SetClickDelegate(OnClickSort);

        btn_sell = panel.GetElementBase("(Button)sell", true) as CButton;
        btn_sell.SetClickDelegate(OnClickSell);

        btn_multiSplit = panel.GetElementBase("(Button)multisplit", true) as CButton;
        btn_multiSplit.SetClickDelegate(OnClcikMultiSplit);

        btn_lock = panel.GetElementBase("(Button)lock", true) as CButton;
        btn_lock.SetClickDelegate(OnClickLock);

        btn_useOrEquip = panel.GetElementBase("(Button)use", true) as CButton;
        btn_useOrEquip.SetClickDelegate(OnClickUse);
        btn_useOrEquip.SetDurationPressDelegate(OnPressUse);
        btn_useOrEquip.IntervalTime = 0.05f;
        btn_useOrEquip.PressTime = 0.5f;
        m_useTimer = new Timer();
    }

    /// <summary>
    /// multi switches the sell button label and m_multiSell between bulk and single-item sell,
    /// while showSell only toggles visibility. The multi-split button shows only in bulk mode, and
    /// only when the CatchPocket feature is open.
    /// </summary>
    void SetSellType(bool multi,bool showSell)
    {
        if (showSell)
        {
            btn_sell.SetActive(true);
        }
        else
        {
            btn_sell.SetActive(false);
        }
        if (multi)
        {
            btn_sell.Text = Common.GetText(2700001);
        }
        else
        {
            btn_sell.Text = Common.GetText(2000045);
        }
        m_multiSell = multi;

        if(OpenManager.GetInst().IsOpen((int)eOpenID.CatchPocket))
        {
            this.btn_multiSplit.SetActive(multi);
        }
        else
        {
            this.btn_multiSplit.SetActive(false);
        }
    }

    /// <summary>
    /// Re-sorts from ItemManager's list and puts the buttons back in the no-selection layout.
    /// </summary>
    void OnClickSort(CButton button)
    {
        List<ItemData> myItemList =ItemManager.GetInst().GetShowItemList();
        InitItem(myItemList, true);

        SetSellType( true,true);
        btn_useOrEquip.SetActive(false);
        btn_sort.SetActive(true);
        btn_lock.SetActive(false);
    }

    void OnClcikMultiSplit(CButton button)
    {
        SingletonObject<MultiEventMediator>.GetInst().OpenType(eMultiEventType.Split);
    }

    /// <summary>
    /// In bulk mode, opens the multi-sell window. Otherwise it needs a selected, unlocked item.
    /// Sundries always ask for confirmation, showing count and name. Equipment is refused while
    /// JewelID is non-zero, asks for confirmation at quality 6 or above, and sells at once below
    /// that. Items of any other category do nothing.
    /// </summary>
    void OnClickSell(CButton button)
    {
        if (m_multiSell)
        {
            SingletonObject<MultiEventMediator>.GetInst().OpenType(eMultiEventType.Sell);
            return;
        }

        if (m_selectItemElement == null)
        {
            return;
        }
        if (m_selectItemElement.packItemInfo == null)
        {
            return;
        }

        if(m_selectItemElement.packItemInfo.IsLocked == 1)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000041));
            return;
        }

        int itemID = m_selectItemElement.packItemInfo.ItemID;
        if (itemID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Sundries)
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if (itemContent != null)
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1400092u, m_selectItemElement.packItemInfo.Num,Common.GetText(itemContent.Name)), (clickType) =>
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        // The selection is read again inside the callback, so the item sold is
                        // whatever is selected when OK is pressed.
                        if (m_selectItemElement != null)
                        {
                            long gold = ItemManager.GetInst().SellItem(m_selectItemElement.packItemInfo,true);
                            // A return of 0 gold shows a failure tip and leaves the buttons as
                            // they were.
                            if (gold == 0)
                            {
                                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000033));
                                return;
                            }
                            else
                            {
                                // SetItem redraws the slot from the item's current state, or
                                // removes it if its id, count or data string no longer qualifies.
                                SetItem(m_selectItemElement.packItemInfo);
                                AvatarDataManager.GetInst().AddGold(gold, true);
                            }
                            SetSellType(false,false);
                            btn_useOrEquip.SetActive(false);
                            btn_sort.SetActive(true);
                            btn_lock.SetActive(false);

                            UpdateBagNum();
                        }
                    }
                });
            }
        }
        else if (itemID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Equip)
        {
            //判断是否为已镶嵌的装备
            if(m_selectItemElement.packItemInfo.JewelID != 0)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400207),Color.red);
                return;
            }
            byte itemQuality = m_selectItemElement.packItemInfo.Quality;
            if (itemQuality >= 6)
            {
                // Quality 6, 7 and 8 each pick their own confirmation text; any higher quality
                // keeps an empty string.
                string okStr = string.Empty;
                if (itemQuality == 6)
                {
                    okStr = Common.GetText(1400090);
                }
                else if (itemQuality == 8)
                {
                    okStr = Common.GetText(1400218);
                }
                else if (itemQuality == 7)
                {
                    okStr = Common.GetText(1400220);
                }

                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, okStr, (clickType) =>
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        if (m_selectItemElement != null)
                        {
                            long gold = ItemManager.GetInst().SellItem(m_selectItemElement.packItemInfo, true);
                            SetItem(m_selectItemElement.packItemInfo);

                            AvatarDataManager.GetInst().AddGold(gold, true);
                            SetSellType(false, false);
                            btn_useOrEquip.SetActive(false);
                            btn_sort.SetActive(true);
                            btn_lock.SetActive(false);

                            UpdateBagNum();
                        }
                    }
                });
            }
            else
            {
                long gold = ItemManager.GetInst().SellItem(m_selectItemElement.packItemInfo, true);
                SetItem(m_selectItemElement.packItemInfo);
                AvatarDataManager.GetInst().AddGold(gold, true);
                SetSellType(false, false);
                btn_useOrEquip.SetActive(false);
                btn_sort.SetActive(true);
                btn_lock.SetActive(false);

                UpdateBagNum();
            }
        }
    }

    /// <summary>
    /// Flips IsLocked between 0 and 1 on the selected item's data and updates the button label and
    /// slot lock state to match; OnClickSell refuses items whose IsLocked is 1.
    /// </summary>
    void OnClickLock(CButton button)
    {
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if (m_selectItemElement.packItemInfo.IsLocked==1)
            {
                m_selectItemElement.packItemInfo.IsLocked = 0;
                SetLockText(false);
                m_selectItemElement.SetItemLockState(false);
            }
            else
            {
                m_selectItemElement.packItemInfo.IsLocked = 1;
                SetLockText(true);
                m_selectItemElement.SetItemLockState(true);
            }
        }
    }

    /// <summary>
    /// Red label when locked and green when unlocked, using NGUI colour tags.
    /// </summary>
    void SetLockText(bool locked)
    {
        if(locked)
        {
            btn_lock.Text = "[ff2222]" + Common.GetText(9000040) + "[-]";
        }
        else
        {
            btn_lock.Text = "[22ff22]" + Common.GetText(9000039) + "[-]";
        }
    }
    public override void DoubleClick()
    {
        base.DoubleClick();
        UseItem((byte)PackUseType.Equip_DoubleClick);
    }
    /// <summary>
    /// Equipment is equipped into a slot chosen from its equip type; other items are looked up in
    /// the item table and used through UeItem. Nothing happens without a selected element holding
    /// item data.
    /// </summary>
    public void UseItem(byte byUseType)
    {
        if (m_selectItemElement == null)
        {
            return;
        }
        if (m_selectItemElement.packItemInfo == null)
        {
            return;
        }
        if (m_selectItemElement.packItemInfo.ItemID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Equip)//使用装备
        {
            EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(m_selectItemElement.packItemInfo.ItemID);
            if (equipContent != null)
            {
                byte byEquipPos = 0;
                // Head maps to 1, Necklace to 2, Ring to 3 or 4, Foot to 5 and Hallows to 6; any
                // other equip type leaves position 0.
                switch ((eEquipType)equipContent.EquipType)
                {
                    case eEquipType.Head:
                        byEquipPos = 1;
                        break;

                    case eEquipType.Necklace:
                        byEquipPos = 2;
                        break;

                    case eEquipType.Ring:
                        List<ItemData> myEquipDataList = AvatarDataManager.GetInst().MyAvatarData.EquipData;
                        bool leftHasEquip = false;
                        bool rightHasEquip = false;
                        foreach (ItemData itemData in myEquipDataList)
                        {
                            if (itemData.Pos == 3)
                            {
                                leftHasEquip = true;
                            }
                            if (itemData.Pos == 4)
                            {
                                rightHasEquip = true;
                            }
                        }
                        // An empty left ring slot is filled first, then an empty right one. With
                        // both filled, m_bLeftRingPos decides: with the flag false the ring goes
                        // to 4, and after a successful equip the flag becomes true, so the next
                        // ring goes to 3.
                        if (!leftHasEquip)
                        {
                            byEquipPos = 3;
                        }
                        else if (leftHasEquip && !rightHasEquip)
                        {
                            byEquipPos = 4;
                        }
                        else if (m_bLeftRingPos)
                        {
                            byEquipPos = 3;
                        }
                        else
                        {
                            byEquipPos = 4;
                        }

                        break;

                    case eEquipType.Foot:
                        byEquipPos = 5;
                        break;

                    case eEquipType.Hallows:
                        byEquipPos = 6;
                        break;
                }

                // The selection is cleared only when DoEquip succeeds.
                if (ItemManager.GetInst().DoEquip(m_selectItemElement.packItemInfo, byEquipPos))
                {
                    if (equipContent.EquipType == (int)eEquipType.Ring)
                    {
                        m_bLeftRingPos = !m_bLeftRingPos;
                    }
                    SelectItem(null);
                }
            }
        }
        else
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_selectItemElement.packItemInfo.ItemID);
            if (itemContent != null)
            {
                // Held-press use is refused for items whose CanPressUse is 0.
                if(byUseType == (int)PackUseType.Item_Press && itemContent.CanPressUse == 0)
                {
                    return;
                }
                // DrawText items ask for confirmation first, with ScriptArg passed into the prompt
                // text; use proceeds only on OK.
                if (itemContent.ScriptID == (int)eItemScriptType.DrawText)
                {
                    SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1400214u, itemContent.ScriptArg), (clickType) =>
                    {
                        if (clickType == PopFrameMediator.ClickType.clickOk)
                        {
                            UeItem(byUseType,itemContent);
                        }
                    }, true);
                }
                else
                {
                    UeItem(byUseType,itemContent);                   
                }
            }
        }
    }

    /// <summary>
    /// Uses one unit of the selected item. After a click use, press-usable items show a tip, while
    /// other items start a one-second cooldown and grey out the use button. The slot is then
    /// redrawn whether or not the use succeeded: emptied when the data is null or Num is 0 or less,
    /// otherwise refreshed with the current count.
    /// </summary>
    void UeItem(byte byUseType,ItemContent itemContent)
    {
        if (m_selectItemElement != null && ItemManager.GetInst().UseItem(m_selectItemElement.packItemInfo, 1))
        {
            if (byUseType == (int)PackUseType.Item_Click)
            {
                if (itemContent.CanPressUse == 1)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000006), Color.green);
                }
                else
                {
                    m_useTimer.SetTimer(1.0f);
                    btn_useOrEquip.SetGrayscale(true);
                }
            }
        }
        if (m_selectItemElement != null)
        {
            if (m_selectItemElement.packItemInfo != null)
            {
                if (m_selectItemElement.packItemInfo.Num <= 0)
                {
                    m_selectItemElement.SetItemElement(0, null);
                }
                else
                {
                    m_selectItemElement.SetItemElement((uint)m_selectItemElement.packItemInfo.ItemID,
                        m_selectItemElement.packItemInfo);
                }
            }
            else
            {
                m_selectItemElement.SetItemElement(0, null);
            }
        }
    }

    /// <summary>
    /// Ignored while the cooldown still has time left.
    /// </summary>
    void OnClickUse(CButton button)
    {
        if (m_useTimer != null && m_useTimer.GetLeftTime() > 0)
        {
            return;
        }
        UseItem((byte)PackUseType.Item_Click);
    }
    /// <summary>
    /// Acts only on pressed callbacks, outside the cooldown, with a non-equipment item selected.
    /// With QuickUse on, one callback makes ten UseItem calls, and each call checks the selection
    /// again. Press uses pass Item_Press, which UeItem never turns into a cooldown.
    /// </summary>
    void OnPressUse(CButton button, bool pressed)
    {
        if (pressed)
        {
            if (m_useTimer != null && m_useTimer.GetLeftTime() > 0)
            {
                return;
            }
            if (m_selectItemElement == null)
            {
                return;
            }
            if (m_selectItemElement.packItemInfo == null)
            {
                return;
            }
            if (m_selectItemElement.packItemInfo.ItemID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Equip)//使用装备
            {
                return;
            }
            if (ClientMain.GetInst().QuickUse)
            {
                for (int i = 0;i < 10; i++)
                {
                    UseItem((byte)PackUseType.Item_Press);
                }
            }
            else
            {
                UseItem((byte)PackUseType.Item_Press);
            }
        }
    }

    /// <summary>
    /// Sets the button layout from the selection. Equipment shows lock, single sell and the equip
    /// label. Sundries show lock and single sell, plus the use button only when the item has a
    /// script. No selection returns to bulk sell with sort. Other categories keep the existing
    /// buttons, apart from the lock label.
    /// </summary>
    public override void SelectItem()
    {
        base.SelectItem();
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if (m_selectItemElement.packItemInfo.ItemID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Equip)//使用装备
            {
                SetSellType(false,true);
                btn_sort.SetActive(false);
                btn_lock.SetActive(true);
                btn_useOrEquip.SetActive(true);
                btn_useOrEquip.Text = Common.GetText(2000040);
            }
            else if(m_selectItemElement.packItemInfo.ItemID / Common.MAIN_TYPE_DIV == (int)eCategoryType.CodeType_Sundries)//使用道具
            {
                SetSellType(false, true);
                btn_sort.SetActive(false);
                btn_lock.SetActive(true);

                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_selectItemElement.packItemInfo.ItemID);
                if (itemContent != null)
                {
                    if (itemContent.ScriptID != (int)eItemScriptType.None)
                    {
                        btn_useOrEquip.SetActive(true);
                        btn_useOrEquip.Text = Common.GetText(2000039);
                    }
                    else
                    {
                        btn_useOrEquip.SetActive(false);
                    }
                }
            }
            SetLockText(m_selectItemElement.packItemInfo.IsLocked==1);
        }
        else
        {
            SetSellType(true, true);
            btn_useOrEquip.SetActive(false);
            btn_sort.SetActive(true);
            btn_lock.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the sort and multi-split button labels from the text table.
    /// </summary>
    public void ResetLabelLanguage()
    {
        btn_sort.Text = Common.GetText(2000044);
        btn_multiSplit.Text = Common.GetText(3500009);
    }

    /// <summary>
    /// Rebuilds the blank rows through the base class, fills them from ItemManager's list in sorted
    /// order, and puts the buttons in the no-selection layout.
    /// </summary>
    public override void UpdatePanel()
    {
        base.UpdatePanel();

        List<ItemData> myItemList = GetShowItemList();
        InitItem(myItemList, true);

        SetSellType(true, true);
        btn_useOrEquip.SetActive(false);
        btn_sort.SetActive(true);
        btn_lock.SetActive(false);
    }

    /// <summary>
    /// While the cooldown runs, shows the seconds left to one decimal: 0.43 seconds left gives the
    /// use label followed by (0.4). On expiry it restores the label and colour and releases the
    /// timer.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (m_useTimer != null && m_useTimer.IsStart())
        {
            if (m_useTimer.IsExpired())
            {
                btn_useOrEquip.Text = Common.GetText(2000039);
                btn_useOrEquip.SetGrayscale(false);
                m_useTimer.Release();
            }
            else
            {
                btn_useOrEquip.Text = Common.GetText(2000039) + "(" + m_useTimer.GetLeftTime().ToString("f1") + ")";
            }
        }
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Shows every item that ItemManager's show list returns.
    /// </summary>
    protected override List<ItemData> GetShowItemList()
    {
        return ItemManager.GetInst().GetShowItemList();
    }
}
