using UnityEngine;

/// <summary>
/// The quest board building on the farm, home of the car. Its readyIcon shows while a quest can
/// be handed in (and the car is not out with it); a click opens the board.
/// </summary>
public class DeskBuilding : MonoBehaviour, iClickable
{
	public static DeskBuilding instance;
	public GameObject readyIcon;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Refreshes the ready icon from the quests' done flags.
	/// </summary>
	public void check()
	{
		bool ready = false;
		foreach (QuestType q in Quests.quests)
		{
			if (q.isDone && !q.onWay)
			{
				ready = true;
				break;
			}
		}
		if (readyIcon != null && readyIcon.activeSelf != ready)
			readyIcon.SetActive(ready);
	}

	//===========iClickable==============

	public void OnClick()
	{
		ShowMenu();
	}

	public void ShowMenu()
	{
		IsoCameraMove.SetTarget(gameObject, false, false);
		GUID.instance.OpenBoard();
		Traning.changeState(EnableAction.CAR_DESK_OPEN, gameObject);
	}

	public void AnimateClick() {}
	public bool canMove() { return false; }
	public bool canClick() { return Profile.MyFarm; }
}
