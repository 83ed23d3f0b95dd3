using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The car's order desk: one sticker per car quest, the chosen quest's details, and the close and
/// delete buttons. A deleted quest's board gets a new quest after the cool-down.
/// </summary>
public class Board : MonoBehaviour
{
	public static Board instance;

	public StickerItemsContainer stickers;
	public ButtonClick closeButton;
	public ButtonClick deleteButton;

	void Awake()
	{
		instance = this;
		closeButton.clickAction = Close;
		deleteButton.clickAction = Delete;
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
				refresh();
				if (!ShowHide.show(gameObject))
					OnShow();
			}
			else
				ShowHide.hide(gameObject, OnHide);
		}
	}

	/// <summary>
	/// Lays out the stickers of Quests.quests and keeps the chosen quest chosen, or chooses the first.
	/// </summary>
	void refresh()
	{
		stickers.numItems = Quests.quests.Count;
		List<StickerItem> items = stickers.getItems();
		StickerItem chosen = null;
		for (int i = 0; i < items.Count; i++)
		{
			items[i].init(Quests.quests[i]);
			items[i].name = "Sticker" + (i + 1);
			if (Quests.quests[i] == stickers.req.myQuest)
				chosen = items[i];
		}
		if (chosen == null && items.Count > 0)
			chosen = items[0];
		stickers.req.gameObject.SetActive(chosen != null);
		if (chosen != null)
			stickers.choiceItem(chosen);
	}

	void OnShow()
	{
		Traning.changeState(EnableAction.CAR_DESK_OPEN);
	}

	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
	}

	void Close()
	{
		if (Traning.isEnabled(EnableAction.CAR_DESK_CLOSE))
			GUID.instance.CloseBoard();
	}

	void Delete()
	{
		QuestType q = stickers.req.myQuest;
		// A quest the car is carrying cannot be deleted.
		if (q != null && Traning.isEnabled(EnableAction.CAR_DESK_DELETE) && Quests.delQuest(q))
		{
			Quests.fillQuests(true);
			refresh();
		}
	}
}
