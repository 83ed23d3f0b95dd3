/*
 * Slides the shop panel in from x=650 or out to x=300. The visible setter also toggles dragging
 * and the video button and reports training states. On close, the object is deactivated only when
 * the tween ends. Start locates ItemsPanel, emulates a tap on the start page's tab and fills that
 * page. changePage reuses existing ShopItem children, instantiates more when needed and destroys
 * leftovers.
 */
using UnityEngine;


public class Shop : MonoBehaviour
{
	public static Shop instance;
	

	public UIDraggablePanel itemsPanel;
	public bool visible {
		get {
			return isOpened;	
		}
		set {
			if (value)
			{
				HiddenObjectProcessor.instance.Hide();
				GUID.instance.SwitchVideoButton(true);
				endbleDragging(true);
				label.text = Language.GetValue("SHOP");
				
				TweenPosition tp = TweenPosition.Begin(this.gameObject, 0.4f, Vector3.zero);
				tp.from = new Vector3(650f, 0f, 0f);
				tp.method = UITweener.Method.EaseOut;
				// SHOP_OPEN is reported only after the slide finishes.
				tp.onFinished = delegate(UITweener tween)
				{
					Traning.changeState(EnableAction.SHOP_OPEN, this.gameObject);
				};
				this.gameObject.SetActive(true);
				
				isOpened = true;
				// Each opening rebuilds the remembered page.
				if (currentPage != string.Empty)
					changePage(currentPage);
			}
			else
			{
				TweenPosition tp = TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(300f, 0f, 0f));
				tp.from = Vector3.zero;
				tp.method = UITweener.Method.EaseIn;
				isOpened = false;
				GUID.instance.SwitchVideoButton(false);
				tp.onFinished = delegate(UITweener tween)
				{
					// A menu opened by a tap on the farm while the shop slid out keeps the control on.
					if (!Control.instance.anyWindowOpened(true))
						Control.Enable();
					
					// Deactivating triggers OnDisable, which calls ControlAnchor.EnableButThis
					// with true.
					gameObject.SetActive(false);
				};
			}
		}
		}
	public GameObject ItemPrefab;
	public string currentPage;
	public UILabel label;
	
	bool isOpened = false;
	
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
       // Called with false while the shop is active and with true again in OnDisable.
       ControlAnchor.EnableButThis(this.gameObject, false);
    }
    void OnDisable()
    {
        ControlAnchor.EnableButThis(this.gameObject, true);
     }

	void Start()
	{
		UIPanel[] panels = GetComponentsInChildren<UIPanel>();
		foreach (UIPanel panel in panels)
		{
			if (panel.name == "ItemsPanel")
			{
				itemsPanel = panel.GetComponent<UIDraggablePanel>();
				break;
			}
		}
        ShopTab[] tabs = GetComponentsInChildren<ShopTab>();
        foreach (ShopTab tab in tabs)
        {
            if (tab.pageName == ShopTable.startPage)
            {
                ButtonTween tabTween = tab.gameObject.GetComponent<ButtonTween>();
                if (tabTween != null)
                {
					// Press then release: the press shifts this tab and resets its siblings, and
					// the release marks it active and bounces it.
					tabTween.OnPress(true);
                    tabTween.OnPress(false);
                }
            }
        }
        changePage(ShopTable.startPage);
	}
	
	ShopItem[] getShopItems()
	{
		return itemsPanel.GetComponentsInChildren<ShopItem>(true);
	}
	
	public void changePage(string pName)
	{
		// Scroll position is reset only when the page actually changes.
		if ((currentPage != pName) && itemsPanel != null)
            itemsPanel.ResetPosition();
		int index = 0;
		currentPage = pName;
		ShopItem item;
		ShopItem[] items = getShopItems();
		GameObject itemObject;
		// The order of the returned Values sets the slot order.
		foreach (ShopType shopType in ShopTable.getTypes(EntityBase.calcStat(), pName).Values)
		{
			if (index < items.Length)
            {
				item = items[index];
            }
			else
			{
				itemObject = (GameObject)Object.Instantiate (ItemPrefab.gameObject);
				item = (ShopItem)itemObject.GetComponent("ShopItem");
				// Strips Unity's "(Clone)" suffix from the new item's name.
				item.gameObject.name = item.gameObject.name.Replace("(Clone)", string.Empty);
				item.gameObject.transform.parent = itemsPanel.gameObject.transform;
				item.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			// Items stack downward 240 units apart starting at y=625, e.g. the third item (index=2)
			// sits at y=145.
			item.gameObject.transform.localPosition = new Vector3(0f, 625-(index*240), 0f);
			item.type = shopType;
			index++;
		}
		while (index < items.Length)
		{
			itemObject = items[index++].gameObject;
			// DestroyImmediate removes surplus items at once, so they are gone before any later
			// lookup.
			DestroyImmediate(itemObject);
		}
		
		Traning.changeState(EnableAction.SHOP_PAGE_SWITCH, this.gameObject);
		
	}
	
	public void endbleDragging(bool pEnable)
	{
		if(itemsPanel)
		{
			itemsPanel.enabled = pEnable;
		}
	}
}
