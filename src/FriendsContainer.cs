using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The row of friends in the friends panel. Items are pooled: the pool only grows, and items past
/// the friend count are deactivated.
/// </summary>
public class FriendsContainer : MonoBehaviour
{
	public FriendItem ItemPrefab;
	public float CellWidth = 200f;

	private List<FriendItem> Items = new List<FriendItem>();

	public void init()
	{
		List<Friend> list = new List<Friend>(Friends.instance.friends.Values);
		int cur = Items.Count;
		for (int i = cur; i < list.Count; i++)
			AddNewItem();
		for (int i = 0; i < cur; i++)
			Items[i].gameObject.SetActive(i < list.Count);
		for (int i = 0; i < list.Count; i++)
		{
			// Named by the friend's id, so that a touch can name the friend.
			Items[i].name = list[i].FBid;
			Items[i].init(list[i]);
		}
		// The tutorial's arrow then points at the first item.
		Traning.changeState(EnableAction.FRIENDS_INIT);
	}

	/// <summary>
	/// Active items in pool order.
	/// </summary>
	public List<FriendItem> getItems()
	{
		List<FriendItem> ret = new List<FriendItem>();
		for (int i = 0; i < Items.Count; i++)
			if (Items[i].gameObject.activeSelf)
				ret.Add(Items[i]);
		return ret;
	}

	private void AddNewItem()
	{
		// Items go left to right, CellWidth apart.
		FriendItem newItem = Instantiate(ItemPrefab) as FriendItem;
		newItem.transform.parent = transform;
		newItem.transform.localScale = ItemPrefab.transform.localScale;
		newItem.transform.localPosition = new Vector3(Items.Count * CellWidth, 0f, 0f);
		Items.Add(newItem);
	}
}
