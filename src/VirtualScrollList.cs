/*
 * Shows a large grid in a scroll panel by creating elements only for rows near the visible area.
 * Elements are drawn from and returned to a Pool that reuses instances of one prefab. Initialize
 * must run first; it hooks ScrollListUpdated to the panel's OnUpdated, so each panel update
 * recomputes the visible index range. SetItemsCount sets the row count and content size. Indices
 * entering the range get a pooled object, placed by IndexToPosition and announced through
 * ElementCreated. Indices leaving the range are announced through ElementDeleted and pooled again.
 * RefreshItems re-sends ElementCreated for live elements so callers can rebind data.
 */
using System.Collections;
using System.Collections.Generic;

using Fibers;
using Fibers.Animations;

using UnityEngine;

public class VirtualScrollList {

    public class Pool
    {
        public GameObject source;
        private Queue<GameObject> items;

        public Pool(GameObject source)
        {
            this.source = source;
            this.items = new Queue<GameObject>();
        }
        
        /// <summary>
        /// Reuses an idle instance when one is queued and instantiates the prefab otherwise; either
        /// way the item is returned active.
        /// </summary>
        public GameObject Get()
        {
            GameObject item;
            if(items.Count == 0)
                item = (GameObject)MonoBehaviour.Instantiate(source);
            else
                item = items.Dequeue();
            
            item.gameObject.SetActive(true);
            return item;
        }
        
        /// <summary>
        /// Parks the item inactive for later reuse rather than destroying it.
        /// </summary>
        public void Delete(GameObject item)
        {
            item.SetActive(false);
            items.Enqueue(item);
        }
        
        /// <summary>
        /// Destroys only the idle, queued instances; items handed out by Get are left alone.
        /// </summary>
        public void Destroy()
        {
            foreach (var item in items)
            {
                MonoBehaviour.Destroy(item);
            }
        }
        
    }
    
    private UIScrollableHorizontalPanelBase scrollPanel;
    
    
    private GameObject elementPrefab;
    private Vector2 elementSize;
    private int itemsCount; 
    private int rows;
    
    

    //Spanws in columns
    private int Columns = 3;
    
    
    private Pool elementPool;
    /// <summary>
    /// Maps each item index to the object currently showing it.
    /// </summary>
    private Dictionary<int, GameObject> activeElements;
    /// <summary>
    /// Reused buffer, because keys cannot be removed from activeElements while it is being
    /// enumerated.
    /// </summary>
    private List<int> elementsToDelete;
    
    /// <summary>
    /// The value -1 never matches a clamped index, so the next update always rebuilds.
    /// </summary>
    private int prevMinIndex;
    private int prevMaxIndex;
    
    public delegate void ElementInvokeHandler(GameObject element, int index);
    public ElementInvokeHandler ElementCreated;
    public ElementInvokeHandler ElementDeleted;

    private Vector2 fullSize;
    private float offsetToTop;
    
    public VirtualScrollList()
    {
        
    }
    
    public void Initialize(UIScrollableHorizontalPanelBase scrollPanel, GameObject elementPrefab, int Columns = 3)
    {
       this.scrollPanel = scrollPanel;
       this.elementPrefab = elementPrefab;
       this.Columns = Columns;
       UIContainer container = elementPrefab.GetComponent<UIContainer>();
       // The prefab must carry a UIContainer, whose size sets every grid cell.
       elementSize = container.size;
       scrollPanel.OnUpdated = ScrollListUpdated;
       this.activeElements = new Dictionary<int, GameObject>();
       this.elementsToDelete = new List<int>();
       this.elementPool = new Pool(this.elementPrefab);
       
       prevMinIndex = -1;
       prevMaxIndex = -1;
    }

    public void SetItemsCount(int itemsCount)
    {
        this.itemsCount = itemsCount;
        // Rounds up so a partial last row counts: 10 items in 3 columns give 4 rows.
        rows = Mathf.CeilToInt((float)this.itemsCount / Columns);
        fullSize = new Vector2(scrollPanel.size.x, rows * elementSize.y);
        scrollPanel.SetTotalContentSize(fullSize.x, fullSize.y);
        
        // When the content is shorter than the panel, the elements are raised by the gap. For
        // example, a 500-high panel holding 400 of content gives an offset of 100.
        offsetToTop = Mathf.Max(0, scrollPanel.size.y - fullSize.y);
    }

    public void ScrollToTop()
    {
        scrollPanel.SetScroll(new Vector2(0, -(fullSize.y - scrollPanel.size.y)));
    }

    public void ScrollToIndex(int index)
    {
       //We dont need to scroll, because everything is on one page 
       if (scrollPanel.size.y > fullSize.y)
        {
            return;
        }

        // For index 7, 3 columns, cells 100 high and a 500-high panel: row 2 gives -(200-500) -
        // 250 = 50, which centres that row in the view.
        scrollPanel.SetScroll(new Vector2(0,-((index / Columns) * elementSize.y - scrollPanel.size.y) -scrollPanel.size.y * 0.5f));
    }
    
    public void Clear()
    {
        foreach (var element in activeElements)
        {
            GameObject item = element.Value;
            // Pools every live element and resets the cached range, so the next panel update
            // repopulates from scratch.
            item.transform.parent = null;
            
            elementPool.Delete(item);
            if(ElementDeleted != null)
                ElementDeleted(item, element.Key);
            
        }
        activeElements.Clear();
        
        prevMinIndex = -1;
        prevMaxIndex = -1;
    }

    private Vector3 IndexToPosition(int index)
    {
        // Column times width and row times height, with rows going up in local y. Index 7 with 3
        // columns and 100x100 cells gives (100, 200) before the offset is added.
        return new Vector3((index % Columns) * elementSize.x, Mathf.FloorToInt(index / Columns) * elementSize.y + offsetToTop); 
    }
    
    private void ScrollListUpdated()
    {
       
       if (activeElements == null)
            return;
        
        if (itemsCount <= 0)
            return;
       
        // Takes the panel's bottom-left corner, lowered by one element, in ScrollRoot space, so
        // the scroll offset is already included.
        Vector3 innerCoordsBottom = scrollPanel.ScrollRoot.transform.InverseTransformPoint(this.scrollPanel.transform.TransformPoint(new Vector3(-scrollPanel.size.x * 0.5f, -scrollPanel.size.y * 0.5f - elementSize.y)));
        // Pads two rows above and below the view so elements exist before they scroll into sight.
        int rowMin = Mathf.FloorToInt(innerCoordsBottom.y / elementSize.y) - 2;
        int rowMax = Mathf.FloorToInt((innerCoordsBottom.y + scrollPanel.size.y + elementSize.y * 2) / elementSize.y) + 2;
       
        int minIndex = rowMin * Columns;
        int maxIndex = rowMax * Columns + Columns - 1;
       
        // Clamping keeps the range inside 0..itemsCount-1 even when rowMin is negative or rowMax
        // runs past the last row.
        minIndex = Mathf.Clamp(minIndex, 0, itemsCount - 1);
        maxIndex = Mathf.Clamp(maxIndex, 0, itemsCount - 1);
        
        if ((minIndex == prevMinIndex) && (maxIndex == prevMaxIndex))
            return;
       
        prevMinIndex = minIndex;
        prevMaxIndex = maxIndex;
       
        //Spawn new elements that are in the active range, but not in the dictionaryu
        for (int i = minIndex; i <= maxIndex; i++)
        {
            if (activeElements.ContainsKey(i))
                continue;
            
            var item = elementPool.Get();

            item.transform.parent = scrollPanel.ScrollRoot;
            
            item.transform.localScale = Vector3.one;

            // Adds half a cell so the item sits at the cell's centre rather than its corner.
            item.transform.localPosition = IndexToPosition(i) + new Vector3(elementSize.x * 0.5f, elementSize.y * 0.5f);
            if(ElementCreated != null)
                ElementCreated(item, i);
          

            activeElements.Add(i, item);
        }

        //find the elements that are not valid in the new range and delete them
        foreach (var element in activeElements)
        {
            // Collects the indices outside the new range; ElementDeleted fires while the object is
            // still parented and active.
            bool valid = element.Key >= minIndex && element.Key <= maxIndex;
            
            
            
            if (!valid)
            {
                
                if(ElementDeleted != null)
                    ElementDeleted(element.Value, element.Key);
                
                elementsToDelete.Add(element.Key);
            }
        }
        
        //Delete invlaid elements and remove from the dictionary
        for (int i = 0; i < elementsToDelete.Count; i++)
        {
            var key = elementsToDelete[i];
            var item = activeElements[key];
            
            // Moves the element out from under ScrollRoot before it is parked in the pool.
            item.transform.parent = scrollPanel.transform;
            
            elementPool.Delete(item);
            
            activeElements.Remove(key);
        }
        
        // Emptied so that the next update starts with a clean list.
        elementsToDelete.Clear();
    }

    public void RefreshItems()
    {
        foreach (var el in activeElements)
        {
            if(ElementCreated != null)
                ElementCreated(el.Value, el.Key);
        }
    }
    
    
}
