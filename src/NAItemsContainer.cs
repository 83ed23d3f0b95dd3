/*
 * Keeps a growing pool of NAItem cells under this transform. Setting numItems creates missing
 * cells, activates the first ones and deactivates the rest, then centres them in a row. Cells are
 * never destroyed, and getItems returns only active ones in pool order.
 */
using UnityEngine;
using System.Collections.Generic;

public class NAItemsContainer : MonoBehaviour
{
	public NAItem NAItemPrefab = null;
	public float CellWidth = 200f;
	

	private List<NAItem> itemsList = new List<NAItem>();
	
	public int numItems
	{
		get
		{
			return getItems().Count;
		}
		set
		{
			int oldCount = itemsList.Count;
			if (value > itemsList.Count)
			{
				for (int i = oldCount; i < value; i++)
				{
					AddNewItem();
				}
			}

			for (int i = 0; i < oldCount; i++)
			{
				if (i < value)
					itemsList[i].gameObject.SetActive(true);
				else
					itemsList[i].gameObject.SetActive(false);
			}
			Reposition();
		}
	}
	private void Reposition()
	{
		var count = (float)numItems;
		// Centres the row on zero: with CellWidth 200, three cells sit at -200, 0 and 200, two at
		// -100 and 100.
		var displace = 0.5f - count / 2;

		for (int i = 0; i < count; i++)
		{
			itemsList[i].transform.localPosition = new Vector3((i+displace)*CellWidth, 0, 0);
		}
	}
	public List<NAItem> getItems()
	{
		var activeItems = new List<NAItem>();
		int count = itemsList.Count;
		for (int i = 0; i < count; i++)
		{
			if (itemsList[i].gameObject.activeSelf)
				activeItems.Add(itemsList[i]);
		}

		return activeItems;
	}


	private void AddNewItem()
	{
		var newCell = Instantiate(NAItemPrefab) as NAItem;
		newCell.transform.parent = transform;
		newCell.transform.localScale = new Vector3(1, 1, 1);
		newCell.transform.localPosition = new Vector3(0, 0, 0);

		itemsList.Add(newCell);
	}
}
