using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board's send button: sends the car with the chosen quest. Missing goods are offered for
/// rubies, the last seeds need a confirmation, and a busy car is shown instead.
/// </summary>
public class CarButton : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
			Control.GUIClick = true;
	}

	void OnClick()
	{
		QuestType q = ReqItemsContainer.instance.myQuest;
		if (q == null)
			return;
		if (GUID.instance.Car.carState != carStateEnum.IDLE)
		{
			GUID.instance.CloseBoard();
			IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false, false);
		}
		else if (!q.checkDone())
		{
			// The window that buys the missing goods sends the car itself.
			GUID.instance.notEnought(q, false);
			GUID.instance.CloseBoard();
		}
		else
			runQuest();
	}

	/// <summary>
	/// Also the confirmation of LastSeed, which sets LastSeed.confirmed so that checkSeeds lets the
	/// last seeds go.
	/// </summary>
	public static void runQuest()
	{
		QuestType q = ReqItemsContainer.instance.myQuest;
		if (q == null)
			return;
		List<string> seeds = PlayerEntities.checkSeeds(q.requiredItems);
		if (seeds != null)
			GUID.instance.lastSeed(seeds);
		else if (GUID.instance.Car.carState == carStateEnum.IDLE)
		{
			GUID.instance.doSendCar(q);
			GUID.instance.CloseBoard();
		}
	}
}
