/*
 * Shows one friend slot: an empty slot offers to invite friends, and a filled slot either offers
 * to send a gift or counts down to the next one. setFull picks the state by comparing the friend's
 * present time with Clocks.time. Update refreshes the countdown and calls setFull once that time
 * has passed. OnClick starts the send, and onGiftSent handles the reply.
 */
using UnityEngine;

public class SocialItem : MonoBehaviour
{
	public UILabel Name;
	public UISprite Face;
	
	string workerID;
	
	public GameObject addButton;
	public UILabel addLabel;
	public GameObject sendBut;
	public GameObject waitIcon;
	public GameObject waitTimerIcon;
	public UILabel waitTimer;
	
	public bool empty = false;
	
	public void setEmpty()
	{
		empty = true;
		Name.gameObject.SetActive(false);
		Face.gameObject.SetActive(false);
		sendBut.SetActive(false);
		waitIcon.SetActive(false);
		waitTimerIcon.SetActive(false);
		waitTimer.gameObject.SetActive(false);
		
		addLabel.gameObject.SetActive(true);
		addLabel.text = Language.GetValue("NEED_WORKER");
		addButton.SetActive(true);
	}
	
	public void setFull(string ID = null)
	{
		empty = false;
		addLabel.gameObject.SetActive(false);
		addButton.SetActive(false);
		Name.gameObject.SetActive(true);
		Face.gameObject.SetActive(true);
		
		// When called without an ID, as Update does, it reuses the stored workerID.
		if (ID != null) workerID = ID;
		if (workerID == null)
		{
			Debug.LogError("workerID is null!");return;
		}
		if (Friends.instance.friends[workerID].present < Clocks.time) // если подарок уже еще не получал
		{
			sendBut.SetActive(true);
			waitIcon.SetActive(false);
			waitTimerIcon.SetActive(false);
			waitTimer.gameObject.SetActive(false);
		}
		else
		{
			sendBut.SetActive(false);
			waitIcon.SetActive(true);
			waitTimerIcon.SetActive(true);
			waitTimer.gameObject.SetActive(true);
			waitTimer.text = Clocks.secToStr(Friends.instance.friends[workerID].present-Clocks.time);
		}
	}
	
	void Update () {
		// The outer if has no braces, so the whole if/else below runs only while the timer is
		// shown and the friend is still listed.
		if(waitTimerIcon.activeInHierarchy && workerID != null && Friends.instance.friends.ContainsKey(workerID))
		if (Friends.instance.friends[workerID].present < Clocks.time)
		{
			setFull();
		}
		else
		{
			waitTimer.text = Clocks.HourTime(Friends.instance.friends[workerID].present-Clocks.time);
		}
	}

	public void OnClick()
	{
		if (empty)
		{
			GUID.instance.callFriends();
		}
		else if (Friends.instance.friends[workerID].present < Clocks.time && Traning.isEnabled(EnableAction.FRIEND_SEND_GIFT))
		{
			if (Onliner.isOnline)
				StartCoroutine(Onliner.sendGift(workerID, 1, onGiftSent));
			else
				GUID.instance.message(Language.GetValue("INTERNET"),Language.GetValue("NOT_CONNECTED"));
		}
	}
	
	void onGiftSent( string pMsg )
	{
		// An empty reply is treated as no connection; "1" is success, "-1" means the friend did
		// not get the gift, and any other text is shown as friend not found.
		if (pMsg == string.Empty)
		{
			GUID.instance.message(Language.GetValue("INTERNET"),Language.GetValue("NOT_CONNECTED"));
		}
		else if (pMsg == "1")
		{
			// The reward is 5 coins, dropped from this slot's object.
			PlayerItems.AddItem(ItemId.coin, 5, gameObject);
			Friends.instance.friends[workerID].present = Clocks.time+3600*12; // через 12 часов новый подарок
			Sections.changed = true;
			TownShop.instance.resetWorkers();
		}
		else if (pMsg == "-1")
		{
			GUID.instance.message(Language.GetValue("GIFT_SENDING"), Language.GetValue("FRIEND_NOT_GOT_GIFT", Friends.instance.friends[workerID].Name));
		}
		else
		{
			GUID.instance.message(Language.GetValue("GIFT_SENDING"), Language.GetValue("FRIEND_NOT_FOUND", Friends.instance.friends[workerID].Name));
		}
	}
}
