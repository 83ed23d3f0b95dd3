using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A pool of StoreShopItem rows stacked downward by CellHeight. Rows are hidden rather than
/// destroyed when the count shrinks.
/// </summary>
public class StoreShopItemsContainer : MonoBehaviour 
{
    public StoreShopItem StoreShopItemPrefab;
    public UILabel multText;
    
    public float CellHeight = 200;

    private int multNum = 1;
    private List<StoreShopItem> itemsList = new List<StoreShopItem>();

    public int mult
    {
        get {
            return multNum;
        }
        set
        {
            multNum = value;
            multText.text = "x" + multNum;
        }
    }

    public int numItems
    {
        get
        {
            return getItems().Count;
        }
        // Grows the pool when needed, then shows the first value rows and hides the others.
        set
        {
            int numItm = itemsList.Count;
            
            if(value > itemsList.Count)
            {
                for(int i = numItm; i < value; i++) // fix loop if items are less then needed
                {
                    AddNewItem();
                }
            }
            
            // numItm is the size from before growing, so the rows added just above keep their
            // default active state and are not visited here.
            for(int i = 0; i < numItm; i++)
            {
                if(i < value)
                {
                    itemsList[i].gameObject.SetActive(true);
                }
                else
                {
                    itemsList[i].gameObject.SetActive(false);
                }
            }
        }
    }
    
    public List<StoreShopItem> getItems()
    {
        List<StoreShopItem> result = new List<StoreShopItem>();
        int numItems = itemsList.Count;
        
        for(int i = 0; i < numItems; i++)
        {
            if(itemsList[i].gameObject.activeSelf)
            {
                result.Add(itemsList[i]);
            }
        }
        
        return result;
    }
    
    private void AddNewItem()
    {
        StoreShopItem newIt = (StoreShopItem)UnityEngine.Object.Instantiate(StoreShopItemPrefab);
        newIt.transform.parent = transform;
        newIt.transform.localScale = Vector3.one;
        // Each new row sits one cell below the last, so with CellHeight 200 the third row goes to
        // y = -400.
        newIt.transform.localPosition = new Vector3(0f, -CellHeight * itemsList.Count, 0f);
        newIt.transform.localRotation = Quaternion.identity;
        
        itemsList.Add(newIt);
    }
}
