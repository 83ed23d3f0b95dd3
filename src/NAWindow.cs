/*
 * Offers to buy the resources the player lacks with rubies. Each init overload clears the previous
 * target, records one target (quest, entity state, entity being bought, storage upgrade or
 * terrain), fills myItems with missing counts and sums their cost in tmpPrice; prepare turns that
 * sum into the ruby price and fills the cells and button. initRoom sets both entity fields and a
 * fixed price instead. onBuyClick spends the rubies, grants the items and picks a continuation
 * from whichever target fields are set, so the order of its branches decides what a mix of fields
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NAWindow : MonoBehaviour
{
	public NAItemsContainer NAItems = null;
	public RubyButton buyButton = null;
	public UILabel label = null;
	public UILabel comment = null;
	public UILabel butLabel = null;
	public GameObject rubyIcon = null;
	public GameObject rubyCount = null;

	/// <summary>
	/// myEntityState is the entity whose state or job continues after purchase; myEntity is the
	/// entity being bought. initRoom sets both, which onBuyClick reads as a room-slot purchase.
	/// </summary>
	private EntityBase myEntityState = null;
	private EntityBase myEntity = null;
	private QuestType myQuest = null;
	/// <summary>
	/// Maps each missing item name to its shortfall; entries become the cells and are granted on
	/// purchase.
	/// </summary>
	private Dictionary<string, int> myItems = new Dictionary<string, int>();
	private int price;
	private string newState = "";
	private EntityTypes upType = EntityTypes.NONE;
	private closedTerrain myTerrain = null;


	private string from = string.Empty;
	/// <summary>
	/// Running cost while an init collects items; prepare converts it and resets it to zero.
	/// </summary>
	private float tmpPrice = 0f;

	public static float coinPrice = 0.125f;
	private bool forTownShop = false;

	/// <summary>
	/// toTownShop true sends the quest to the town shop on purchase; false sends it to the car.
	/// </summary>
	public void init(QuestType quest, bool toTownShop)
	{
		// The window object is reused, so clear runs first; a target left from an earlier purchase
		// would otherwise steer onBuyClick.
		clear();
		forTownShop = toTownShop;
		myQuest = quest;
		label.text = Language.GetValue("NAWINDOW");
		butLabel.text = Language.GetValue("NAWBUTTON");
		comment.text = Language.GetValue("RUBY_TRADE");
		from = "Quest";

		foreach (var item in quest.requiredItems)
		{
			// Only positive shortfalls are offered; Dictionary.Add throws if one item name is
			// listed twice with a shortfall.
			int missing = item.count - PlayerItems.itemCount(item.itemName);
			if (missing > 0)
			{
				myItems.Add(item.itemName, missing);

				// A non-positive table price counts as 1. Example: price 4, shortfall 3 gives
				// 4*3*0.125 = 1.5; two such items sum to 3.0, a price of 3 rubies.
				float pr = QuestTable.ItemPrice(item.itemName);
				pr = (pr > 0f ? pr : 1f) * missing * coinPrice;
				tmpPrice += pr > 0f ? pr : 1f;
			}
		}

		prepare();
	}

	public void init(ItemPrice[] pItems, EntityBase pEntity, string pState)
	{
		from = "Monetization - Insufficient Resource Purchase";

		clear();
		myEntityState = pEntity;
		newState = pState;
		label.text = Language.GetValue("NAWINDOW");
		butLabel.text = Language.GetValue("NAWBUTTON");

		// The Chest test must precede the general TREE test, or a chest would get the tools text.
		if (pEntity.WhoAmI == EntityTypes.GARDENBED)
			comment.text = Language.GetValue("RUBY_SEEDS");
		else if (pEntity.WhoAmI == EntityTypes.ANIMAL)
			comment.text = Language.GetValue("RUBY_FEED");
		else if (pEntity.WhoAmI == EntityTypes.TREE && pEntity.name == "Chest")
			comment.text = Language.GetValue("RUBY_KEY");
		else if (pEntity.WhoAmI == EntityTypes.TREE || pEntity.WhoAmI == EntityTypes.DEADPLANT)
			comment.text = Language.GetValue("RUBY_TOOLS");
		else if (pEntity.WhoAmI == EntityTypes.BUILDING)
			comment.text = Language.GetValue("RUBY_BUILD");
		else comment.text = Language.GetValue("RUBY_CRAFT");

		foreach (var it in pItems)
		{
			int missing = it.count - PlayerItems.itemCount(it.typeName);
			if (missing > 0)
			{
				myItems.Add(it.typeName, missing);

				float pr = QuestTable.ItemPrice(it.typeName);
				pr = (pr > 0f ? pr : 1f)*missing*coinPrice;
				tmpPrice += pr > 0f ? pr : 1f;
				
			}
		}
		prepare();
	}

	public void init(EntityTypes pEntityType)
	{
		clear();
		upType = pEntityType;
		label.text = Language.GetValue("NAWINDOW");
		butLabel.text = Language.GetValue("NAWBUTTON");
		comment.text = Language.GetValue("RUBY_BUILD");

		from = "Gameplay - Storage upgrade";

		// Only STORAGE collects materials; for other types myItems stays empty and prepare falls
		// back to a price of 1.
		if (pEntityType == EntityTypes.STORAGE)
		{
			foreach (var it in EntityStorage.instance.needMaterials)
			{
				int missing = it.count - PlayerItems.itemCount(it.typeName);
				if (missing > 0)
				{
					myItems.Add(it.typeName, missing);

					float pr = QuestTable.ItemPrice(it.typeName);
					pr = (pr > 0f ? pr : 1f) * missing * coinPrice;
					tmpPrice += pr > 0f ? pr : 1f;
				}
			}
		}

		prepare();
	}

	public void init(EntityBase ent)
	{
		from = "Gameplay - Buy";

		clear();
		myEntity = ent;
		label.text = Language.GetValue("NAWINDOW");
		butLabel.text = Language.GetValue("NAWBUTTON");
		comment.text = Language.GetValue("RUBY_BUY");

		// The whole coin shortfall becomes the single cell, plus one extra ruby: needing 100 coins
		// with 20 in hand gives 80 missing and 80*0.125+1 = 11 rubies.
		int missing = ent.shopItem.priceVal - PlayerItems.itemCount("coin");
		myItems.Add("coin", missing);
		tmpPrice = missing*coinPrice + 1f;
		
		prepare();
	}

	public void initRoom(EntityBase ent, EntityBase dockState)
	{
		from = "Monetization - Additional Room Purchase";

		clear();
		myEntity = ent;
		myEntityState = dockState;
		
		label.text = Language.GetValue("NAROOM");
		butLabel.text = Language.GetValue("ROOMBUTTON");
		
		if (ent.name == "sheep")
			comment.text = Language.GetValue("RUBY_ROOM_2", Language.GetValue("SHEEPFOLD").ToLower());
		else comment.text = Language.GetValue("RUBY_ROOM_1", Language.GetValue(dockState.name).ToLower());

		int missing = ent.shopItem.priceVal - PlayerItems.itemCount("coin");
        myItems.Add("coin", missing);

        // prepare is skipped here: one cell shows the next slot number against StackSlotMax, and
        // price grows by 10 per slot past stackSlotBase, so base 2 with 3 available costs
        // (3+1-2)*10 = 20.
        NAItems.numItems = 1;
        var cells = NAItems.getItems();
        cells[0].init(ent.name, Language.GetValue("ROOM_COUNT", (dockState.stackSlotAvail + 1).ToString(), dockState.StackSlotMax.ToString()));

        price = (dockState.stackSlotAvail + 1 - dockState.stackSlotBase) * 10;
        buyButton.init("", price, price);
        // Removing before adding keeps one subscription even though each init wires the handler
        // again; otherwise one click would run the purchase once per earlier init.
        buyButton.ClickEvent -= onBuyClick;
        buyButton.ClickEvent += onBuyClick;
	}

	public void init(closedTerrain pTerr)
	{
		from = "Gameplay - Zone Unlocked";

		clear();
		myTerrain = pTerr;

		label.text = Language.GetValue("NAWINDOW");
		butLabel.text = Language.GetValue("NAWBUTTON");
		comment.text = Language.GetValue("RUBY_LAND");

		foreach (var it in myTerrain.price)
		{
			int missing = it.count - PlayerItems.itemCount(it.typeName);
			if (missing > 0)
			{
				myItems.Add(it.typeName, missing);

				float pr = QuestTable.ItemPrice(it.typeName);
				pr = (pr > 0f ? pr : 1f) * missing * coinPrice;
				tmpPrice += pr > 0f ? pr : 1f;
			}
		}

		prepare();
	}

	private void clear()
	{
		tmpPrice = 0f;
		myEntityState = null;
		myItems.Clear();
		price = 0;
		myQuest = null;
		newState = "";
		myEntity = null;
		myTerrain = null;
		upType = EntityTypes.NONE;
	}
	private void prepare()
	{
		// The sum is truncated and raised to at least 1: 1.5 becomes 1, 0 becomes 1, 3.9 becomes
		// 3.
		price = (int)tmpPrice;
		price = (price <= 0 ? 1 : price);
		tmpPrice = 0f;

		NAItems.numItems = myItems.Count;
		List<NAItem> cells = NAItems.getItems();

		int i = 0;
		foreach (var it in myItems)
		{
			if (cells.Count > i)
				cells[i].init(it.Key, it.Value);
			i++;
		}

		buyButton.init("", price, price);
		buyButton.ClickEvent -= onBuyClick;
		buyButton.ClickEvent += onBuyClick;
	}


	private void onBuyClick()
	{
		int playerRubies = PlayerItems.itemCount("ruby");
		if (playerRubies >= price)
		{
			GameObject place = null;

			// place stays null when no target matches, and the logging then throws, which the
			// catch handles.
			if (myEntityState != null)
				place = myEntityState.gameObject;
			else if (myEntity != null)
				place = myEntity.gameObject;
			else if (myQuest != null && forTownShop)
				place = TownShop.instance.getShop();
			else if (myQuest != null && !forTownShop)
				place = GUID.instance.Car.gameObject;
			else if (upType == EntityTypes.STORAGE)
				place = EntityStorage.instance.gameObject;

			foreach (var item in myItems)
			{
				// Each item's ruby share is recomputed for logging only, floored at 1; two events
				// are logged per item, one general and one naming the item.
				float pr = QuestTable.ItemPrice(item.Key);
				pr = (pr > 0f ? pr : 1f) * item.Value * coinPrice;

				try
				{
					MimeniaFlurry.log("Monetization - Insufficient Resource Purchase", MimeniaFlurry.str("Building ID", place.name) +
						MimeniaFlurry.num("Rubies", (int)(pr < 1f ? 1f : pr)) +
						MimeniaFlurry.str("Resource ID", item.Key) +
						MimeniaFlurry.num("Count", item.Value) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime()
						);

					MimeniaFlurry.log("Monetization - Insufficient Resource Purchase" + " - " + item.Key,
						MimeniaFlurry.str("Building ID", place.name) +
						MimeniaFlurry.num("Rubies", (int)(pr < 1f ? 1f : pr)) +
						MimeniaFlurry.num("Count", item.Value) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime()
						);
				}
				catch
				{
					Debug.LogError("Error log NAW");
				}
			}




			// Rubies go before items are granted. Items are granted unless both entity fields are
			// set, so a room purchase grants no coins.
			PlayerItems.RemoveItem("ruby", price, place, "notEnought");
			if (myEntity == null || myEntityState == null)
			{
				foreach (var item in myItems)
				{
					PlayerItems.AddItem(item.Key, item.Value, null, false, false);
				}
			}

			Control.instance.closeAllInterfaces();
            // A car quest paid for while the car is not IDLE matches no branch below, so the items
            // stay granted and the interfaces close without sending it.
            if (myQuest != null && !forTownShop && GUID.instance.Car.carState == carStateEnum.IDLE)
            {
                GUID.instance.doSendCar(myQuest);
                myQuest = null;
                GUID.instance.closeNAW();
            }
            else if (myQuest != null && forTownShop)
            {
                TownShop.instance.doIt(myQuest);
                myQuest = null;
                GUID.instance.closeNAW();
            }
			else if (myEntityState != null && newState != "")
			{
				// QUEST sets the same confirmed flag LastSeed.onConfirm sets, then runs the quest
				// on EntityMOB or, failing that, EntityTourist.
				if (newState == "QUEST")
				{
					LastSeed.confirmed = true;
					if (myEntityState.gameObject.GetComponent<EntityMOB>() != null)
						myEntityState.gameObject.GetComponent<EntityMOB>().execQuest();
					else
						myEntityState.gameObject.GetComponent<EntityTourist>().execQuest();
				}
				else if (myEntityState.WhoAmI == EntityTypes.TREE || myEntityState.WhoAmI == EntityTypes.DEADPLANT)
				{
					// Harvest happens only when the tree or dead plant is ready for a field drop.
					if (myEntityState.IsReadyForDrop(DropType.FIELD))
						myEntityState.harvest();
				}
				else if (myEntityState.WhoAmI == EntityTypes.MINE)
				{
					RepairWindow.instance.repair();
				}
				else if (myEntityState.WhoAmI == EntityTypes.BUILDING)
				{
					Sections.changed = true;
					Traning.changeState(EnableAction.NA_BUY);
					// The building pays the required items of the new state, then switches to it.
					PlayerItems.pay(myEntityState.GetStateByName(newState).requiredItems, myEntityState.gameObject);
					myEntityState.ChangeState(newState);
				}
				else
				{
					// confirmed is false for a garden bed and true for every other type before the
					// job is set.
					LastSeed.confirmed = !(myEntityState.WhoAmI == EntityTypes.GARDENBED);

					myEntityState.setJob(newState);
				}

				myEntityState = null;
				GUID.instance.closeNAW();
			}
			else if (myEntity != null && myEntityState != null)
			{
				try
				{
					MimeniaFlurry.log("Monetization - Additional Room Purchase",
						MimeniaFlurry.str("Building ID", myEntityState.name) +
						MimeniaFlurry.num("Slot ID", myEntityState.stackSlotAvail + 1) +
						MimeniaFlurry.num("Rubies", buyButton.count) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime()
						);

					MimeniaFlurry.log("Monetization - Additional Room Purchase" + " - " + myEntityState.name,
						MimeniaFlurry.num("Slot ID", myEntityState.stackSlotAvail + 1) +
						MimeniaFlurry.num("Rubies", buyButton.count) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime()
						);
				}
				catch
				{
					Debug.LogError("Error log why buy add slot for animals");
				}
				// The slot is added after logging, so the logged Slot ID is the new slot's number;
				// then the pending placement is confirmed.
				myEntityState.stackSlotAvail++;
				ControlMoveTarget.OnConfirmButton();
				myEntity = null;
				myEntityState = null;
				GUID.instance.closeNAW();
			}
			else if (myEntity != null)
			{
				ControlMoveTarget.OnConfirmButton();
				myEntity = null;
				GUID.instance.closeNAW();
			}
			else if (upType == EntityTypes.STORAGE)
			{
				EntityStorage.instance.upGrade();
				upType = EntityTypes.NONE;
				GUID.instance.closeNAW();
			}
			else if (myTerrain != null)
			{
				myTerrain.buy();
				myTerrain = null;
				GUID.instance.closeNAW();
			}
		}
		else
		{
			// Without enough rubies a pending purchase is cancelled and the shortfall prompt
			// opens: price 11 with 4 rubies asks for 7.
			if (myEntity)
			{
				ControlMoveTarget.OnCancelButton();
				myEntity = null;
			}
			GUID.instance.closeNAW();
			StartCoroutine(GUID.instance.notEnoughtDelay("ruby", price - playerRubies, from));
		}
	}

	public bool visible
	{
		get { return true; }
		set
		{
			var showHideAnimation = GetComponent<ShowHideTweener>();
			if (!value)
			{
				// Hiding while an entity is being bought cancels its placement, so closing by any
				// route acts as refusing.
				if (myEntity)
				{
					ControlMoveTarget.OnCancelButton();
					myEntity = null;
				}
				
				if (showHideAnimation)
				{
					showHideAnimation.Hide();
				}
				else
				{
					OnHide();
				}
			}
			else
			{
				NGUITools.SetActive(gameObject, true);
				if (showHideAnimation) showHideAnimation.Show();
			}
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// Ends a hide, called directly or through the tweener's SendMessage: deactivates the window
	/// and re-enables Control.
	/// </summary>
	void OnHide()
	{
		NGUITools.SetActive(gameObject, false);
		Control.Enable();
	}
}
