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
			if (value)
			{
				gameObject.SetActive(true);
				friendsContainer.init();
				ShowHide.show(gameObject);
			}
			else
				ShowHide.hide(gameObject, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}
}
