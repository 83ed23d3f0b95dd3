using UnityEngine;
using System.Collections.Generic;

public class TaskItemsContainer : MonoBehaviour
{
	public TaskItem TaskItem;
	public Transform ExtendButton;
	
	List<TaskItem> itemsList = new List<TaskItem>();
	
	public float CellWidth = 190;
	public float CellHeight = 190;
	
	public int numItems
	{
		get
		{
			// Counts active items only, not the whole pool.
			return getItems().Count;
		}
		set
		{
			int numItems = itemsList.Count;
			if (value > numItems)
			{
				// Items are only ever added; surplus ones are deactivated, never destroyed.
				for (int i = numItems; i < value; i++)
					AddNewItem();
			}
			for (int i = 0; i < numItems; i++)
			{
				if (i < value)
					itemsList[i].gameObject.SetActive(true);
				else
					itemsList[i].gameObject.SetActive(false);
			}
			// The button takes the next free cell: 3 items put it at (190, -190), 4 at (380, 0).
			ExtendButton.localPosition = new Vector3(value / 2 * CellWidth, value % 2 == 0 ? 0 : -CellHeight, 0);
		}
	}
	
	/// <summary>
	/// Active items, top row (even indices) first, then bottom row.
	/// </summary>
	public List<TaskItem> getItems()
	{
		List<TaskItem> pItems = new List<TaskItem>();
		int numItems = itemsList.Count;
		for (int i = 0; i < numItems; i+=2)
		{
			if (itemsList[i].gameObject.activeSelf)
				pItems.Add(itemsList[i]);
		}
		for (int i = 1; i < numItems; i+=2)
		{
			if (itemsList[i].gameObject.activeSelf)
				pItems.Add(itemsList[i]);
		}
		return pItems;
	}
	
	void AddNewItem()
	{
		float i = itemsList.Count;
		TaskItem o = Instantiate(this.TaskItem) as TaskItem;
		o.transform.parent = transform;
		o.transform.localScale = TaskItem.transform.localScale;
		// Item i goes to column i/2 and rows alternate, so index 3 sits at (190, -190).
		o.transform.localPosition = new Vector3(Mathf.Floor(i / 2) * CellWidth, i % 2 == 0 ? 0 : -CellHeight, 0);
		itemsList.Add(o);
	}
}
