using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The chosen car quest on the board: the goods asked with the count in store, the reward, and the
/// send and delete buttons; a quest not open yet shows its countdown instead.
/// </summary>
public class ReqItemsContainer : MonoBehaviour
{
	public static ReqItemsContainer instance;

	public UILabel title;
	public NAItemsContainer required;
	public NAItemsContainer rewards;
	public UILabel timeLabel;
	public GameObject sendButton;
	public GameObject deleteButton;

	[System.NonSerialized] public QuestType myQuest;

	// Clocks.time at which a timed quest opens; 0 while an open quest is shown.
	private long openTime;

	void Awake()
	{
		instance = this;
	}

	public void showQuest(QuestType q)
	{
		myQuest = q;
		openTime = 0;
		title.text = q.localeBuilding();
		timeLabel.gameObject.SetActive(false);
		required.gameObject.SetActive(true);
		rewards.gameObject.SetActive(true);
		// The car's own quest can be neither sent again nor deleted.
		sendButton.SetActive(!q.onWay);
		deleteButton.SetActive(!q.onWay);

		// checkDone refreshes haveCount of each required item.
		q.checkDone();
		required.numItems = q.requiredItems.Count;
		List<NAItem> its = required.getItems();
		for (int i = 0; i < its.Count; i++)
			its[i].init(q.requiredItems[i].itemName, q.requiredItems[i].haveCount + "/" + q.requiredItems[i].count);

		rewards.numItems = q.rewardItems.Count;
		its = rewards.getItems();
		for (int i = 0; i < its.Count; i++)
			its[i].init(q.rewardItems[i].itemName, q.rewardItems[i].count);
	}

	public void showTimedQuest(QuestType q, long time)
	{
		myQuest = q;
		openTime = Clocks.time + time;
		title.text = q.localeBuilding();
		required.gameObject.SetActive(false);
		rewards.gameObject.SetActive(false);
		sendButton.SetActive(false);
		deleteButton.SetActive(false);
		timeLabel.gameObject.SetActive(true);
		timeLabel.text = Clocks.secToStr(time);
	}

	void Update()
	{
		if (openTime > 0 && myQuest != null)
		{
			// Once the time is up the quest is shown as open.
			if (Clocks.time < openTime)
				timeLabel.text = Clocks.secToStr(openTime - Clocks.time);
			else
				showQuest(myQuest);
		}
	}
}
