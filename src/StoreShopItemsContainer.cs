/*
 * Keeps a pool of StoreShopItem rows under this object, stacked downward CellHeight apart. Setting
 * numItems adds new instances when more rows are asked for than exist, and toggles the older rows
 * so only the first value of them are active; rows are not destroyed here. Reading numItems counts
 * the active rows through getItems, which lists them in creation order. mult writes the multiplier
 * label as "x" followed by the number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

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
        // Example: with 3 rows, setting 5 adds two rows and activates rows 0 to 2. Setting 2 after
        // that deactivates row 2.
        set
        {
            int oldCount = itemsList.Count;
            
            if(value > itemsList.Count)
            {
                for(int i = oldCount; i < value; i++) // fix loop if items are less then needed
                {
                    AddNewItem();
                }
            }
            
            // oldCount is the size from before growing, so the rows added just above keep their
            // default active state and are not visited here.
            for(int i = 0; i < oldCount; i++)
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
        int count = itemsList.Count;
        
        for(int i = 0; i < count; i++)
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
        StoreShopItem newItem = (StoreShopItem)UnityEngine.Object.Instantiate(StoreShopItemPrefab);
        newItem.transform.parent = transform;
        newItem.transform.localScale = Vector3.one;
        // The position uses the count before adding, so row index 2 sits at y = -400 when
        // CellHeight is 200.
        newItem.transform.localPosition = new Vector3(0f, -CellHeight * itemsList.Count, 0f);
        newItem.transform.localRotation = Quaternion.identity;
        
        itemsList.Add(newItem);
    }
}
