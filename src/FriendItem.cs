using UnityEngine;

/// <summary>
/// One friend in the friends panel. A tap hires the friend while the open town shop needs a worker
/// (the first job is free, then 25 rubies per job the friend already has), and visits the friend's
/// farm otherwise.
/// </summary>
public class FriendItem : MonoBehaviour
{
	public UILabel nick;
	public UISprite face;

	[System.NonSerialized] public Friend friend;

	public void init(Friend pFriend)
	{
		friend = pFriend;
		nick.text = friend.Name;
		// The built-in farmer's name is a language key.
		if (nick.text == "NAME_FERMER")
			nick.text = Language.GetValue(nick.text);
		face.spriteName = friend.picture;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		if (TownShop.instance != null && TownShop.instance.visible && !TownShop.instance.isReady())
		{
			// The shop takes the rubies without checking them, so the check is made here.
			int price = friend.works * 25;
			int have = PlayerItems.itemCount(PlayerItems.rubyName);
			if (have < price)
				GUID.instance.notEnought(PlayerItems.rubyName, price - have, "Social - Assign Friend");
			else
				TownShop.instance.addWorker(friend);
		}
		else if (Traning.isEnabled(EnableAction.FRIEND_VISIT))
		{
			GUID.instance.friendsButton.doClosePanel();
			TapJoyInit.TJEvent(TJEvents.friend_visit, friend.FBid);
			NetworkProfile.Load(friend);
		}
	}
}
