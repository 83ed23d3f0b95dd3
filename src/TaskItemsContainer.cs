/*
 * Grid of TaskItem clones laid out in two rows, filled column by column. Setting numItems creates
 * clones as needed, activates the first value of them and deactivates the rest, and moves
 * ExtendButton into the next free cell; reading numItems counts active items through getItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskItemsContainer : MonoBehaviour
{
	public TaskItem TaskItem;
	public Transform ExtendButton;
	
	/// <summary>
	/// Every clone ever created; clones are only deactivated, never removed, so each index keeps
	/// its grid cell.
	/// </summary>
	List<TaskItem> itemsList = new List<TaskItem>();
	
	public float CellWidth = 190;
	public float CellHeight = 190;
	
	public int numItems
	{
		get
		{
			return getItems().Count;
		}
		set
		{
			int oldCount = itemsList.Count;
			if (value > oldCount)
			{
				for (int i = oldCount; i < value; i++)
					AddNewItem();
			}
			for (int i = 0; i < oldCount; i++)
			{
				if (i < value)
					itemsList[i].gameObject.SetActive(true);
				else
					itemsList[i].gameObject.SetActive(false);
			}
			// Integer division puts the button after the last item: value 3 gives column 1, second
			// row, at (190, -190) with the default cell sizes.
			ExtendButton.localPosition = new Vector3(value / 2 * CellWidth, value % 2 == 0 ? 0 : -CellHeight, 0);
		}
	}
	
	public List<TaskItem> getItems()
	{
		List<TaskItem> items = new List<TaskItem>();
		int count = itemsList.Count;
		// Returns the top row (even indices) first and then the bottom row (odd), so four active
		// items come back as 0, 2, 1, 3.
		for (int i = 0; i < count; i+=2)
		{
			if (itemsList[i].gameObject.activeSelf)
				items.Add(itemsList[i]);
		}
		for (int i = 1; i < count; i+=2)
		{
			if (itemsList[i].gameObject.activeSelf)
				items.Add(itemsList[i]);
		}
		return items;
	}
	
	void AddNewItem()
	{
		// Kept as a float so the index / 2 below is float division before Mathf.Floor.
		float index = itemsList.Count;
		TaskItem item = Instantiate(this.TaskItem) as TaskItem;
		item.transform.parent = transform;
		item.transform.localScale = TaskItem.transform.localScale;
		// Item index goes to column index/2 and rows alternate, so index 3 sits at (190, -190).
		item.transform.localPosition = new Vector3(Mathf.Floor(index / 2) * CellWidth, index % 2 == 0 ? 0 : -CellHeight, 0);
		itemsList.Add(item);
	}
}
