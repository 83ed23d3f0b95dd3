/*
 * Lays out one row of LUItem instances under this object, growing a pool from the prefab on demand
 * and hiding surplus items instead of destroying them. The active items are centred on the parent
 * at CellWidth spacing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LUContainerPart : MonoBehaviour {
    public LUItem LUItemPrefab;

    public float CellWidth = 200;

    private List<LUItem> itemsList = new List<LUItem>();

    public int numItems {
        get { return getItems().Count; }
        set {
            // n is the pool size before growth, so only items that already existed are toggled
            // below. Newly added ones keep the state they were instantiated with.
            int n = itemsList.Count;
            if (value > itemsList.Count) {
                for (int i = n; i < value; i++)
                    AddNewItem();
            }

            for (int i = 0; i < n; i++) {
                if (i < value)
                    itemsList[i].gameObject.SetActive(true);
                else
                    itemsList[i].gameObject.SetActive(false);
            }
            Reposition();
        }
    }

    void Reposition (){
        float n = numItems;
        // Centres the row: 3 items get offsets -1, 0, 1 and 4 items get -1.5, -0.5, 0.5, 1.5
        // cells. This relies on the active items being the first numItems in the list.
        float firstOffset = .5f - n / 2f;
        for (int i = 0; i < n; i++) {
            itemsList[i].transform.localPosition = new Vector3((i + firstOffset) * CellWidth, 0, -5);
            itemsList[i].transform.localRotation = new Quaternion(0,0,0,0);
        }
    }
    
    public List<LUItem> getItems() {
        List<LUItem> res = new List<LUItem>();
        int n = itemsList.Count;
        for (int i = 0; i < n; i++)
            if (itemsList[i].gameObject.activeSelf)
                res.Add(itemsList[i]);
        return res;
    }

    void AddNewItem () {
        LUItem item = Instantiate(LUItemPrefab)as LUItem;
        item.transform.parent = this.transform;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = new Quaternion(0, 0, 0, 0);
        itemsList.Add(item);
    }
}
