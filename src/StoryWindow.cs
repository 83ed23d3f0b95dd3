using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A story quest: the quest giver, the task text, each request with its progress, and the reward.
/// A done quest is closed with its reward by the close button.
/// </summary>
public class StoryWindow : MonoBehaviour
{
	public UISprite face;
	public UILabel text;
	public UILabel closeLabel;
	public NAItemsContainer requests;
	public NAItemsContainer rewards;
	public StoryClose closeButton;

	private StoryQuest quest;

	/// <summary>
	/// Called while the window may still be inactive, before it is shown.
	/// </summary>
	public void init(StoryQuest pQuest)
	{
		quest = pQuest;
		quest.seen = true;
		face.spriteName = quest.questgiver;
		face.MakePixelPerfect();
		text.text = Language.GetValue("SQ_" + quest.name.ToUpper());

		bool done = quest.checkDone();
		requests.numItems = quest.request.Length;
		List<NAItem> its = requests.getItems();
		for (int i = 0; i < its.Count; i++)
		{
			int need = quest.request[i].count;
			int have = need;
			if (!done)
			{
				// Item quests count each item; the others have a single request whose progress the
				// quest counts.
				if (quest.myType == StoryQuestType.GETITEM || quest.myType == StoryQuestType.SPENDITEM)
					have = PlayerItems.itemCount(quest.request[i].name);
				else
					have = quest.checkProgress();
			}
			its[i].init(quest.getIcon(i), Mathf.Clamp(have, 0, need) + "/" + need);
		}

		rewards.numItems = quest.reward.Length;
		its = rewards.getItems();
		for (int i = 0; i < its.Count; i++)
			its[i].init(quest.reward[i].typeName, quest.reward[i].count);

		closeButton.completer = done;
		closeLabel.text = Language.GetValue(done ? "GETBONUS" : "LVL_CLOSE");
		// The quest list drops its "new" mark.
		GUID.instance.facedQList.checkAll(true);
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value)
			{
				Control.Disable();
				gameObject.SetActive(true);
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

	/// <summary>
	/// Gives the reward, takes the spent items, and closes the quest for good, which opens the quests
	/// that follow it. A spending quest stays marked done once its items were held; if they have gone
	/// since, it is open again and nothing is taken or given.
	/// </summary>
	public void completeQuest()
	{
		if (quest.myType == StoryQuestType.SPENDITEM)
		{
			foreach (StoryItem r in quest.request)
				if (PlayerItems.itemCount(r.name) < r.count)
					quest.isComplete = 0;
			if (quest.isComplete == 0)
			{
				GUID.instance.facedQList.init();
				return;
			}
			foreach (StoryItem r in quest.request)
				PlayerItems.RemoveItem(r.name, r.count, null, "story");
		}
		foreach (ItemPrice p in quest.reward)
			PlayerItems.AddItem(p.typeName, p.count, null, false, false);
		quest.isComplete = -1;
		GUID.instance.facedQList.init();
	}
}
