using UnityEngine;

/// <summary>
/// One quest sticker on the car's board: the board's building, a mark when the goods are in store,
/// and the time left until a new quest opens.
/// </summary>
public class StickerItem : MonoBehaviour
{
	public StickerItemsContainer cont;
	public Transform page;
	public UISprite icon;
	public GameObject doneMark;
	public UILabel timeLabel;

	[System.NonSerialized] public QuestType myQuest;

	/// <summary>
	/// Seconds until the quest opens, or -1 when it is open.
	/// </summary>
	public long time
	{
		get { return myQuest.coolDown > Clocks.time ? myQuest.coolDown - Clocks.time : -1; }
	}

	public void init(QuestType pQuest)
	{
		myQuest = pQuest;
		icon.spriteName = myQuest.building;
		icon.MakePixelPerfect();
		doneMark.SetActive(myQuest.isDone && !myQuest.onWay);
	}

	void Update()
	{
		if (myQuest == null)
			return;
		long t = time;
		timeLabel.text = t < 0 ? string.Empty : Clocks.secToStr(t);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		if (Traning.isEnabled(EnableAction.CAR_DESK_SWITCH))
			cont.choiceItem(this);
	}
}
