/*
 * One row of the gifts window. init stores the gift and, for a known friend, shows the friend's
 * name and the picture read from a file path; other senders get the default farmer picture. got
 * hands the gift to Gifts.useGift.
 */
using UnityEngine;
using System.IO;

public class PresentItem : MonoBehaviour {
	public Gift myGift;
	public UITexture face;
	public UILabel nick;

	public void init(Gift pGift) {
		myGift = pGift;
		if (myGift.FBID != null && Friends.instance.friends.ContainsKey (myGift.FBID)) {
						Friend friend = Friends.instance.friends [myGift.FBID];
						nick.text = friend.Name;
						if (friend.picture != null && friend.picture != string.Empty) {
								// LoadImage resizes the texture to the loaded image, so 160 is
								// only the starting size.
								Texture2D texture = new Texture2D (160, 160);
								texture.LoadImage (File.ReadAllBytes (friend.picture));
								face.mainTexture = texture;
						}
				} else {
						face.mainTexture = Friends.instance.farmerPicture;
				}
	}

	public void got() {
		Gifts.instance.useGift (myGift);
	}
}
