/*
 * A pool of gift rows stacked downward by CellHeight. Setting numItems creates rows up to the new
 * count and hides the extra rows without destroying them, and getItems returns the active rows in
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresentItemContainer : MonoBehaviour {

	public PresentItem ItemPrefab;
	public float CellHeight = 300f;

	private List<PresentItem> Items = new List<PresentItem>();
	
	public int numItems {
		get {
			return Items.Count;
		}
		set {
			int cur = Items.Count;
			if(value > cur)
			{
				for(int i = cur; i < value; i++)
				{
					AddNewItem ();
				}
			}
			// Only rows that existed before this call are visited; rows just created keep the
			// prefab's active state.
			for(int i = 0; i < cur; i++)
			{
				if(i < value)
				{
					Items[i].gameObject.SetActive (true);
				}
				else
				{
					Items[i].gameObject.SetActive (false);
				}
			}
		}
	}
	
	private void AddNewItem()
	{
		
		float index = Items.Count;
		
		PresentItem newItem = Instantiate(ItemPrefab) as PresentItem;
		newItem.transform.parent = this.transform;
		newItem.transform.localScale = ItemPrefab.transform.localScale;
		// Row n sits at y = -n * CellHeight; for example, row 2 is at -600 with the default height
		// of 300.
		newItem.transform.localPosition = new Vector3(0, index * -CellHeight, 0);
		Items.Add(newItem);
	}

	public List<PresentItem> getItems() {
			List <PresentItem> ret = new List<PresentItem> ();
			int cnt = Items.Count; 
			for (int i = 0; i < cnt; ++i) {
					if (Items [i].gameObject.activeSelf)  ret.Add (Items [i]);
			}
			return ret;
	}
}
