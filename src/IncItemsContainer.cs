/*
 * Keeps a pool of IncItem cells laid out in a centered horizontal row. Setting numItems grows the
 * pool by instantiating the prefab, activates the first N cells and deactivates the rest. getItems
 * returns the active cells in order, and callers index that list to fill the cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class IncItemsContainer : MonoBehaviour {
	public IncItem IncItemPrefab;
	public float CellWidth = 200f;
	private List<IncItem> itemsList = new List<IncItem>();

	public int numItems {
		get {
			return getItems().Count;
		}
		set {
			var lastCount = itemsList.Count; 
			if(value > itemsList.Count)
				for(var i = lastCount; i < value; i ++)
					AddNewItem();
			for(var i = 0; i < lastCount; i ++)
				if(i < value)
					itemsList[i].gameObject.SetActive(true);
				else
					itemsList[i].gameObject.SetActive(false);
			Reposition();
		}
	}
	
	void Reposition()
	{
		var count = (float)numItems;
		// This centers the row: with 3 cells the offset is -1, so the cells sit at x = -CellWidth,
		// 0 and +CellWidth.
		var firstOffset = 0.5f - count / 2.0f;
		for(var i = 0; i < count; i ++)
			itemsList[i].transform.localPosition = new Vector3((i + firstOffset) * CellWidth, 0, 0);
	}
	
	public List<IncItem> getItems()
	{
		var res = new List<IncItem>();
		for(int i = 0, imax = itemsList.Count; i < imax; i ++)
			if(itemsList[i].gameObject.activeSelf)
				res.Add(itemsList[i]);
		return res;
	}
	
	void AddNewItem()
	{
		var newItem = Instantiate(IncItemPrefab) as IncItem;
		newItem.transform.parent = transform;
		newItem.transform.localScale = Vector3.one;
		newItem.transform.localPosition = Vector3.zero;
		itemsList.Add(newItem);
	}
}
