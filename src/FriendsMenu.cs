using UnityEngine;

/// <summary>
/// The friends panel, slid in and out by its tab (FriendsDragButton). A friend is hired as a worker
/// while a town shop waits for one, and visited otherwise.
/// </summary>
public class FriendsMenu : MonoBehaviour
{
	public FriendsContainer friendsContainer;

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			ShowHideTweener sht = GetComponent<ShowHideTweener>();
			if (value)
			{
				gameObject.SetActive(true);
				friendsContainer.init();
				if (sht)
					sht.Show();
			}
			else if (sht)
				sht.Hide();
			else
				OnHide();
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
