using System.Collections.Generic;
using UnityEngine;

public class SeedMenuContainer : MonoBehaviour 
{
	public UISprite							Background;					// The background sprite behind all the menu items
	public UISprite							Arrow;						// The little arrow anchored to the bottom of the background that points to the entity
	public NavBarContainer					NavBar;
	
	public Transform						ItemContainer;				// The parent Transform that holds all the craft menu items.
	public GameObject						itemPrefab;					// The prefab for each bedlist item in the menu

	public  static SeedMenuContainer instance;
	
	public	int CellWidth = 240;
	public	int CellHeight = 260;
	
	public int MaxColumns = 3;
	public int MaxRows = 2;
	
	private int curPageIndex = 0;
	private int numPages = 0;

	// List of current dynamically added items in this container
	List<menuState> AvailStates  = new List<menuState>();

	public static string		harvestState = "harvest";
	static menuStateComparer	MSC = new menuStateComparer();
	
	void Awake()
	{ 
		instance = this;
	}

	void addItems(GameObject baseObject, List<menuState> newStates)
	{
		bool found;
		foreach(menuState ms in newStates)
		{
			found = false;
			foreach(menuState existMS in AvailStates)
			{
				// Actions are matched by name and icon, so the first one found stays; its obj is
				// only replaced by the selected entity's own, binding the shared action to it.
				if(existMS.name == ms.name && existMS.icon == ms.icon)
				{
					found = true;
					if(baseObject == ms.obj)
						existMS.obj = ms.obj;
					break;
				}
			}
			if(!found)
				AvailStates.Add(ms);
		}
	}

	public bool init(EntityBase es)
	{
		if(es == null)
			return false;

		AvailStates.Clear();
		
		// Get our parent if this is a bed
		EntityYard	parBed = null;
		// Only entities with a myBuilding value look up a parent yard; otherwise the menu is built
		// from the entity's own states.
		if (es.myBuilding != string.Empty)
		{
			EntityBase parent = es.getMoveTarget();
			if (parent != null)
				parBed = parent as EntityYard;
		}
		
		// If this is a bed, build off of it's items (One of which will be me)
		if(parBed != null)
		{
			foreach(EntityBase other in parBed.items)
			{
				if(other != null)
				{
					List<menuState> lms = other.getAvailStates();
					addItems(es.gameObject, lms);
				}
			}
		}
		// Otherwise, build off of myself
		else
		{
			List<menuState> lms = es.getAvailStates();
			addItems(es.gameObject, lms);
		}
		
		AvailStates.Sort(MSC);
		
		// Iterate through every Item in the List and create a corresponding scroll item for them
		GardenBedItem gbItem;
		int	i = 0;
		int higherCount = 0;
		
		foreach(menuState listItem in AvailStates)
		{
			// Items below the player's level are always listed; higher-level ones are listed only
			// until four have been counted, so which ones appear depends on the sort order.
			if(listItem.minLevel < Player.instance.level || higherCount < 4)
			{
				if(listItem.minLevel > Player.instance.level)
					higherCount++;
				
				// If there's already an object, just init it
				if(i < ItemContainer.childCount)
				{
					gbItem = ItemContainer.GetChild(i).GetComponent<GardenBedItem>();
				}
				// Otherwise, create it!
				else
				{
					GameObject go = ((GameObject)Object.Instantiate(itemPrefab.gameObject));
					gbItem = (GardenBedItem)go.GetComponent("GardenBedItem");
					gbItem.gameObject.name = gbItem.gameObject.name.Replace("(Clone)", string.Empty);
					gbItem.gameObject.transform.parent = ItemContainer;	
					// Setting transform.parent keeps world scale, so local scale is reset to 1
					// afterwards.
					gbItem.gameObject.transform.localScale = new Vector3(1, 1, 1);
				}
				
				gbItem.init(listItem, es.WhoAmI);
				i++;
			}
		}
		// No Elements!
		if(i == 0)
		{
			// With nothing to show, return before pruning or showing the menu.
			return false;
		}
		// Remove extra elements
		while(i < ItemContainer.childCount)
		{
			// DestroyImmediate shrinks childCount at once, which ends this loop; a deferred
			// Destroy would never lower it.
			Object.DestroyImmediate(ItemContainer.GetChild(i).gameObject);
		}
		
		Reposition(0);

		ShowHideTweener	sht  = GetComponent<ShowHideTweener>();
		if(sht)
			sht.Show();

		return true;
	}

	void OnShow()
	{
		Traning.changeState(EnableAction.ENTITY_SEED_SHOW, null);
	}

	public void CheckDrop()
	{
		Control.instance.leaveMenu();
	}

	public void CheckDrag()
	{
		visibleChilds(false);
	}

	public void visibleChilds(bool visible)
	{
		GardenBedItem[] items = ItemContainer.GetComponentsInChildren<GardenBedItem>(true);
		foreach(GardenBedItem gbi in items)
		{
			// A dragged item stays active and only its count is toggled.
			if(!gbi.mIsDragging)
				gbi.gameObject.SetActive(visible);
			else
				gbi.count.gameObject.SetActive(visible);
			gbi.count.password = false;
		}
		UISprite[] sprites =  this.GetComponentsInChildren<UISprite>(true);
		foreach(UISprite sprite in sprites)
		{
			if(sprite.name != "Icon")
				NGUITools.SetActive(sprite.gameObject, visible);
			else
			{
				GardenBedItem gbi;
				gbi = sprite.transform.parent.GetComponent<GardenBedItem>();
				// The Icon of a dragged item is left alone so it stays visible while dragging.
				if(gbi != null && !gbi.mIsDragging)
					NGUITools.SetActive(sprite.gameObject, visible);
			}
		}
	}

    public void NextPage()
    {
        // Wraps to the first page after the last; numPages comes from the latest Reposition.
        if (curPageIndex < numPages - 1)
        {
            curPageIndex++;
        }
        else
        {
            curPageIndex = 0;
        }
        Reposition(curPageIndex);
    }

    public void Reposition(int pageIndex = 0)
    {
        int numItems = ItemContainer.childCount;
        int pageSize = MaxColumns * MaxRows;
        int startPos = pageIndex * pageSize;
        // E.g. 3x2 gives pages of 6, so 7 items make 2 pages and page 1 holds only item 6.
        numPages = Mathf.CeilToInt((float)numItems / pageSize);
        List<Transform> toShow = new List<Transform>();

        // build page of items
        for (int i = 0; i < numItems; i++)    
        {
            Transform aChild = ItemContainer.GetChild(i);
            // add to visible transforms if current index is on current page
            if (i >= startPos && i < startPos + pageSize)
            {
                toShow.Add(aChild);
                aChild.gameObject.SetActive(true);
            }
            else
            {
                aChild.gameObject.SetActive(false);
            }
        }

        
        int numCols;
        int numRows;
        
        // if contents fit in one row, shrink box size
        if (toShow.Count < MaxColumns)
        {
            numCols = toShow.Count;
            numRows = 1;
        }
        else
        {
            numCols = MaxColumns;
            numRows = Mathf.CeilToInt((float)toShow.Count / MaxColumns);
        }
        
        Background.transform.localScale = new Vector3(CellWidth*numCols+110,CellHeight*numRows+89, 1);
        Arrow.transform.localPosition = new Vector3((Background.transform.localScale.x/2) - 50, Arrow.transform.localPosition.y, 0);
        // if we have more than 1 page, show navigation
        if (numPages > 1)
        {
            NavBar.gameObject.SetActive(true);
            NavBar.numPages = this.numPages;
            NavBar.pageIndex = pageIndex;
            NavBar.transform.localPosition = new Vector3(Background.transform.localScale.x - 70,
                                                        -Background.transform.localScale.y + 80, 0);
        }
        else
        {
            NavBar.gameObject.SetActive(false);
        }

        int row = 0;
        // position items
        for (int i = 0; i < toShow.Count; i++)
        {
            // With 5 items and 3 columns, items 3 and 4 go to x=0 and x=240 at y=-260.
            if (i >= (numCols * (row + 1)))
                row++;

            toShow[i].localPosition = new Vector3((i-(numCols*row))*CellWidth, -CellHeight * row, 0.0f);
        }

        // The arrow sits at width/2-50 inside, so after this shift it lands at x=0 in the parent's
        // space.
        transform.localPosition = new Vector3(-Background.transform.localScale.x/2 + 50, transform.localPosition.y, 0);
    }
}
