/*
 * Shows a scrollable inventory list whose rows are pooled objects under a parent, reused and
 * rebuilt by PopulateItemList, with optional category sub-headings inserted before the first item
 * of each category. Row callbacks pass through to a receiver set with SetReceiver, and selection
 * is tracked in m_selected, which Select and PopulateItemList both use to highlight rows. Each
 * drag is passed to the ScrollRect and, when drag-and-drop is on, slides the grabbed row sideways
 * toward one edge. Pushing the pointer past that edge hands the row over to a real item drag.
 * Every frame, fully visible rows are marked as seen, and ClearNewFlags later clears the new flag
 * on those items.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItemList : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private GameObject m_itemListParent;
    [SerializeField]
    private InventoryItemListEntry m_itemListEntryTemplate;
    [SerializeField]
    private SubHeaderListEntry m_subHeaderEntryTemplate;
    [SerializeField]
    private ScrollRect m_itemScrollRect;
    [SerializeField]
    private ItemScrapper m_scrapper;

    /// <summary>
    /// Which side a grabbed row slides toward; None turns off row sliding but not scrolling.
    /// </summary>
    [SerializeField]
    ItemDragDirections m_itemDragDir;
    /// <summary>
    /// Sideways offset a grabbed row jumps to as soon as it is held, in local units.
    /// </summary>
    [SerializeField]
    float m_grabNudgeDistX = 30f;
    /// <summary>
    /// Extra offset added as the pointer travels from the grab point to the edge, so a row moves at
    /// most 30 + 50 = 80 units with the defaults.
    /// </summary>
    [SerializeField]
    float m_grabSlideDistX = 50f;
    /// <summary>
    /// Multiplied by Time.deltaTime to give the per-frame lerp factor; at 60 fps that is about
    /// 17/60 = 0.28.
    /// </summary>
    [SerializeField]
    float m_grabAnimSpeed = 17f;

    public enum ItemDragDirections
    {
        None,
        LeftEdge,
        RightEdge
    }

    InventoryItemListMode m_mode = InventoryItemListMode.Default;

    IInventoryItemListParent m_receiver = null;

    InventoryItem m_selected = null;

    /// <summary>
    /// Initial pool sizes passed to PTPoolManager.InitPool by CreateObjectPools.
    /// </summary>
    const int DefaultNumListEntryObjectsInPool = 10;
    const int DefaultNumSubHeadersInPool = 5;

    /// <summary>
    /// Main button objects of every row set up by SetUpEntry; StartItemSlide and UpdateItemSlide
    /// only react to drags whose selected object is in this list.
    /// </summary>
    List<GameObject> m_mainButtons = new List<GameObject>();
    bool m_dragAndDropEnabled = true;
    /// <summary>
    /// Sign applied to slide offsets: -1 moves rows left, +1 moves them right.
    /// </summary>
    float m_itemDragDirection = 1f;

    /// <summary>
    /// Both grab positions are fractions from GetDirectionalPointerXFraction, where 0 is the far
    /// side and 1 is the edge the row slides toward.
    /// </summary>
    float m_grabPosX_Start;
    float m_grabPosX_Current;
    RectTransform m_grabbedItemTrans;
    /// <summary>
    /// Set once the pointer has passed the edge and the row's own drag has begun; it blocks further
    /// slide updates until EndItemSlide.
    /// </summary>
    bool m_dragAndDropStarted = false;

    /// <summary>
    /// Guards the parent's width so each widen is matched by exactly one narrowing.
    /// </summary>
    bool m_scrollListIsWidened = false;

    Vector3 m_lastSelectedWorldPos = Vector3.zero;

    #region drag_handler_funcs
    /// <summary>
    /// Forwards the drag to the ScrollRect first so the list still scrolls while this component
    /// takes the drag events.
    /// </summary>
    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        m_itemScrollRect.OnBeginDrag(eventData);

        if (m_dragAndDropEnabled)
            StartItemSlide(eventData);

        // Widens the parent rect so a row can slide out past the list edge without being clipped.
        TemporarilyWidenScrollRect();
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        m_itemScrollRect.OnDrag(eventData);

        if (m_dragAndDropEnabled)
            UpdateItemSlide(eventData);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        m_itemScrollRect.OnEndDrag(eventData);

        if (m_dragAndDropEnabled)
            EndItemSlide();

        // Undone here, and also in OnItemDragStart, whichever comes first; the flag makes the
        // second call do nothing.
        ReturnScrollRectToRegularWidth();
    }
    #endregion drag_handler_funcs

    void OnEnable()
    {
        // None maps to +1 as well, but the slide methods return early for None, so the sign is
        // unused then.
        switch (m_itemDragDir)
        {
            case ItemDragDirections.LeftEdge:
                m_itemDragDirection = -1f;
                break;
            case ItemDragDirections.RightEdge:
                m_itemDragDirection = 1f;
                break;
            case ItemDragDirections.None:
                m_itemDragDirection = 1f;
                break;
        }
    }

    /// <summary>
    /// Work is skipped while the list parent is inactive; the seen check runs every frame so rows
    /// scrolled into view are marked.
    /// </summary>
    void Update()
    {
        if (m_itemListParent.gameObject.activeSelf)
        {
            if (m_grabbedItemTrans != null)
            {
                SlideButtonTowardsDesiredPos();
            }
            SetSeenFlagsForDisplayedItems();
        }
    }

    public void SetReceiver(IInventoryItemListParent receiver)
    {
        m_receiver = receiver;
    }

    /// <summary>
    /// Every receiver callback below assumes SetReceiver has already been called.
    /// </summary>
    public virtual void OnItemDeselected(InventoryItemListEntry entry)
    {
        m_receiver.OnItemDeselected(entry);
    }

    public virtual void OnItemEquipped(InventoryItemListEntry entry)
    {
        m_receiver.OnItemDragEquipped(entry);
    }

	/// <summary>
	/// The receiver is told before the scrapper starts, and told again before it ends in
	/// OnItemScrapped.
	/// </summary>
	public void OnItemScrapStart(InventoryItemListEntry entry)
	{
        m_receiver.OnItemScrapStart(entry);
        m_scrapper.Begin(entry);
	}

	public void OnItemScrapped(InventoryItemListEntry entry)
	{
        m_receiver.OnItemScrapped(entry);
        m_scrapper.End();
	}

    /// <summary>
    /// The receiver hears of the selection first, then Select updates the highlight on every row
    /// and records the row's world position.
    /// </summary>
    public void OnItemSelected(InventoryItemListEntry entry)
    {
        m_receiver.OnItemSelected(entry);
        Select(entry.GetItem());
    }

    /// <summary>
    /// Scrolling is switched off while an item is dragged, and the widened rect from the slide is
    /// narrowed back.
    /// </summary>
    public virtual void OnItemDragStart(InventoryItemListEntry entry)
    {
        m_receiver.OnItemDragStart(entry);
        m_itemScrollRect.enabled = false;
        ReturnScrollRectToRegularWidth();
    }

    public virtual void OnItemDragEnd(InventoryItemListEntry entry)
    {
        m_receiver.OnItemDragEnd(entry);
        m_itemScrollRect.enabled = true;
    }

    public void EndScrapItem(InventoryItemListEntry entry)
    {
        entry.EndScrap();
    }

	public void EnableListScrolling()
	{
        m_itemScrollRect.enabled = true;
	}

    #region accessors
    public Vector3 LastSelectedWorldPos { get {return m_lastSelectedWorldPos; } }
    #endregion accessors


    /// <summary>
    /// Pools are keyed by the template objects, so DestroyObjectPools must be given the same
    /// templates.
    /// </summary>
    public void CreateObjectPools()
    {
        PTPoolManager.InitPool(m_itemListEntryTemplate.gameObject, DefaultNumListEntryObjectsInPool);

        if (m_subHeaderEntryTemplate != null)
		{
            PTPoolManager.InitPool(m_subHeaderEntryTemplate.gameObject, DefaultNumSubHeadersInPool);
        }
    }

    /// <summary>
    /// Rows are released first, and only then are the pools removed.
    /// </summary>
    public void DestroyObjectPools()
    {
        DepopulateItemList();

        PTPoolManager.RemovePool(m_itemListEntryTemplate.gameObject);

		if (m_subHeaderEntryTemplate != null)
		{
            PTPoolManager.RemovePool(m_subHeaderEntryTemplate.gameObject);
		}
    }

    public void SetMode(InventoryItemListMode mode)
    {
        m_mode = mode;
    }

    /// <summary>
    /// Reuses existing child rows in order, returns surplus non-template children to the pool, and
    /// allocates new rows for any items left over. With removeEquipped, the first equipped item is
    /// removed from the caller's own list. The scroll offset is kept only when the row count
    /// changes by at most one: for example, 10 rows before and 12 after gives a difference of 2, so
    /// the list jumps to the top.
    /// </summary>
    public void PopulateItemList(List<InventoryItem> items, bool removeEquipped, bool maintainScrollPos = true)
    {
        float previousHighestPos = 0f;
        if (maintainScrollPos)
        {
            int numberOfItemsBeforeChange = m_mainButtons.Count;
            int numberOfItemsAfterChange = items.Count;
            // m_mainButtons still holds the previous row count here, because it is cleared further
            // down.
            if (Mathf.Abs(numberOfItemsBeforeChange - numberOfItemsAfterChange) > 1)
            {
                maintainScrollPos = false;
            }
        }

        Vector2 anchoredPos = m_itemScrollRect.content.anchoredPosition;
        previousHighestPos = anchoredPos.y;

        bool highlightSelected = InventoryItemListEntry.CheckModeFlag(m_mode, InventoryItemListMode.HighlightSelected);

        // Only the first equipped item found is used, both for removal and for each row's display.
        InventoryItem equippedItem = null;
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].IsEquipped())
            {
                equippedItem = items[i];
                break;
            }
        }

        if (removeEquipped && equippedItem != null)
        {
            items.Remove(equippedItem);
        }

        int numExistingObjects = m_itemListParent.transform.childCount;

        GameObject go = null;
        m_mainButtons.Clear();
        int itemIndex = 0;
        List<GameObject> goList = new List<GameObject>();
        // Rows are configured in child order. The two template objects stay as children and are
        // deactivated rather than pooled. Any other child without an entry, such as an old
        // heading, is returned to the pool.
        for (int i = 0; i < numExistingObjects; ++i)
        {
            go = m_itemListParent.transform.GetChild(i).gameObject;
            InventoryItemListEntry entry = go.GetComponent<InventoryItemListEntry>();

            // may have to keep some existing objects
            if (entry == null)
            {
                if (go == m_subHeaderEntryTemplate.gameObject)
                {
                    go.SetActive(false);
                    continue;
                }
                else 
                {
                    goList.Add(go);
                    continue;
                }
            }

            if (itemIndex < items.Count)
            {
                go.SetActive(true);
                SetUpEntry(entry, items[itemIndex], equippedItem, highlightSelected);
                itemIndex++;
            }
            else
            {
                if (go == m_itemListEntryTemplate.gameObject)
                {
                    go.SetActive(false);
                    continue;
                }
                else
                {
                    goList.Add(go);
                    continue;
                }
            }
        }
        // Surplus children are collected during the walk and released only after it, so the walk
        // over child indices is finished before any child is handed to the pool.
        for (int removalIndex = 0; removalIndex < goList.Count; ++removalIndex)
        {
            PTPoolManager.ReturnToPool(goList[removalIndex]);
        }

        // create some new ones
        for (; itemIndex < items.Count; ++itemIndex)
        {
            go = PTPoolManager.AllocFromPool(m_itemListEntryTemplate.gameObject);

            go.transform.SetParent(m_itemListParent.transform, false);
            go.SetActive(true);

            InventoryItemListEntry entry = go.GetComponent<InventoryItemListEntry>();

            SetUpEntry(entry, items[itemIndex], equippedItem, highlightSelected);
        }
        // Turned back on here in case an item drag left scrolling off.
        m_itemScrollRect.enabled = true;

        if (items.Count > 0 && InventoryItemListEntry.CheckModeFlag(m_mode, InventoryItemListMode.ShowCategories))
        {
            // The order of these string IDs must match the SubHeadings enum values, since
            // AddSubHeadings indexes the array by the enum.
            string[] headerStrIDs = new string[(int)SubHeadings.Count] { "STR_UPGRADEABLE_ITEMS", "STR_EQUIPPED_WEAPONS", "STR_EQUIPPED_ARMOUR", "STR_UNEQUIPPED_WEAPONS", "STR_UNEQUIPPED_ARMOUR" };
            AddSubHeadings(items, headerStrIDs);
        }

        // The kept y offset is clamped between 0 and the content length minus the viewport height.
        // For example, if the last row is at y = -900 and the viewport is 400 high, the limit is
        // 500, so an old offset of 650 becomes 500.
        if (maintainScrollPos)
        {
            RectTransform lastObjectTransform = m_itemListParent.transform.GetChild(m_itemListParent.transform.childCount - 1).transform as RectTransform;
            Vector2 lastItemPos = lastObjectTransform.anchoredPosition;
            float lastItemYPos = lastItemPos.y; //increasing y from top
            previousHighestPos = Mathf.Clamp(previousHighestPos, 0, Mathf.Max(0, -lastItemYPos - (m_itemScrollRect.transform as RectTransform).rect.height));
            m_itemScrollRect.content.anchoredPosition =  new Vector2( m_itemScrollRect.content.anchoredPosition.x, previousHighestPos);
        }
        else
        {
            // 1 is the top of a vertical ScrollRect.
            m_itemScrollRect.verticalNormalizedPosition = 1f;
        }

        // Runs at once so rows visible straight after the rebuild are marked as seen without
        // waiting a frame.
        SetSeenFlagsForDisplayedItems();
    }

    void SetUpEntry(InventoryItemListEntry entry, InventoryItem item, InventoryItem equippedItem, bool highlightSelected)
    {
        // Rows are reused across rebuilds, so the check keeps each button in the list only once.
        if (m_mainButtons.Contains(entry.MainButton.gameObject) == false)
        {
            m_mainButtons.Add(entry.MainButton.gameObject);
        }

        entry.ShowItem(item, equippedItem, m_mode, false);

        // The highlight follows m_selected, so a selection made before the rebuild carries over to
        // the row now showing that item.
        entry.SetSelected((m_selected == item), highlightSelected);
    }

    /// <summary>
    /// Pairs a heading with the index of the first item it covers; CompareTo orders by that index
    /// only.
    /// </summary>
    class SubHeader : System.IComparable<SubHeader>
    {
        public SubHeadings m_heading;
        public int m_itemIndex;

        public SubHeader(SubHeadings heading, int itemIndex)
        {
            m_heading = heading;
            m_itemIndex = itemIndex;
        }

        public int CompareTo(SubHeader other)
        {
            if (this.m_itemIndex < other.m_itemIndex)
                return -1;
			else if (this.m_itemIndex > other.m_itemIndex)
				return 1;
			else
				return 0;
        }
    }

	/// <summary>
	/// Count is not a heading; it sizes the string ID array.
	/// </summary>
	enum SubHeadings
    {
        Upgradeable,
        EquippedWeapon,
        EquippedArmour,
        UnequippedWeapon,
        UnequippedArmour,

        Count
    }
    /// <summary>
    /// Each category gets one heading, placed at the first item that falls in it. The checks are
    /// tried in order: upgradeable (only in upgrade mode), then equipped weapon or armour, then
    /// unequipped weapon or armour.
    /// </summary>
    void AddSubHeadings(List<InventoryItem> items, string[] headerStrIDs)
    {
        List<SubHeader> headers = new List<SubHeader>();
        bool upgradeModeActive = InventoryItemListEntry.CheckModeFlag(m_mode, InventoryItemListMode.ShowUpgradesCategory);

        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i].CanBeUpgradedToSatisfyEntryConditions() && upgradeModeActive)
            {
                if (headers.Find(x => x.m_heading == SubHeadings.Upgradeable) == null)
                    headers.Add(new SubHeader(SubHeadings.Upgradeable, i));
            }
            else if (items[i].IsEquipped())
            {
                if (items[i].IsWeapon())
                {
                    if (headers.Find(x => x.m_heading == SubHeadings.EquippedWeapon) == null)
                        headers.Add(new SubHeader(SubHeadings.EquippedWeapon, i));
                }
                else
                {
                    if (headers.Find(x => x.m_heading == SubHeadings.EquippedArmour) == null)
                        headers.Add(new SubHeader(SubHeadings.EquippedArmour, i));
                }
            }
            else if (items[i].IsWeapon())
            {
                if (headers.Find(x => x.m_heading == SubHeadings.UnequippedWeapon) == null)
                    headers.Add(new SubHeader(SubHeadings.UnequippedWeapon, i));
            }
            else
            {
                if (headers.Find(x => x.m_heading == SubHeadings.UnequippedArmour) == null)
                    headers.Add(new SubHeader(SubHeadings.UnequippedArmour, i));
            }
        }

        // sort by item index (lowest -> highest)
        headers.Sort();
        // Each inserted heading pushes the following rows down by one, so the offset grows as
        // headings are added. For example, first items at indices 0 and 3 give insertion indices 0
        // and 4.
        int offset = 0;
        for (int i = 0; i < headers.Count; ++i)
        {
            AddHeading(headers[i].m_itemIndex + offset, headerStrIDs[(int)headers[i].m_heading]);
            ++offset;
        }
    }

    void AddHeading(int insertionIndex, string strID)
    {
        GameObject headerGO = null;
        // A heading at the top reuses the template object, which PopulateItemList keeps as a
        // child. Every other heading is taken from the pool and moved to its sibling index.
        if (insertionIndex == 0)
        {
            headerGO = m_subHeaderEntryTemplate.gameObject;
        }
        else
        {
            headerGO = PTPoolManager.AllocFromPool(m_subHeaderEntryTemplate.gameObject);

            headerGO.transform.SetParent(m_itemListParent.transform, false);
            headerGO.transform.SetSiblingIndex(insertionIndex);
        }
        headerGO.SetActive(true);
        SubHeaderListEntry headerEntry = headerGO.GetComponent<SubHeaderListEntry>();
        headerEntry.SetTitle(strID);
    }

    /// <summary>
    /// A row counts as seen only when both its top and bottom lie inside the scroll rect's bounds,
    /// measured from the row's local y plus the list parent's scroll offset. Only active rows with
    /// an entry are marked; headings are ignored.
    /// </summary>
    void SetSeenFlagsForDisplayedItems()
    {
        if (m_itemListParent.gameObject.activeSelf)
        {
            int numItemsInParent = m_itemListParent.transform.childCount;

            float scrollMinY = m_itemScrollRect.gameObject.GetComponent<RectTransform>().rect.min.y;
            float scrollMaxY = m_itemScrollRect.gameObject.GetComponent<RectTransform>().rect.max.y;
            float listParentPosY = m_itemListParent.transform.localPosition.y;

            bool foundItemToHighlight = false;

            // assumes items are ordered by height
            for (int itemIndex = 0; itemIndex < numItemsInParent; ++itemIndex)
            {
                GameObject item = m_itemListParent.transform.GetChild(itemIndex).gameObject;

                if (item.activeSelf)
                {
                    RectTransform itemTransform = item.GetComponent<RectTransform>();
                    float itemPosY = item.transform.localPosition.y;

                    bool topOfItemIsInView = itemPosY + listParentPosY + itemTransform.rect.min.y > scrollMinY;
                    bool bottomOfItemIsInView = itemPosY + listParentPosY + itemTransform.rect.max.y < scrollMaxY;


                    if (topOfItemIsInView && bottomOfItemIsInView)
                    {
                        InventoryItemListEntry entry = item.GetComponent<InventoryItemListEntry>();
                        if (entry != null)
                        {
                            entry.SetWasSeen();
                            foundItemToHighlight = true;
                        }
                    }
                    else
                    {
                        // if you've found an entry within the bounds, no need to check any more
                        if (foundItemToHighlight)
                        {
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// New flags are cleared before the rows are emptied, because ClearNewFlags reads the rows'
    /// seen state.
    /// </summary>
    public void ClearItemList()
    {
        ClearNewFlags();
        PopulateItemList(new List<InventoryItem>(), false, false);
    }

    /// <summary>
    /// Returns every non-template child to the pool and drops row buttons from m_mainButtons; the
    /// templates remain as children, and the selection is reset.
    /// </summary>
    public void DepopulateItemList()
    {
        ClearNewFlags();
        int numExistingObjects = m_itemListParent.transform.childCount;
        List<GameObject> goList = new List<GameObject>();
        for (int i = 0; i < numExistingObjects; ++i)
        {
            GameObject go = m_itemListParent.transform.GetChild(i).gameObject;
            InventoryItemListEntry entry = go.GetComponent<InventoryItemListEntry>();

            // may have to keep some existing objects
            if (entry == null)
            {
                if (go != m_subHeaderEntryTemplate.gameObject)
                {
                    goList.Add(go);
                }
            }
            else
            {
                if (m_mainButtons.Contains(entry.MainButton.gameObject))
                {
                    m_mainButtons.Remove(entry.MainButton.gameObject);
                }
                if (go != m_itemListEntryTemplate.gameObject)
                {
                    goList.Add(go);
                }
            }
        }
        for (int removalIndex = 0; removalIndex < goList.Count; ++removalIndex)
        {
            PTPoolManager.ReturnToPool(goList[removalIndex]);
        }

        m_selected = null;
    }

    /// <summary>
    /// Only items whose rows were reported seen lose their new flag; unseen items keep it.
    /// </summary>
    public void ClearNewFlags()
    {
        int numExistingObjects = m_itemListParent.transform.childCount;
        for (int i = 0; i < numExistingObjects; ++i)
        {
            GameObject go = m_itemListParent.transform.GetChild(i).gameObject;
            InventoryItemListEntry entry = go.GetComponent<InventoryItemListEntry>();

            if (entry != null)
            {
                if (entry.GetWasSeen())
                {
                    InventoryItem item = entry.GetItem();

                    if (item != null)
                    {
                        item.SetNew(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With a null item, the first active row that has an entry is chosen. Selection goes through
    /// OnItemSelected, so the receiver is told as well. It returns false if no row matched.
    /// </summary>
    public bool SelectByItem(InventoryItem item = null)
    {
        int numExistingObjects = m_itemListParent.transform.childCount;
        if (numExistingObjects > 0)
        {
            for (int i = 0; i < numExistingObjects; ++i)
            {
                GameObject go = m_itemListParent.transform.GetChild(i).gameObject;
                if (go.activeSelf)
                {
                    InventoryItemListEntry entry = go.GetComponent<InventoryItemListEntry>();
                    if (entry != null)
                    {
                        if (item == null || item == entry.GetItem())
                        {
                            OnItemSelected(entry);
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// m_lastSelectedWorldPos changes only if some row holds the item; otherwise it keeps its last
    /// value.
    /// </summary>
    public void Select(InventoryItem item = null)
    {
        m_selected = item;
        bool highlightSelected = InventoryItemListEntry.CheckModeFlag(m_mode, InventoryItemListMode.HighlightSelected);

        int numExistingObjects = m_itemListParent.transform.childCount;
        GameObject go = null;
        for (int i = 0; i < numExistingObjects; ++i)
        {
            go = m_itemListParent.transform.GetChild(i).gameObject;
            InventoryItemListEntry entry = go.GetComponent<InventoryItemListEntry>();
            if (entry != null)
            {
                bool isSelected = (entry.GetItem() == item);
                entry.SetSelected(isSelected, highlightSelected);

                if (isSelected)
                {
                    m_lastSelectedWorldPos = go.transform.position;
                }
            }
        }
    }

    public bool IsItemSelected(InventoryItem item)
    {
        return (item == m_selected);
    }

    #region drag_and_drop_functionality
    public void EnableDragAndDrop(bool on)
    {
        m_dragAndDropEnabled = on;
    }

    void TemporarilyWidenScrollRect()
    {
        // Widening by 1 and narrowing by -1 cancel out, but only because the flag prevents
        // repeated calls in either direction.
        if (m_scrollListIsWidened == false)
        {
            ModifyScrollRectWidth(1f);
            m_scrollListIsWidened = true;
        }
    }

    void ReturnScrollRectToRegularWidth()
    {
        if (m_scrollListIsWidened == true)
        {
            ModifyScrollRectWidth(-1f);
            m_scrollListIsWidened = false;
        }
    }

    /// <summary>
    /// Changes the parent's width by twice the full slide distance; with the defaults that is 2 ×
    /// (30 + 50) = 160 units, so a row can travel its full distance on either side.
    /// </summary>
    void ModifyScrollRectWidth(float signFactor)
    {
        float amountWidenedBy = m_grabNudgeDistX + m_grabSlideDistX;
        amountWidenedBy *= 2;
        RectTransform scrollRect = transform.parent.GetComponent<RectTransform>();
        scrollRect.sizeDelta = scrollRect.sizeDelta + new Vector2(signFactor * amountWidenedBy, 0f);

        // Callers set the flag themselves straight after this call, so its final value comes from
        // them.
        m_scrollListIsWidened = false;
    }

    /// <summary>
    /// A slide starts only on a known row button. The starting pointer fraction is recorded, and a
    /// previous handoff is cleared.
    /// </summary>
    void StartItemSlide(PointerEventData eventData)
    {
        if (m_itemDragDir == ItemDragDirections.None)
            return;

        if (eventData.selectedObject == null)
            return;

        if (m_mainButtons.Contains(eventData.selectedObject) == false)
            return;

        m_grabbedItemTrans = eventData.selectedObject.GetComponent<RectTransform>();

        RectTransform myTransform = GetComponent<RectTransform>();
        m_grabPosX_Start = GetDirectionalPointerXFraction(myTransform, eventData);
        m_dragAndDropStarted = false;
    }

    void UpdateItemSlide(PointerEventData eventData)
    {
        if (m_itemDragDir == ItemDragDirections.None || m_dragAndDropStarted)
            return;

        if (m_mainButtons.Contains(eventData.selectedObject) == false)
            return;

        RectTransform myTransform = GetComponent<RectTransform>();
        float grabPos = GetDirectionalPointerXFraction(myTransform, eventData);

        // A fraction above 1 means the pointer has left this rect on the slide-edge side, which
        // hands the row over to its own drag.
        bool dragPassedThreshold = grabPos > 1f;

        if (dragPassedThreshold)
        {
            // GetComponentInParent is used because the selected object is the row's main button,
            // not the entry itself.
            InventoryItemListEntry entry = eventData.selectedObject.GetComponentInParent<InventoryItemListEntry>();
            if (entry != null)
            {
                entry.OnDragStart();
                m_dragAndDropStarted = true;
            }
        }
        else
        {
            m_grabPosX_Current = grabPos;
        }
    }

    /// <summary>
    /// Snaps the row back to x = 0 before releasing the reference, since SetButtonSlidePos does
    /// nothing once the reference is null.
    /// </summary>
    void EndItemSlide()
    {
        SetButtonSlidePos(0f);
        m_grabbedItemTrans = null;
        m_dragAndDropStarted = false;
    }

    /// <summary>
    /// Gives 0 at the rect's left edge and 1 at its right edge, mirrored for LeftEdge so that 1 is
    /// always the slide edge. For example, a pointer three quarters across gives 0.75 for RightEdge
    /// and 0.25 for LeftEdge. It returns 0.5 if the point cannot be mapped or the direction is
    /// None.
    /// </summary>
    float GetDirectionalPointerXFraction(RectTransform rt, PointerEventData eventData)
    {
        Vector2 dragPos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.enterEventCamera, out dragPos))
        {
            float xFrac = ((dragPos.x - rt.rect.xMin) / rt.rect.width);
            switch (m_itemDragDir)
            {
                case ItemDragDirections.LeftEdge:
                    return (1f - xFrac);
                case ItemDragDirections.RightEdge:
                    return xFrac;
            }
        }
        return 0.5f;
    }

    void SlideButtonTowardsDesiredPos()
    {
        // Moving the pointer back past the grab point moves the grab point with it, so the slide
        // is measured only from the furthest point back.
        if (m_grabPosX_Current < m_grabPosX_Start)
        {
            m_grabPosX_Start = m_grabPosX_Current;
        }

        // Measures progress from the grab point to the edge; 1.01 keeps the divisor above zero
        // when the grab starts at 1. For example, start 0.6 and current 0.8 gives 0.2 / 0.41 ≈
        // 0.49, so the target is 30 + 0.49 × 50 ≈ 54.
        float fracAcrossSlider = (m_grabPosX_Current - m_grabPosX_Start) / (1.01f - m_grabPosX_Start);
        float posX = m_grabNudgeDistX + (fracAcrossSlider * m_grabSlideDistX);
        float curX = m_grabbedItemTrans.localPosition.x;
        // The current x is multiplied by the sign to compare in unsigned distance, then eased
        // toward the target by the frame's lerp factor.
        float newPosX = Mathf.Lerp(curX * m_itemDragDirection, posX, Time.deltaTime * m_grabAnimSpeed);

        SetButtonSlidePos(newPosX);
    }

    /// <summary>
    /// Takes an unsigned distance and applies the direction sign, so LeftEdge rows move to negative
    /// x.
    /// </summary>
    void SetButtonSlidePos(float slideDistance)
    {
        if (m_grabbedItemTrans == null)
            return;

        Vector3 localPos = m_grabbedItemTrans.localPosition;
        localPos.x = slideDistance * m_itemDragDirection;
        m_grabbedItemTrans.localPosition = localPos;
    }
    #endregion drag_and_drop_functionality
}
