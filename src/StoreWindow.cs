/*
 * A store window that lists the player's items by category. Setting visible to true refreshes the
 * capacity label and progress bar, disables Control, activates the window, runs its
 * ShowHideTweener if it has one, and rebuilds the current page. Setting it to false hides through
 * the tweener, or without one calls OnHide at once, which deactivates the window and re-enables
 * Control. changePage reuses the StoreItem cells already in the grid, instantiates more when a
 * category needs them, destroys any spare cells, and then asks the grid to reposition. CloseButton
 * closes the window on click.
 */
using UnityEngine;

public class CloseButton : MonoBehaviour
{
    void OnClick()
    {
        Store.instance.visible = false;
    }
}

public class Store : MonoBehaviour 
{
    public static Store instance;
    private UIGrid itemsGrid;
    private ItemCategory currentPage = ItemCategory.PRODUCT;

    public GameObject itemPrefab;

    public UILabel storeLabel;
    public UILabel upLabel;
    public StoreProgressBar storeProgress;

    public GameObject itemsPanel;
    private float defaultPosY;
    private float defaultClippingY;
    
    void Awake()
    {
        instance = this;
        // Marks the tab for the starting category, PRODUCT, as active, so the tab state matches
        // the first page shown.
        foreach (StoreTab tab in GetComponentsInChildren<StoreTab>())
        {
            if (tab.pageName == currentPage)
            {
                StoreButtonTween button = (tab.gameObject).GetComponent<StoreButtonTween>();
                if (button != null)
                {
                    button.setStatus(true);
                }
                else
                {
                    Debug.Log("ButtonTween not found");
                }
            }
        }
        // Saves the unscrolled panel position and clip offset so ResetCurrentTab can return to
        // them.
        defaultPosY = itemsPanel.transform.localPosition.y;
        defaultClippingY = itemsPanel.GetComponent<UIPanel>().clipRange.y;
    }
    
    public bool visible
    {
        get {
            return gameObject.activeSelf;
        }
        set
        {
            ShowHideTweener sht = GetComponent<ShowHideTweener>();
            
            if (value)
            {
                upLabel.text = Language.GetValue("STOREUP");
                storeLabel.text = Language.GetValue( "STORE", PlayerItems.TotalCount.ToString() + " / " + EntityStorage.instance.capacity.ToString());
                storeProgress.calcProgress();
                
                Control.Disable();
                gameObject.SetActive(true);
                if (sht)
                {
                    sht.Show();
                }
                
                
                changePage(currentPage);
            }
            else
            {
                if (sht)
                {
                    sht.Hide();
                }
                else
                {
                    OnHide();
                }
            }
        }
    }
    
    StoreItem[] getStoreItems()
    {
        if(itemsGrid == null)
        {
            itemsGrid = GetComponentInChildren<UIGrid>(); 
        }
        
        StoreItem[] result = itemsGrid.GetComponentsInChildren<StoreItem>();

        return result;
    }

    /// <summary>
    /// Undoes any scrolling and disables SpringPanel so a running spring cannot pull the panel away
    /// again.
    /// </summary>
    private void ResetCurrentTab()
    {
        itemsPanel.transform.localPosition = new Vector3(itemsPanel.transform.localPosition.x, defaultPosY, itemsPanel.transform.localPosition.z);
        UIPanel currentPanel = itemsPanel.GetComponent<UIPanel>();
        currentPanel.clipRange = new Vector4(currentPanel.clipRange.x, defaultClippingY, currentPanel.clipRange.z, currentPanel.clipRange.w);
        SpringPanel currentPanelSpring = currentPanel.GetComponent<SpringPanel>();
        if (currentPanelSpring != null)
        {
            currentPanelSpring.enabled = false;
        }
    }
    
    public void changePage(ItemCategory pName)
    {
        ResetCurrentTab();
        int currFill = 0;
        StoreItem currentItem;
        StoreItem[] allItems = getStoreItems();
        
        if (currentPage != pName)
        {
            itemsGrid.Reposition();
        }
        currentPage = pName;
        
        GameObject itemObject;
        Vector3 defaultItemPosition = new Vector3(0f, 0f, 0f);
        
        string[] items = PlayerItems.instance.itemsKeys();
        
        foreach (string item in items)
        {
            var itemType = Items.GetItemType(item);
            
            if (itemType != null && itemType.category == pName)
            {

                // Cells are reused in grid order. For example, 5 existing cells and 3 matching
                // items reuse cells 0 to 2 and destroy cells 3 and 4, while 7 items instantiate 2
                // new cells.
                if (currFill < allItems.Length)
                    currentItem = allItems[currFill];
                else
                {
                    itemObject = (GameObject)Instantiate(itemPrefab.gameObject);
                    currentItem = (StoreItem)itemObject.GetComponent(typeof(StoreItem));
                }
                
                currentItem.gameObject.name = currFill.ToString();
                currentItem.gameObject.transform.parent = itemsGrid.transform;
                currentItem.gameObject.transform.localPosition = defaultItemPosition;
                currentItem.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                
                // The cell's labels and sprites are filled at the end of the frame by the
                // StoreItem coroutine.
                StartCoroutine(currentItem.type(item, PlayerItems.itemCount(item)));
                currFill++;
            }
        }

        while (currFill < allItems.Length)
        {
            itemObject = allItems[currFill++].gameObject;
            // Cells are detached before Destroy, which only takes effect later in the frame, so
            // the grid no longer counts them when it repositions.
            itemObject.transform.parent = null;
            Destroy(itemObject);
        }

        itemsGrid.repositionNow = true;

    }
    
    void OnHide()
    {
        gameObject.SetActive(false);
        Control.Enable();
    }
}
