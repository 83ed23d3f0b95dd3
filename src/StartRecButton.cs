/*
 * On release, if Traning allows it and TownShop is ready, this runs the shop's quest when the car
 * is idle and every required item is in stock. Otherwise it reports the shortfall, focuses the
 * camera on the busy car, or calls friends when the shop is not ready.
 */
using UnityEngine;

public class StartRecButton : MonoBehaviour {
	void OnPress(bool isPressed)
	{
		if(!isPressed)
			if(Traning.isEnabled(EnableAction.TOWNSHOP_SELL, string.Empty))
			{
				if(TownShop.instance.isReady())
                {
                    // During training, a busy car is forced idle so the quest can start.
                    if (Traning.Active)
                        if (GUID.instance.Car.carState != carStateEnum.IDLE)
                            GUID.instance.Car.makeIdle();
                    if (GUID.instance.Car.carState == carStateEnum.IDLE)
					{
						var quest = TownShop.instance.getQuest();
						
						// The first item that falls short stops the loop, so nothing is started.
						foreach(var i in quest.requiredItems)
                            if (PlayerItems.itemCount(i.itemName) < i.count)
                            {
                                GUID.instance.notEnought(quest, true);
                                TownShop.instance.visible = false;

								return;
							}
							
						TownShop.instance.doIt(quest);
                        TownShop.instance.visible = false;
					}
                    else
                    {
                        TownShop.instance.visible = false;
                        IsoCameraMove.SetTarget(GUID.instance.Car.gameObject,false,false);
                    }
                }
				else
					GUID.instance.callFriends(true);
			}
	}
}
