/*
 * Runs a scripted tutorial as a state machine over TranStateNums, with all of its state held in
 * static fields. The private state setter does the main work: each assignment saves the step to
 * Player.instance.tutstep and resets the targets. It then shows the tutorial window with text
 * keyed by the state's name and runs that state's setup, which may move the camera, play the guide
 * arrow, grant items or jump straight to another state. Game code reports player actions through
 * changeState, which picks the next state, and asks isEnabled whether an action is allowed at the
 * current step. Resume maps a saved step to a checkpoint at load, and AtPositionEvent plays the
 * arrow once the camera reaches a target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Traning
{
	/// <summary>
	/// Backing value of the state property; other code in this class reads and writes it through
	/// that property, so each change runs the setter's side effects.
	/// </summary>
	private static TranStateNums mCurState;

	/// <summary>
	/// Object the current step points at. It is cleared on each state change, and ENTITY_GET_TARGET
	/// in changeState accepts a click on it. Steps that scan several entities leave it on the last
	/// match found.
	/// </summary>
	public static GameObject targetObject;

	/// <summary>
	/// Public view of the active flag. The state setter sets it true on every change and false only
	/// when NONE is entered. While it is false, isEnabled allows everything and changeState only
	/// checks for the level 5 and level 11 starts.
	/// </summary>
	public static bool Active
	{
		get
		{
			return Traning.active;
		}
		set
		{
			Traning.active = value;
		}
	}

	/// <summary>
	/// Tells whether a UI or world action may happen at the current step. Outside the tutorial
	/// every action is allowed. Inside it, any action without a case below is refused, because
	/// result starts false. pName narrows some cases to one item, page or mob name, compared
	/// exactly, so case matters.
	/// </summary>
	public static bool isEnabled(EnableAction pAction, string pName = "")
	{
		if (!Traning.active)
		{
			return true;
		}
		bool result = false;
		// Each case allows the action only in the listed states; the rest of the tutorial blocks
		// it.
		switch (pAction)
		{
		case EnableAction.FRIENDS_OPEN:
			if (Traning.state == TranStateNums.HIREJAMES_4)
			{
				result = true;
			}
			break;
		case EnableAction.HIDDEN_GEN:
			result = (Traning.state == TranStateNums.HOB_1);
			break;
		case EnableAction.HIDDEN_HELP:
			result = (Traning.state == TranStateNums.HOB_4);
			break;
		case EnableAction.HIDDEN_HIT:
			// Hidden-object hits are allowed in HOB_2 through HOB_4, while generating them is
			// allowed only in HOB_1.
			result = (Traning.state == TranStateNums.HOB_2 || Traning.state == TranStateNums.HOB_3 || Traning.state == TranStateNums.HOB_4);
			break;
		case EnableAction.COST_BOOST_PRICE:
			// Paid boosting is refused only in the two bake boost steps, BAKE_1A and BAKE_1B, and
			// allowed in every other state.
			result = (Traning.state != TranStateNums.BAKE_1A && Traning.state != TranStateNums.BAKE_1B);
			break;
		case EnableAction.FACTORY_ADD:
			// Adding to a production queue is allowed only in the steps where the arrow leads the
			// player to drag a seed or product, including their FAIL retries.
			result = (Traning.state == TranStateNums.HARVEST_2 || Traning.state == TranStateNums.HARVEST_FAIL || Traning.state == TranStateNums.PLANTSEED_1 || Traning.state == TranStateNums.PLANTSEED_2 || Traning.state == TranStateNums.PLANTSEED_3 || Traning.state == TranStateNums.PLANTSEED_FAIL || Traning.state == TranStateNums.BAKE_3 || Traning.state == TranStateNums.PET_2 || Traning.state == TranStateNums.PET_FAIL || Traning.state == TranStateNums.FEED_2 || Traning.state == TranStateNums.FEED_FAIL || Traning.state == TranStateNums.TREE_3 || Traning.state == TranStateNums.MAKEFOOD_2);
			break;
		case EnableAction.SHOP_OPEN:
			if (Traning.state == TranStateNums.BUILD_1 || Traning.state == TranStateNums.BUILD_2 || Traning.state == TranStateNums.PETBUY_1 || Traning.state == TranStateNums.PETBUY_2)
			{
				result = true;
			}
			break;
		// This is the inverse of SHOP_OPEN: the shop can be closed in every state except the four
		// shop steps, so the player stays in the shop while being led through it.
		case EnableAction.SHOP_CLOSE:
			if (Traning.state == TranStateNums.BUILD_1 || Traning.state == TranStateNums.BUILD_2 || Traning.state == TranStateNums.PETBUY_1 || Traning.state == TranStateNums.PETBUY_2)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			break;
		case EnableAction.MOB_QUEST_OPEN:
			if (Traning.state == TranStateNums.MOB_3 || Traning.state == TranStateNums.MOB_4)
			{
				result = true;
			}
			break;
		case EnableAction.SHOP_BUY:
			// Only two purchases pass: a chicken in PETBUY_3 or a food_processor in BUILD_3. For
			// example, buying "chicken" during BUILD_3 is refused.
			if ((Traning.state == TranStateNums.PETBUY_3 && pName == "chicken") || (Traning.state == TranStateNums.BUILD_3 && pName == "food_processor"))
			{
				result = true;
			}
			break;
		case EnableAction.SHOP_PAGE_SWITCH:
			// Page names are upper case here, matching Shop.currentPage as compared in
			// changeState.
			if ((Traning.state == TranStateNums.PETBUY_2 && pName == "ANIMAL") || (Traning.state == TranStateNums.BUILD_2 && pName == "CRAFT"))
			{
				result = true;
			}
			break;
		case EnableAction.REPAIR_CLOSE:
			result = (Traning.state == TranStateNums.WATCH_2);
			break;
		case EnableAction.TOWNSHOP_SELL:
			result = (Traning.state == TranStateNums.TRADESHOP_3);
			break;
		case EnableAction.TOWNSHOP_ADD:
			result = (Traning.state == TranStateNums.TRADESHOP_2 && pName == "batton");
			break;
		case EnableAction.MOB_FOLLOW:
			result = ((Traning.state == TranStateNums.MOB_2 || Traning.state == TranStateNums.MOB_3) && pName == "teacher");
			break;
		case EnableAction.SETTINGS_OPEN:
			// Settings open only when no window is open, checked through Control at any step.
			result = !Control.instance.anyWindowOpened(false);
			break;
		case EnableAction.CAR_DESK_SWITCH:
			result = true;
			break;
		case EnableAction.ENTITY_BOOST:
			// Boosting an entity is allowed only in BAKE_1B, where changeState turns the boost
			// into BAKE_1C.
			result = (Traning.state == TranStateNums.BAKE_1B);
			break;
		}
		return result;
	}

	/// <summary>
	/// Picks where to restart the tutorial from the saved Player.instance.tutstep when the game
	/// loads. The saved number is compared with fixed thresholds in order, so each range maps to
	/// the first state of its section. Some ranges also check the level or the state of entities in
	/// the scene. Example: a saved 12 is not below 11 but is below 13, so loadState becomes BAKE_2.
	/// </summary>
	public static void Resume()
	{
		TranStateNums savedStep = (TranStateNums)Player.instance.tutstep;
		// The face is set before any state is entered, because the TRANLOAD state used for most
		// checkpoints sets no face itself.
		GUID.instance.traningWindow.faceInit("granny");
		// FAIL states are matched by name beside each range test, so a save taken during a retry
		// goes back to the start of its section.
		if ((int)savedStep < 4 || savedStep == TranStateNums.HARVEST_FAIL)
		{
			Traning.loadState = TranStateNums.HELLO;
		}
		else if ((int)savedStep < 7 || savedStep == TranStateNums.PLANTSEED_FAIL)
		{
			Traning.loadState = TranStateNums.PLANTSEED_1;
		}
		else if ((int)savedStep < 11)
		{
			Traning.loadState = TranStateNums.BAKE_1A;
		}
		else if ((int)savedStep < 13)
		{
			Traning.loadState = TranStateNums.BAKE_2;
		}
		else if ((int)savedStep < 17)
		{
			// In this range the level decides: at level 1 the restart is LEVELUP_1, at any other
			// level MOB_1.
			if (Player.instance.level == 1)
			{
				Traning.loadState = TranStateNums.LEVELUP_1;
			}
			else
			{
				Traning.loadState = TranStateNums.MOB_1;
			}
		}
		else if ((int)savedStep < 19)
		{
			Traning.loadState = TranStateNums.MOB_3;
		}
		else if ((int)savedStep < 22 || savedStep == TranStateNums.PET_FAIL)
		{
			Traning.loadState = TranStateNums.PET_1;
		}
		else if ((int)savedStep < 26)
		{
			Traning.loadState = TranStateNums.PETBUY_1;
		}
		else if ((int)savedStep < 29 || savedStep == TranStateNums.FEED_FAIL)
		{
			Traning.loadState = TranStateNums.FEED_1;
		}
		else if ((int)savedStep < 37)
		{
			Traning.loadState = TranStateNums.BUILD_1;
		}
		else if ((int)savedStep < 40)
		{
			// Looks for any factory under PlayerEntities in the "build" state, and the loop stops
			// at the first one. A build in progress resumes at BOOST_1; otherwise level 3 gives
			// LEVELUP_3 and any other level gives END_FIRST_TRANING.
			EntityFactory[] factories = PlayerEntities.instance.GetComponentsInChildren<EntityFactory>();
			bool factoryBuilding = false;
			int i = 0;
			while (i < factories.Length)
			{
				EntityFactory entityFactory = factories[i];
				if (entityFactory.currentState.name == "build")
				{
					factoryBuilding = true;
					break;
				}
				else
				{
					i++;
				}
			}
			if (factoryBuilding)
			{
				Traning.loadState = TranStateNums.BOOST_1;
			}
			else if (Player.instance.level == 3)
			{
				Traning.loadState = TranStateNums.LEVELUP_3;
			}
			else
			{
				Traning.loadState = TranStateNums.END_FIRST_TRANING;
			}
		}
		else if ((int)savedStep < 50)
		{
			Traning.loadState = TranStateNums.END_FIRST_TRANING;
		}
		else if ((int)savedStep < 56)
		{
			Traning.loadState = TranStateNums.HELLO_2;
		}
		else if ((int)savedStep < 59)
		{
			Traning.loadState = TranStateNums.REPAIR_1;
		}
		else if ((int)savedStep < 61)
		{
			// Finds the shop named baker_shop, ignoring case. If it is still in "repair", the
			// restart is REPAIR_3, otherwise HIREJAMES_1. If no such shop is found, the flag stays
			// false.
			EntityShop[] shops = Scene.instance.GetComponentsInChildren<EntityShop>();
			bool bakerShopInRepair = false;
			for (int j = 0; j < shops.Length; j++)
			{
				EntityShop entityShop = shops[j];
				if (entityShop.name.ToLower() == "baker_shop")
				{
					bakerShopInRepair = (entityShop.currentState.name == "repair");
					break;
				}
			}
			if (bakerShopInRepair)
			{
				Traning.loadState = TranStateNums.REPAIR_3;
			}
			else
			{
				Traning.loadState = TranStateNums.HIREJAMES_1;
			}
		}
		else if ((int)savedStep < 66)
		{
			Traning.loadState = TranStateNums.HIREJAMES_1;
		}
		else
		{
			// Any saved step of 66 or more ends the tutorial with NONE.
			Traning.loadState = TranStateNums.NONE;
		}
		// Only these four checkpoints are entered at once. Every other one goes through TRANLOAD,
		// which waits for the player's OK; TRANING_OK in changeState then sets state to loadState.
		// TRANLOAD does not overwrite tutstep, so a saved 12 stays 12 until OK enters BAKE_2.
		if (Traning.loadState == TranStateNums.HELLO || Traning.loadState == TranStateNums.HELLO_2 || Traning.loadState == TranStateNums.END_FIRST_TRANING || Traning.loadState == TranStateNums.NONE)
		{
			Traning.state = Traning.loadState;
		}
		else
		{
			Traning.state = TranStateNums.TRANLOAD;
		}
	}

	/// <summary>
	/// Sets up the farm for the first step. The first two beds get wheat and the rest corn, and
	/// every animal becomes a chicken. TimerEnd finishes each timer, so everything is ready to
	/// collect. What is ready already (a farm resumed at this step) is left as it is: leaving a
	/// ready state pays out its drops.
	/// </summary>
	private static void FarmOnStart()
	{
		List<EntityGardenBed> entities = PlayerEntities.GetEntities<EntityGardenBed>(EntityTypes.GARDENBED, string.Empty);
		for (int i = 0; i < entities.Count; i++)
		{
			// A ready bed is skipped but still uses up its index, so if bed 0 is ready, only bed 1
			// gets wheat.
			if (entities[i].ActionState() == PlaintState.READY)
			{
				continue;
			}
			if (i < 2)
			{
				entities[i].ChangeState("wheat");
			}
			else
			{
				entities[i].ChangeState("corn");
			}
			entities[i].TimerEnd();
		}
		List<EntityAnimal> animals = PlayerEntities.GetEntities<EntityAnimal>(EntityTypes.ANIMAL, string.Empty);
		using (List<EntityAnimal>.Enumerator enumerator = animals.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				EntityAnimal entityAnimal = enumerator.Current;
				if (entityAnimal.ActionState() == PlaintState.READY)
				{
					continue;
				}
				entityAnimal.ChangeState("chicken");
				entityAnimal.TimerEnd();
			}
		}
	}

	/// <summary>
	/// Current tutorial step. Reading it returns mCurState. Writing it performs all the work of
	/// entering a step, so assigning the same value again re-runs its setup; MENU_LEAVE_EMPTY uses
	/// this for TREE_3.
	/// </summary>
	private static TranStateNums state
	{
		get
		{
			return Traning.mCurState;
		}
		set
		{
			// The new value is stored first, so redirects and nested reads below see the new step.
			Traning.mCurState = value;
			// TRANLOAD is a waiting screen, not a step, so it is never saved and the saved number
			// stays the step to resume from.
			if (Traning.mCurState != TranStateNums.TRANLOAD)
			{
				Player.instance.tutstep = (int)Traning.mCurState;
			}
			Traning.active = true;
			// Targets start empty on every change, and each case that needs a target sets it again
			// below.
			Traning.targetEs = null;
			Traning.targetObject = null;
			GUID.instance.traningWindow.visible = true;
			// Collects the screen points of the arrow path that the cases below hand to
			// TArrow.PlayAnim.
			List<Vector3> list = new List<Vector3>();
			// The window text comes from the localization table under the state's enum name, for
			// example the key "BAKE_2".
			GUID.instance.traningWindow.UItext.text = Language.GetValue(Traning.mCurState.ToString(), string.Empty, string.Empty);
			GUID.instance.traningWindow.UIbuttonText.text = Language.GetValue("LVL_CLOSE", string.Empty, string.Empty);
			switch (Traning.mCurState)
			{
			// Leaving the tutorial hides the window and arrow, enables input, clears active, and
			// brings back the quest list and the background elements.
			case TranStateNums.NONE:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				Control.Enable();
				Traning.active = false;
				GUID.instance.facedQList.gameObject.SetActive(true);
				GUID.instance.facedQList.init();
				bgFill.enableEl();
				break;
			// This is the loading screen that Resume shows. It shows the button label so the
			// player can confirm, after which loadState is entered.
			case TranStateNums.TRANLOAD:
				GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);
				GUID.instance.facedQList.gameObject.SetActive(false);
				break;
			case TranStateNums.HELLO:
				GUID.instance.traningWindow.faceInit("granny");
				GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);
				Quests.quests.Clear();
				DeskBuilding.instance.check();
				GUID.instance.facedQList.gameObject.SetActive(false);
				Traning.FarmOnStart();
				break;
			case TranStateNums.LEVELUP_1:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				// Each LEVELUP step hides the window and grants PlayerExperience.tillLevelUp
				// experience. LEVELUP_HIDE in changeState then moves on to the next state by
				// number.
				PlayerItems.AddItem("experience", PlayerExperience.tillLevelUp, null, false, true);
				break;
			case TranStateNums.LEVELUP_2:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				PlayerItems.AddItem("experience", PlayerExperience.tillLevelUp, null, false, true);
				break;
			case TranStateNums.LEVELUP_3:
				GUID.instance.traningWindow.visible = false;
				TArrow.visible = false;
				PlayerItems.AddItem("experience", PlayerExperience.tillLevelUp, null, false, true);
				break;
			case TranStateNums.HARVEST_1:
			{
				// Counts sown beds whose timer is below 1 and points at the last one found. The
				// count becomes callNedded, so HARVEST_2 lasts until each of them is reaped. If
				// there are none, targetObject stays null and no camera move or arrow starts.
				List<EntityGardenBed> entities = PlayerEntities.GetEntities<EntityGardenBed>(EntityTypes.GARDENBED, string.Empty);
				int ripeBeds = 0;
				using (List<EntityGardenBed>.Enumerator enumerator = entities.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						EntityGardenBed entityGardenBed = enumerator.Current;
						if (entityGardenBed.currentState.plaintState == PlaintState.SOW && entityGardenBed.currentTimer < 1L)
						{
							Traning.targetObject = entityGardenBed.gameObject;
							ripeBeds++;
						}
					}
				}
				if (Traning.targetObject)
				{
					TArrow.waitFlag = true;
					// AtPositionEvent is subscribed before SetTarget so it fires when the camera
					// arrives. With waitFlag set, it then draws the arrow over the target and
					// unsubscribes itself.
					IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
					IsoCameraMove.SetTarget(Traning.targetObject, false, false);
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				// The counter restarts at each section start, and changeState increments it once
				// per matching action.
				Traning.callCounter = 0;
				Traning.callNedded = ripeBeds;
				break;
			}
			case TranStateNums.HARVEST_2:
			{
				// The arrow path is every bed's screen point followed by seed slot (1,1);
				// reversing it makes the path start at the slot. For beds A, B and C, the list [A,
				// B, C, slot] becomes [slot, C, B, A].
				EntityGardenBed[] beds = PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>();
				for (int i = 0; i < beds.Length; i++)
				{
					EntityGardenBed bed = beds[i];
					list.Add(TArrow.ConvertCoord(bed.gameObject.transform.position));
				}
				list.Add(TArrow.GetSeedCoord(1, 1));
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.HARVEST_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.HARVEST_FAIL:
			{
				// A FAIL step is entered when the seed menu closes with nothing done. If at least
				// one bed was already reaped, the section counts as finished and jumps to
				// HARVEST_3. The return skips the rest of this setter, since the nested assignment
				// has already run in full, logging included.
				if (Traning.callCounter > 0)
				{
					Traning.state = TranStateNums.HARVEST_3;
					return;
				}
				list.Clear();
				TArrow.StopAllAnims();
				Control.instance.closeAllInterfaces();
				// Otherwise the arrow is rebuilt over sown beds only, and the menu of the first
				// such bed is opened again so the player can retry.
				bool firstBed = true;
				EntityGardenBed[] beds = PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>();
				for (int j = 0; j < beds.Length; j++)
				{
					EntityGardenBed bed = beds[j];
					if (bed.currentState.plaintState == PlaintState.SOW)
					{
						list.Add(TArrow.ConvertCoord(bed.gameObject.transform.position));
						if (firstBed)
						{
							Control.instance.ChangeCurrentTarget(bed.gameObject);
							bed.ShowMenu();
							firstBed = false;
						}
					}
				}
				list.Add(TArrow.GetSeedCoord(1, 1));
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.PLANTSEED_1:
			{
				// Counts beds not in SOW and points at the last one found. The count is the number
				// of ENTITY_PLANT calls that PLANTSEED_2 waits for.
				int unsownBeds = 0;
				EntityGardenBed[] beds = PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>();
				for (int k = 0; k < beds.Length; k++)
				{
					EntityGardenBed bed = beds[k];
					if (bed.currentState.plaintState != PlaintState.SOW)
					{
						Traning.targetObject = bed.gameObject;
						unsownBeds++;
					}
				}
				if (Traning.targetObject)
				{
					TArrow.waitFlag = true;
					IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
					IsoCameraMove.SetTarget(Traning.targetObject, false, false);
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				Traning.callCounter = 0;
				Traning.callNedded = unsownBeds;
				break;
			}
			case TranStateNums.PLANTSEED_2:
			{
				EntityGardenBed[] beds = PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>();
				for (int l = 0; l < beds.Length; l++)
				{
					EntityGardenBed bed = beds[l];
					list.Add(TArrow.ConvertCoord(bed.gameObject.transform.position));
				}
				// The path has the same shape as in HARVEST_2 but starts at seed slot (3,1).
				list.Add(TArrow.GetSeedCoord(3, 1));
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.PLANTSEED_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.PLANTSEED_FAIL:
			{
				// Uses the same retry rule as HARVEST_FAIL: any planting already done finishes the
				// section at PLANTSEED_3; otherwise the menu reopens on the first unsown bed.
				if (Traning.callCounter > 0)
				{
					Traning.state = TranStateNums.PLANTSEED_3;
					return;
				}
				list.Clear();
				TArrow.StopAllAnims();
				Control.instance.closeAllInterfaces();
				bool firstBed = true;
				EntityGardenBed[] beds = PlayerEntities.instance.GetComponentsInChildren<EntityGardenBed>();
				for (int m = 0; m < beds.Length; m++)
				{
					EntityGardenBed bed = beds[m];
					if (bed.currentState.plaintState != PlaintState.SOW)
					{
						list.Add(TArrow.ConvertCoord(bed.gameObject.transform.position));
						if (firstBed)
						{
							Control.instance.ChangeCurrentTarget(bed.gameObject);
							bed.ShowMenu();
							firstBed = false;
						}
					}
				}
				list.Add(TArrow.GetSeedCoord(3, 1));
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.BAKE_1A:
				// Uses the first entity named bakery. The camera aims at its textured object,
				// while targetObject is the entity's own object.
				Traning.targetEs = PlayerEntities.getEnteties("bakery", string.Empty, -1, 0f, 0f, false)[0];
				Traning.targetObject = Traning.targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				{
					EntityFactory entityFactory = Traning.targetEs.GetComponent<EntityFactory>();
					PlaintState plaintState = entityFactory.ActionState();
					// If the bakery is not already in GROW, a batton job is started, so BAKE_1B
					// has a running job to boost.
					if (plaintState != PlaintState.GROW)
					{
						Debug.Log("===== bakery state = " + plaintState.ToString());
						entityFactory.setJob("batton");
					}
					break;
				}
			case TranStateNums.BAKE_1B:
				list.Clear();
				// Points at the task menu's ruby icon. A boost, or a drop from the bakery, then
				// moves the step to BAKE_1C.
				list.Add(TArrow.ConvertGUICoord(Control.instance.taskMenu.rubyIcon.gameObject.transform.position));
				TArrow.PlayAnim(list, true);
				break;
			case TranStateNums.BAKE_1C:
				// Adds 3 wheat when fewer than 3 are held, so the next bake has ingredients.
				if (PlayerItems.itemCount("wheat") < 3)
				{
					PlayerItems.AddItem("wheat", 3, null, false, true);
				}
				Control.instance.closeAllInterfaces();
				Traning.targetEs = PlayerEntities.getEnteties("bakery", string.Empty, -1, 0f, 0f, false)[0];
				// An idle bakery with an empty table skips the camera and arrow set-up here and goes
				// on to BAKE_2; one with entries on its table is shown, for them to be picked up.
				if (Traning.targetEs.currentState.name == "idle")
				{
					if ((Traning.targetEs as EntityFactory).table.Count < 1)
					{
						Traning.state = TranStateNums.BAKE_2;
						return;
					}
				}
				Traning.targetObject = Traning.targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BAKE_2:
				Control.instance.closeAllInterfaces();
				Traning.targetEs = PlayerEntities.getEnteties("bakery", string.Empty, -1, 0f, 0f, false)[0];
				Traning.targetObject = Traning.targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				// Adds 2 wheat when fewer than 3 are held; for example, 1 wheat becomes 3.
				if (PlayerItems.itemCount("wheat") < 3)
				{
					PlayerItems.AddItem("wheat", 2, null, false, true);
				}
				break;
			case TranStateNums.BAKE_3:
				// A two-point path from seed slot (3,1) to a point 50 right and 500 up from it.
				// Leaving the menu with an action (MENU_LEAVE_ACTIVE) then moves to BAKE_4.
				list.Add(TArrow.GetSeedCoord(3, 1));
				list.Add(TArrow.GetSeedCoord(3, 1) + new Vector3(50f, 500f, 0f));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BAKE_4:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.MOB_1:
			{
				// Activates the teacher mob, places it at local position (1.5, 0, 6) and sends its
				// Pather toward the point named "two".
				Traning.targetEs = Mobs.getMob("teacher");
				Pather pather = Traning.targetEs.GetComponent<Pather>();
				Traning.targetEs.gameObject.SetActive(true);
				pather.moveTo("two");
				pather.reverseMoving = false;
				pather.waitTraining = false;
				pather.curPause = 0.01f;
				pather.transform.localPosition = new Vector3(1.5f, 0f, 6f);
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			}
			case TranStateNums.MOB_2:
				Traning.targetEs = Mobs.getMob("teacher");
				// If the teacher is already in "wait", the step goes straight to MOB_3. Otherwise
				// the camera follows the teacher until MOB_COME arrives.
				if (Traning.targetEs.currentState.name == "wait")
				{
					Traning.state = TranStateNums.MOB_3;
					return;
				}
				else
				{
					IsoCameraMove.follow(Traning.targetEs.gameObject);
					IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
					IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
					GUID.instance.traningWindow.Button.SetActive(false);
				}
				break;
			case TranStateNums.MOB_3:
				Traning.targetEs = Mobs.getMob("teacher");
				Traning.targetObject = Traning.targetEs.gameObject;
				// Puts the teacher into "wait" and rewrites its first required and drop entries in
				// place, so it asks for 1 batton and drops exactly 1 item. The arrow sits 50 above
				// the teacher through shift.
				Traning.targetEs.ChangeState("wait");
				Traning.targetEs.currentState.requiredItems[0].typeName = "batton";
				Traning.targetEs.currentState.requiredItems[0].count = 1;
				Traning.targetEs.currentState.dropItems[0].maxCount = 1;
				Traning.targetEs.currentState.dropItems[0].minCount = 1;
				TArrow.waitFlag = true;
				Traning.shift = new Vector3(0f, 50f, 0f);
				IsoCameraMove.follow(Traning.targetEs.gameObject);
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.MOB_4:
				GUID.instance.traningWindow.Button.SetActive(false);
				// Arrow on the quest window's sell button; MOB_SALE then moves to MOB_5. The
				// camera stops following the teacher.
				list.Add(TArrow.ConvertGUICoord(GUID.instance.questWindow.butSell.gameObject.transform.position));
				TArrow.PlayAnim(list, true);
				IsoCameraMove.follow(null);
				break;
			case TranStateNums.MOB_5:
				GUID.instance.traningWindow.faceInit("teacher");
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				IsoCameraMove.follow(null);
				break;
			case TranStateNums.PET_1:
			{
				// Counts animals already ready to collect, and PET_2 waits for that many
				// ENTITY_HARVEST calls. The camera goes to the first PADDOCK named coop, with the
				// arrow 250 above it.
				int readyAnimals = 0;
				EntityAnimal[] animals = PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>();
				for (int n = 0; n < animals.Length; n++)
				{
					EntityAnimal entityAnimal = animals[n];
					if (entityAnimal.currentState.plaintState == PlaintState.READY)
					{
						readyAnimals++;
					}
				}
				Traning.targetEs = PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK, "coop")[0];
				Traning.targetObject = Traning.targetEs.gameObject;
				IsoCameraMove.SetTarget(Traning.targetEs.gameObject, false, false);
				Traning.shift = new Vector3(0f, 250f, 0f);
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				GUID.instance.traningWindow.faceInit("granny");
				GUID.instance.traningWindow.Button.SetActive(false);
				Traning.callCounter = 0;
				Traning.callNedded = readyAnimals;
				break;
			}
			case TranStateNums.PET_2:
			{
				EntityAnimal[] animals = PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>();
				for (int i = 0; i < animals.Length; i++)
				{
					EntityAnimal entityAnimal = animals[i];
					if (entityAnimal.currentState.plaintState == PlaintState.READY)
					{
						list.Add(TArrow.ConvertCoord(entityAnimal.texturedObject.transform.position));
					}
				}
				// With fewer than two animals to collect, the path starts at slot (2,2); otherwise
				// it starts at (1,1). It then runs over the ready animals in reverse order.
				if (Traning.callNedded < 2)
				{
					list.Add(TArrow.GetSeedCoord(2, 2));
				}
				else
				{
					list.Add(TArrow.GetSeedCoord(1, 1));
				}
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.PET_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.PET_FAIL:
			{
				// Uses the same retry rule: one collection already done finishes the section at
				// PET_3; otherwise the arrow path is redrawn.
				if (Traning.callCounter > 0)
				{
					Traning.state = TranStateNums.PET_3;
					return;
				}
				EntityAnimal[] animals = PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>();
				for (int i = 0; i < animals.Length; i++)
				{
					EntityAnimal entityAnimal = animals[i];
					if (entityAnimal.currentState.plaintState == PlaintState.READY)
					{
						list.Add(TArrow.ConvertCoord(entityAnimal.gameObject.transform.position));
					}
				}
				if (Traning.callNedded < 2)
				{
					list.Add(TArrow.GetSeedCoord(2, 2));
				}
				else
				{
					list.Add(TArrow.GetSeedCoord(1, 1));
				}
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.PETBUY_1:
				// Arrow on the shop button, shifted 100 right; SHOP_OPEN then moves to PETBUY_2.
				list.Add(TArrow.ConvertGUICoord(GUID.instance.ShopButton.gameObject.transform.position) + new Vector3(100f, 0f, 0f));
				TArrow.PlayAnim(list, true);
				GUID.instance.traningWindow.Button.SetActive(false);
				Traning.targetEs = PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK, "coop")[0];
				list.Add(TArrow.ConvertCoord(Traning.targetEs.transform.position) + new Vector3(0f, 120f, 0f));
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				break;
			case TranStateNums.PETBUY_2:
			{
				// Finds the tab whose page is "animal", ignoring case. The arrow x is the screen
				// width in UI units (Screen.width times the first UIRoot's pixelSizeAdjustment)
				// minus DragButton.panelWidth, at the tab's height. If no tab matches, no arrow
				// plays.
				ShopTab[] tabs = Shop.instance.GetComponentsInChildren<ShopTab>();
				int i = 0;
				while (i < tabs.Length)
				{
					ShopTab shopTab = tabs[i];
					if (shopTab.pageName.ToLower() == "animal")
					{
						list.Add(new Vector3((float)Screen.width * UIRoot.list[0].pixelSizeAdjustment - DragButton.panelWidth, TArrow.ConvertGUICoord(shopTab.gameObject.transform.position).y, 0f));
						TArrow.PlayAnim(list, true);
						break;
					}
					else
					{
						i++;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.PETBUY_3:
			{
				// A path from the first shop item whose count label is visible to a spot 120 above
				// the coop. Placing the bought animal (ENTITY_PLACED_DOCK) then moves to PETBUY_4.
				ShopItem[] items = Shop.instance.itemsPanel.GetComponentsInChildren<ShopItem>();
				for (int i = 0; i < items.Length; i++)
				{
					ShopItem shopItem = items[i];
					if (shopItem.countLabel.gameObject.activeSelf)
					{
						list.Add(TArrow.ConvertGUICoord(shopItem.gameObject.transform.position));
						break;
					}
				}
				EntityYard entityYard = PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK, "coop")[0];
				list.Add(TArrow.ConvertCoord(entityYard.gameObject.transform.position) + new Vector3(0f, 120f, 0f));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.PETBUY_4:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				Shop.instance.visible = false;
				break;
			case TranStateNums.FEED_1:
			{
				int hungryAnimals = 0;
				EntityAnimal[] animals = PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>();
				for (int i = 0; i < animals.Length; i++)
				{
					EntityAnimal entityAnimal = animals[i];
					// Animals in the EMPTY state are the hungry ones (the state they are fed in).
					// Each must be fed to finish FEED_2.
					if (entityAnimal.currentState.plaintState == PlaintState.EMPTY)
					{
						hungryAnimals++;
					}
				}
				Traning.targetEs = PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK, "coop")[0];
				Traning.targetObject = Traning.targetEs.gameObject;
				Traning.shift = new Vector3(0f, 250f, 0f);
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				list.Add(TArrow.ConvertCoord(Traning.targetEs.texturedObject.transform.position));
				GUID.instance.traningWindow.Button.SetActive(false);
				Traning.callCounter = 0;
				Traning.callNedded = hungryAnimals;
				break;
			}
			case TranStateNums.FEED_2:
			{
				// The path runs over each hungry ANIMAL. It starts at slot (2,1) when any animal
				// is ready to collect, otherwise at (1,1). ENTITY_PLANT calls count the feedings.
				bool anyReady = false;
				EntityAnimal[] animals = PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>();
				for (int i = 0; i < animals.Length; i++)
				{
					EntityAnimal entityAnimal = animals[i];
					if (entityAnimal.WhoAmI == EntityTypes.ANIMAL && entityAnimal.currentState.plaintState == PlaintState.EMPTY)
					{
						list.Add(TArrow.ConvertCoord(entityAnimal.gameObject.transform.position));
					}
					else if (entityAnimal.WhoAmI == EntityTypes.ANIMAL && entityAnimal.currentState.plaintState == PlaintState.READY)
					{
						anyReady = true;
					}
				}
				if (anyReady)
				{
					list.Add(TArrow.GetSeedCoord(2, 1));
				}
				else
				{
					list.Add(TArrow.GetSeedCoord(1, 1));
				}
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.FEED_3:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.FEED_FAIL:
			{
				// Uses the same retry rule as the other FAIL steps, finishing at FEED_3.
				if (Traning.callCounter > 0)
				{
					Traning.state = TranStateNums.FEED_3;
					return;
				}
				bool anyReady = false;
				EntityAnimal[] animals = PlayerEntities.instance.GetComponentsInChildren<EntityAnimal>();
				for (int i = 0; i < animals.Length; i++)
				{
					EntityAnimal entityAnimal = animals[i];
					if (entityAnimal.currentState.plaintState == PlaintState.EMPTY)
					{
						list.Add(TArrow.ConvertCoord(entityAnimal.gameObject.transform.position));
					}
					else if (entityAnimal.WhoAmI == EntityTypes.ANIMAL && entityAnimal.currentState.plaintState == PlaintState.READY)
					{
						anyReady = true;
					}
				}
				if (anyReady)
				{
					list.Add(TArrow.GetSeedCoord(2, 1));
				}
				else
				{
					list.Add(TArrow.GetSeedCoord(1, 1));
				}
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.CAR_0:
				// If the car is not free to deliver, the car steps are skipped.
				if (GUID.instance.Car.carState != carStateEnum.IDLE)
				{
					Traning.state = TranStateNums.BUILD_1;
					return;
				}
				// Grants 1 egg and 2 corn, then rewrites the first quest to ask for exactly those
				// and to pay 3 experience and 7 coins, so the order can be filled at once.
				// fillQuests runs before the edit and again after it, and callEvent follows the
				// item changes.
				PlayerItems.AddItem("egg", 1, null, false, false);
				PlayerItems.AddItem("corn", 2, null, false, false);
				Quests.fillQuests(false);
				Quests.quests[0].requiredItems.Clear();
				Quests.quests[0].requiredItems.Add(new QuestItem("egg", 1));
				Quests.quests[0].requiredItems.Add(new QuestItem("corn", 2));
				Quests.quests[0].rewardItems.Clear();
				Quests.quests[0].addReward("experience", 3);
				Quests.quests[0].addReward("coin", 7);
				Quests.fillQuests(false);
				DeskBuilding.instance.check();
				PlayerItems.callEvent();
				GUID.instance.traningWindow.Button.SetActive(true);
				GUID.instance.traningWindow.faceInit("teacher");
				break;
			case TranStateNums.CAR_1:
				// The camera goes to the desk building, with the arrow 50 right and 180 up.
				// CAR_DESK_OPEN or CAR_CLICK then moves to CAR_2, and CAR_SEND jumps to BUILD_1.
				Traning.targetObject = DeskBuilding.instance.gameObject;
				TArrow.waitFlag = true;
				Traning.shift = new Vector3(50f, 180f, 0f);
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.CAR_2:
				list.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.CarBut.transform.position));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.BUILD_1:
			{
				// When the food_processor lookup returns a result, the build steps are skipped and
				// the tutorial goes to BOOST_1.
				if (PlayerEntities.getEnteties("food_processor", string.Empty, -1, 0f, 0f, false) != null)
				{
					Traning.state = TranStateNums.BOOST_1;
					return;
				}
				EntityYard entityYard = PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK, "coop")[0];
				// The camera aims 2 units right of the coop while the arrow points at the shop
				// button, shifted 100 right.
				IsoCameraMove.SetTarget(entityYard.transform.position + new Vector3(2f, 0f, 0f));
				GUID.instance.traningWindow.faceInit("granny");
				list.Add(TArrow.ConvertGUICoord(GUID.instance.ShopButton.gameObject.transform.position) + new Vector3(100f, 0f, 0f));
				TArrow.PlayAnim(list, true);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.BUILD_2:
			{
				ShopTab[] tabs = Shop.instance.GetComponentsInChildren<ShopTab>();
				int i = 0;
				while (i < tabs.Length)
				{
					ShopTab shopTab = tabs[i];
					if (shopTab.pageName.ToLower() == "craft")
					{
						// Places the arrow as in PETBUY_2, for the tab whose page is "craft".
						list.Add(new Vector3((float)Screen.width * UIRoot.list[0].pixelSizeAdjustment - DragButton.panelWidth, TArrow.ConvertGUICoord(shopTab.gameObject.transform.position).y, 0f));
						TArrow.PlayAnim(list, true);
						break;
					}
					else
					{
						i++;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.BUILD_3:
			{
				ShopItem[] items = Shop.instance.itemsPanel.GetComponentsInChildren<ShopItem>();
				for (int i = 0; i < items.Length; i++)
				{
					ShopItem shopItem = items[i];
					if (shopItem.countLabel.gameObject.activeSelf)
					{
						list.Add(TArrow.ConvertGUICoord(shopItem.gameObject.transform.position));
						break;
					}
				}
				EntityYard entityYard = PlayerEntities.GetEntities<EntityYard>(EntityTypes.PADDOCK, "coop")[0];
				// A path from the first item with a visible count label to 450 right and 50 above
				// the coop. ENTITY_PLACED_BUILD, or a timer showing, then moves to BUILD_4.
				list.Add(TArrow.ConvertCoord(entityYard.gameObject.transform.position) + new Vector3(450f, 50f, 0f));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.BUILD_4:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				Shop.instance.visible = false;
				break;
			case TranStateNums.BOOST_1:
			{
				Traning.targetEs = PlayerEntities.getEnteties("food_processor", string.Empty, -1, 0f, 0f, false)[0];
				// The boost step needs a processor in "build". Otherwise level 3 or below goes to
				// LEVELUP_3 and a higher level to MAKEFOOD_1.
				if (Traning.targetEs.currentState.name != "build")
				{
					if (Player.instance.level <= 3)
					{
						Traning.state = TranStateNums.LEVELUP_3;
					}
					else
					{
						Traning.state = TranStateNums.MAKEFOOD_1;
					}
					return;
				}
				Traning.targetObject = Traning.targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.BOOST_2:
				list.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.SpeedBut.transform.position));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				Traning.targetEs = PlayerEntities.getEnteties("food_processor", string.Empty, -1, 0f, 0f, false)[0];
				// Sets the current state's timer to 10 and the end time to Clocks.time + 10. The
				// processor's ENTITY_TIMER_END, or a boost, then leads to LEVELUP_3.
				Traning.targetEs.currentState.timer = 10;
				Traning.targetEs.currentTimer = Clocks.time + 10L;
				break;
			case TranStateNums.MAKEFOOD_1:
				Traning.targetEs = PlayerEntities.getEnteties("food_processor", string.Empty, -1, 0f, 0f, false)[0];
				// Entries already on the processor's table skip ahead to HOB_1. Otherwise 2 wheat
				// and 2 corn are granted before the camera moves to the processor.
				if ((Traning.targetEs as EntityFactory).table.Count > 0)
				{
					Traning.state = TranStateNums.HOB_1;
					return;
				}
				PlayerItems.AddItem("wheat", 2, null, false, false);
				PlayerItems.AddItem("corn", 2, null, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				Traning.targetEs = PlayerEntities.getEnteties("food_processor", string.Empty, -1, 0f, 0f, false)[0];
				Traning.targetObject = Traning.targetEs.gameObject;
				TArrow.waitFlag = true;
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(Traning.targetEs.texturedObject, false, false);
				break;
			case TranStateNums.MAKEFOOD_2:
				// The list [main item, slot (0,0)] is reversed, so the path runs from the slot to
				// the task menu's main item. One more wheat and one more corn are added.
				list.Add(TArrow.ConvertGUICoord(Control.instance.taskMenu.mainItem.gameObject.transform.position));
				list.Add(TArrow.GetSeedCoord(0, 0));
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				PlayerItems.AddItem("wheat", 1, null, false, true);
				PlayerItems.AddItem("corn", 1, null, false, true);
				break;
			case TranStateNums.MAKEFOOD_3:
				Control.instance.closeAllInterfaces();
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			case TranStateNums.HOB_1:
				GUID.instance.traningWindow.faceInit("granny");
				GUID.instance.traningWindow.Button.SetActive(true);
				// Regenerates the hidden objects and shows them. HOB_2 and HOB_3 both aim at
				// HObjects[1], and each HIDDEN_HIT advances one step, up to HOB_5.
				HiddenObjectProcessor.instance.reGenerate(false, true);
				HiddenObjectProcessor.instance.Show();
				break;
			case TranStateNums.HOB_2:
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(HiddenObjectProcessor.HObjects[1].gameObject, false, true);
				Traning.targetObject = HiddenObjectProcessor.HObjects[1].gameObject;
				TArrow.waitFlag = true;
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HOB_3:
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(HiddenObjectProcessor.HObjects[1].gameObject, false, true);
				Traning.targetObject = HiddenObjectProcessor.HObjects[1].gameObject;
				TArrow.waitFlag = true;
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HOB_4:
			{
				GUID.instance.traningWindow.faceInit("fermer");
				// Arrow on the ruby counter of the button that getUnfoundButton returns; isEnabled
				// allows HIDDEN_HELP only in this step.
				HoButtonScript unfoundButton = HiddenObjectProcessor.getUnfoundButton();
				list.Clear();
				list.Add(TArrow.ConvertGUICoord(unfoundButton.rubyCnt.gameObject.transform.position));
				TArrow.PlayAnim(list, false);
				break;
			}
			case TranStateNums.HOB_5:
				GUID.instance.traningWindow.faceInit("granny");
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			case TranStateNums.END_FIRST_TRANING:
				IsoCameraMove.SetTarget(DeskBuilding.instance.gameObject, false, true);
				GUID.instance.traningWindow.faceInit("granny");
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				// Grants 30 less than the experience left until the next level.
				PlayerItems.AddItem("experience", PlayerExperience.tillLevelUp - 30, null, false, true);
				break;
			case TranStateNums.END_TRANING:
				GUID.instance.traningWindow.faceInit("granny");
				TArrow.visible = false;
				GUID.instance.traningWindow.Button.SetActive(true);
				break;
			case TranStateNums.HELLO_2:
				Control.instance.closeAllInterfaces();
				// The gift is skipped when loadState is HELLO_2, which happens when Resume chose
				// this checkpoint, so a restart at HELLO_2 does not pay it again. loadState keeps
				// its last value, so a start from changeState pays the gift unless Resume last set
				// HELLO_2.
				if (Traning.loadState != TranStateNums.HELLO_2)
				{
					PlayerItems.AddItem("coin", 100, null, false, true);
					PlayerItems.AddItem("ruby", 5, null, false, true);
					PlayerItems.AddItem("plank", 1, null, false, true);
					PlayerItems.AddItem("stone", 1, null, false, true);
					PlayerItems.AddItem("metal", 2, null, false, true);
					PlayerItems.AddItem("icon_saw", 1, null, false, true);
				}
				GUID.instance.traningWindow.faceInit("granny");
				GUID.instance.traningWindow.UIbuttonText.gameObject.SetActive(true);
				GUID.instance.facedQList.gameObject.SetActive(false);
				break;
			case TranStateNums.WATCH_1:
			{
				// Aims at the baker_shop found under Sections; TOWNSHOP_REP_SHOW then moves to
				// WATCH_2. From WATCH_2, closing the repair window (NAW_CLOSE or REPAIR_CLOSE)
				// goes to TREE_1, while buying goes to REPAIR_3.
				EntityShop[] shops = Sections.instance.GetComponentsInChildren<EntityShop>();
				for (int i = 0; i < shops.Length; i++)
				{
					EntityShop entityShop = shops[i];
					if (entityShop.name.ToLower() == "baker_shop")
					{
						Traning.targetObject = entityShop.gameObject;
						TArrow.waitFlag = true;
						Traning.shift = new Vector3(0f, 150f, 0f);
						IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
						IsoCameraMove.SetTarget(entityShop.texturedObject, false, false);
						break;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.WATCH_2:
				GUID.instance.traningWindow.Button.SetActive(false);
				TArrow.visible = false;
				break;
			case TranStateNums.TREE_1:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				break;
			case TranStateNums.TREE_2:
			{
				// Targets the first TREE entity named "tree" with territory_id 0. ENTITY_SEED_SHOW
				// then moves to TREE_3, and a harvest moves to TREE_4.
				List<EntityGarbage> trees = PlayerEntities.GetEntities<EntityGarbage>(EntityTypes.TREE, string.Empty);
				using (List<EntityGarbage>.Enumerator enumerator = trees.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						EntityGarbage entityGarbage = enumerator.Current;
						if (entityGarbage.name.ToLower() == "tree" && entityGarbage.territory_id == 0)
						{
							Traning.targetObject = entityGarbage.gameObject;
							TArrow.waitFlag = true;
							IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
							IsoCameraMove.SetTarget(entityGarbage.texturedObject, false, false);
							break;
						}
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.TREE_3:
			{
				List<EntityGarbage> trees = PlayerEntities.GetEntities<EntityGarbage>(EntityTypes.TREE, string.Empty);
				using (List<EntityGarbage>.Enumerator enumerator = trees.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						EntityGarbage entityGarbage = enumerator.Current;
						if (entityGarbage.name.ToLower() == "tree" && entityGarbage.territory_id == 0)
						{
							list.Add(TArrow.ConvertCoord(entityGarbage.texturedObject.transform.position));
							break;
						}
					}
				}
				list.Add(TArrow.GetSeedCoord(1, 1));
				list.Reverse();
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.TREE_4:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				Control.instance.closeAllInterfaces();
				break;
			case TranStateNums.REPAIR_1:
			{
				EntityShop[] shops = Scene.instance.GetComponentsInChildren<EntityShop>();
				for (int i = 0; i < shops.Length; i++)
				{
					EntityShop entityShop = shops[i];
					if (entityShop.name.ToLower() == "baker_shop")
					{
						Traning.targetObject = entityShop.gameObject;
						TArrow.waitFlag = true;
						Traning.shift = new Vector3(0f, 150f, 0f);
						IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
						IsoCameraMove.SetTarget(entityShop.texturedObject, false, false);
						break;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.REPAIR_2:
				GUID.instance.traningWindow.Button.SetActive(false);
				// Arrow 70 below the build button of the tutorial window; NA_BUY or
				// TOWNSHOP_REPAIR then moves to REPAIR_3.
				list.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.ButBuild.transform.position) - new Vector3(0f, 70f, 0f));
				TArrow.PlayAnim(list, false);
				break;
			case TranStateNums.REPAIR_3:
			{
				EntityShop[] shops = Scene.instance.GetComponentsInChildren<EntityShop>();
				for (int i = 0; i < shops.Length; i++)
				{
					EntityShop entityShop = shops[i];
					if (entityShop.name.ToLower() == "baker_shop")
					{
						Traning.targetObject = entityShop.gameObject;
						TArrow.waitFlag = true;
						Traning.shift = new Vector3(0f, 150f, 0f);
						IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
						IsoCameraMove.SetTarget(entityShop.texturedObject, false, false);
						break;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.REPAIR_4:
				// Arrow on the speed button. The baker_shop's ENTITY_TIMER_END during REPAIR_3 or
				// REPAIR_4 moves to HIREJAMES_1.
				list.Add(TArrow.ConvertGUICoord(GUID.instance.traningWindow.SpeedBut.transform.position));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HIREJAMES_1:
			{
				// Makes sure at least one batton is held, the only item isEnabled accepts for
				// TOWNSHOP_ADD in TRADESHOP_2.
				if (PlayerItems.itemCount("batton") < 1)
				{
					PlayerItems.AddItem("batton", 1, null, false, true);
				}
				EntityShop[] shops = Scene.instance.GetComponentsInChildren<EntityShop>();
				for (int i = 0; i < shops.Length; i++)
				{
					EntityShop entityShop = shops[i];
					if (entityShop.name.ToLower() == "baker_shop")
					{
						Traning.targetObject = entityShop.gameObject;
						TArrow.waitFlag = true;
						Traning.shift = new Vector3(0f, 150f, 0f);
						IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
						IsoCameraMove.SetTarget(entityShop.texturedObject, false, false);
						break;
					}
				}
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			case TranStateNums.HIREJAMES_2:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				break;
			case TranStateNums.HIREJAMES_3:
				GUID.instance.traningWindow.faceInit("fermer");
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				break;
			case TranStateNums.HIREJAMES_4:
				// Arrow on the first social item of the town shop window. FRIENDS_INIT then moves
				// to HIREJAMES_5; FRIENDS_OPEN is allowed only in HIREJAMES_4.
				list.Add(TArrow.ConvertGUICoord(GUID.instance.townShopWindow.SocialItems[0].gameObject.transform.position));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HIREJAMES_5:
				// Arrow 200 above the first friend entry; TOWNSHOP_ADDWORKER then moves to
				// HIREJAMES_6.
				list.Add(TArrow.ConvertGUICoord(GUID.instance.friendsMenu.friendsContainer.getItems()[0].gameObject.transform.position) + new Vector3(0f, 200f, 0f));
				TArrow.PlayAnim(list, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			case TranStateNums.HIREJAMES_6:
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				break;
			case TranStateNums.TRADESHOP_1:
				GUID.instance.friendsButton.doClosePanel();
				GUID.instance.traningWindow.faceInit("granny");
				GUID.instance.traningWindow.Button.SetActive(true);
				TArrow.visible = false;
				break;
			case TranStateNums.TRADESHOP_2:
				// A path from the first item in store to the first trade slot. TOWNSHOP_ADD then
				// moves to TRADESHOP_3, and selling there ends at END_TRANING.
				list.Add(TArrow.ConvertGUICoord(TownShop.instance.InStore.getItems()[0].gameObject.transform.position));
				list.Add(TArrow.ConvertGUICoord(TownShop.instance.TradeItems.SlotItems[0].gameObject.transform.position));
				GUID.instance.traningWindow.Button.SetActive(false);
				TArrow.PlayAnim(list, false);
				break;
			case TranStateNums.TRADESHOP_3:
				list.Add(TArrow.ConvertGUICoord(TownShop.instance.butText.gameObject.transform.position));
				GUID.instance.traningWindow.Button.SetActive(false);
				TArrow.PlayAnim(list, false);
				break;
			case TranStateNums.WHARF_TRAINING:
				Debug.Log("Wharf Training");
				Control.instance.closeAllInterfaces();
				GUID.instance.traningWindow.faceInit("granny");
				// This state is started from changeState at level 11 on the player's own farm. The
				// arrow sits 150 above the wharf, and WHARF_CLICK ends the tutorial.
				Traning.targetObject = EntityWharf.instance.gameObject;
				TArrow.waitFlag = true;
				Traning.shift = new Vector3(0f, 150f, 0f);
				IsoCameraMove.cameraAtPosition += new CameraAtPos(Traning.AtPositionEvent);
				IsoCameraMove.SetTarget(EntityWharf.instance.texturedObject, false, false);
				GUID.instance.traningWindow.Button.SetActive(false);
				break;
			}
			// Each state other than NONE is logged with its number and name, and input goes
			// through Control.Disable; NONE shows the rating window and enables input. A redirect
			// returns before this point, so a redirected chain is logged once, for the state it
			// reaches.
			if (Traning.mCurState != TranStateNums.NONE)
			{
				MimeniaFlurry.log("Gameplay - Tutorial Part Completed " + ((int)Traning.mCurState).ToString() + ". " + Traning.mCurState.ToString(), (MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies()).ToString() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
				Control.Disable();
			}
			else
			{
				GUID.instance.showRateWindow();
				Control.Enable();
			}
		}
	}

	/// <summary>
	/// Reports a player action and advances the step. It returns true when a tutorial starts from
	/// the inactive state, on ENTITY_GET_TARGET matches, on MENU_LEAVE_EMPTY retries, on
	/// LEVELUP_HIDE and for any action without a case; other handled actions return false. go
	/// carries the object involved, where there is one.
	/// </summary>
	public static bool changeState(EnableAction pAction, GameObject go = null)
	{
		if (!Traning.active)
		{
			// Outside the tutorial only these two actions matter. At level 5 on the player's own
			// farm, a broken baker_shop starts HELLO_2; at level 11 the wharf step starts. The
			// level 5 check comes first.
			if (pAction == EnableAction.LEVELUP_HIDE || pAction == EnableAction.FRIENDS_GO_HOME)
			{
				if (Player.instance.level == 5 && Profile.MyFarm)
				{
					EntityShop[] shops = Sections.instance.GetComponentsInChildren<EntityShop>();
					for (int i = 0; i < shops.Length; i++)
					{
						EntityShop entityShop = shops[i];
						if (entityShop.name.ToLower() == "baker_shop" && entityShop.currentState.name == "broken")
						{
							Traning.state = TranStateNums.HELLO_2;
							return true;
						}
					}
				}
				if (Player.instance.level == 11 && Profile.MyFarm)
				{
					Traning.state = TranStateNums.WHARF_TRAINING;
					return true;
				}
			}
			return false;
		}
		switch (pAction)
		{
		case EnableAction.ENTITY_PLANT:
			if (Traning.state == TranStateNums.PLANTSEED_2 || Traning.state == TranStateNums.PLANTSEED_FAIL)
			{
				// A callNedded of 0 finishes on the first call without counting; otherwise the
				// counter rises once per call. For example, 3 beds to plant give PLANTSEED_3 on
				// the third call.
				if (Traning.callNedded == 0 || ++Traning.callCounter >= Traning.callNedded)
				{
					Traning.state = TranStateNums.PLANTSEED_3;
				}
			}
			else if (Traning.state == TranStateNums.FEED_2 || Traning.state == TranStateNums.FEED_FAIL)
			{
				if (Traning.callNedded == 0 || ++Traning.callCounter >= Traning.callNedded)
				{
					Traning.state = TranStateNums.FEED_3;
				}
			}
			break;
		case EnableAction.ENTITY_HARVEST:
			if (Traning.state == TranStateNums.HARVEST_2 || Traning.state == TranStateNums.HARVEST_FAIL)
			{
				if (Traning.callNedded == 0 || ++Traning.callCounter >= Traning.callNedded)
				{
					Traning.state = TranStateNums.HARVEST_3;
				}
			}
			else if ((Traning.state == TranStateNums.PET_2 || Traning.state == TranStateNums.PET_FAIL) && (Traning.callNedded == 0 || ++Traning.callCounter >= Traning.callNedded))
			{
				// The counter is incremented only when the state is PET_2 or PET_FAIL, because &&
				// stops at the first false part. TREE_3 needs a single harvest.
				Traning.state = TranStateNums.PET_3;
			}
			else if (Traning.state == TranStateNums.TREE_3)
			{
				Traning.state = TranStateNums.TREE_4;
			}
			break;
		case EnableAction.NA_BUY:
			if (Traning.state == TranStateNums.WATCH_2 || Traning.state == TranStateNums.REPAIR_2)
			{
				Traning.state = TranStateNums.REPAIR_3;
			}
			break;
		case EnableAction.HIDDEN_HIT:
			if (Traning.state == TranStateNums.HOB_2)
			{
				Traning.state = TranStateNums.HOB_3;
			}
			else if (Traning.state == TranStateNums.HOB_3)
			{
				Traning.state = TranStateNums.HOB_4;
			}
			else if (Traning.state == TranStateNums.HOB_4)
			{
				Traning.state = TranStateNums.HOB_5;
			}
			break;
		case EnableAction.ENTITY_GET_TARGET:
			// A click on the current target is always accepted. In PET_1 and FEED_1, any animal
			// named "chicken" also passes.
			if (Traning.targetObject != null && go == Traning.targetObject)
			{
				return true;
			}
			if (Traning.state == TranStateNums.PET_1 || Traning.state == TranStateNums.FEED_1)
			{
				if (go != null)
				{
					EntityAnimal animal = go.GetComponent<EntityAnimal>();
					if (animal != null && animal.name == "chicken")
					{
						return true;
					}
				}
			}
			else if (Traning.state == TranStateNums.HARVEST_1 || Traning.state == TranStateNums.PLANTSEED_1)
			{
				if (go != null)
				{
					EntityGardenBed bed = go.GetComponent<EntityGardenBed>();
					// The XOR flips the bed rule by step: in HARVEST_1 a bed passes only when it
					// is not "idle", and in PLANTSEED_1 only when it is "idle".
					if (bed != null && bed.name == "garden_bed" && ((bed.currentState.name == "idle") ^ (Traning.state == TranStateNums.HARVEST_1)))
					{
						return true;
					}
				}
			}
			break;
		case EnableAction.ENTITY_SEED_SHOW:
			// Opening the menu on the target moves each of these steps to the one after it.
			if (Traning.state == TranStateNums.HARVEST_1)
			{
				Traning.state = TranStateNums.HARVEST_2;
			}
			else if (Traning.state == TranStateNums.PLANTSEED_1)
			{
				Traning.state = TranStateNums.PLANTSEED_2;
			}
			else if (Traning.state == TranStateNums.BAKE_1A)
			{
				Traning.state = TranStateNums.BAKE_1B;
			}
			else if (Traning.state == TranStateNums.BAKE_2)
			{
				Traning.state = TranStateNums.BAKE_3;
			}
			else if (Traning.state == TranStateNums.PET_1)
			{
				Traning.state = TranStateNums.PET_2;
			}
			else if (Traning.state == TranStateNums.FEED_1)
			{
				Traning.state = TranStateNums.FEED_2;
			}
			else if (Traning.state == TranStateNums.TREE_2)
			{
				Traning.state = TranStateNums.TREE_3;
			}
			else if (Traning.state == TranStateNums.MAKEFOOD_1)
			{
				Traning.state = TranStateNums.MAKEFOOD_2;
			}
			break;
		case EnableAction.MOB_COME:
			if (Traning.state == TranStateNums.MOB_2)
			{
				Traning.state = TranStateNums.MOB_3;
			}
			break;
		case EnableAction.CAM_AT_PLACE:
			// When the camera arrives during the teacher's walk, it starts following the teacher
			// again.
			if (Traning.state == TranStateNums.MOB_2)
			{
				IsoCameraMove.follow(Mobs.getMob("teacher").gameObject);
			}
			break;
		case EnableAction.MENU_LEAVE_ACTIVE:
			if (Traning.state == TranStateNums.BAKE_3)
			{
				Traning.state = TranStateNums.BAKE_4;
			}
			else if (Traning.state == TranStateNums.MAKEFOOD_2)
			{
				Traning.state = TranStateNums.MAKEFOOD_3;
			}
			break;
		// Closing the menu with nothing done enters the step's FAIL state, or enters it again. Its
		// setup then either finishes the section or redraws the arrow. TREE_3 is entered again to
		// replay its arrow.
		case EnableAction.MENU_LEAVE_EMPTY:
			if (Traning.state == TranStateNums.HARVEST_2 || Traning.state == TranStateNums.HARVEST_FAIL)
			{
				Traning.state = TranStateNums.HARVEST_FAIL;
				return true;
			}
			if (Traning.state == TranStateNums.PLANTSEED_2 || Traning.state == TranStateNums.PLANTSEED_FAIL)
			{
				Traning.state = TranStateNums.PLANTSEED_FAIL;
				return true;
			}
			if (Traning.state == TranStateNums.PET_2 || Traning.state == TranStateNums.PET_FAIL)
			{
				Traning.state = TranStateNums.PET_FAIL;
				return true;
			}
			if (Traning.state == TranStateNums.FEED_2 || Traning.state == TranStateNums.FEED_FAIL)
			{
				Traning.state = TranStateNums.FEED_FAIL;
				return true;
			}
			if (Traning.state == TranStateNums.TREE_3)
			{
				Traning.state = TranStateNums.TREE_3;
				return true;
			}
			break;
		case EnableAction.LEVELUP_HIDE:
			// Moves to the next enum value by number, for example after a LEVELUP step.
			Traning.state++;
			return true;
		case EnableAction.ENTITY_PLACED_DOCK:
			if (Traning.state == TranStateNums.PETBUY_3)
			{
				Traning.state = TranStateNums.PETBUY_4;
			}
			break;
		case EnableAction.ENTITY_PLACED_BUILD:
			if (Traning.state == TranStateNums.BUILD_3)
			{
				Traning.state = TranStateNums.BUILD_4;
			}
			break;
		case EnableAction.ENTITY_TIMER_END:
			// Names are compared in lower case. The food_processor's timer end in the build or
			// boost steps gives LEVELUP_3; the baker_shop's during repair gives HIREJAMES_1.
			if (go != null)
			{
				if (go.name.ToLower() == "food_processor")
				{
					if (Traning.state == TranStateNums.BUILD_4 || Traning.state == TranStateNums.BOOST_1 || Traning.state == TranStateNums.BOOST_2)
					{
						Traning.state = TranStateNums.LEVELUP_3;
					}
				}
				else if (go.name.ToLower() == "baker_shop")
				{
					if (Traning.state == TranStateNums.REPAIR_3 || Traning.state == TranStateNums.REPAIR_4)
					{
						Traning.state = TranStateNums.HIREJAMES_1;
					}
				}
			}
			break;
		case EnableAction.ENTITY_BOOST:
			if (Traning.state == TranStateNums.BAKE_1B)
			{
				Traning.state = TranStateNums.BAKE_1C;
			}
			else if (Traning.state == TranStateNums.BOOST_2)
			{
				Traning.state = TranStateNums.LEVELUP_3;
			}
			break;
		case EnableAction.ENTITY_DROP:
			// This case reads go.name, so it expects a non-null go.
			if (go.name == "bakery" && Traning.state == TranStateNums.BAKE_1B)
			{
				Traning.state = TranStateNums.BAKE_1C;
			}
			break;
		case EnableAction.ENTITY_DROP_TABLE:
			if (Traning.state == TranStateNums.BAKE_1C)
			{
				Traning.state = TranStateNums.BAKE_2;
			}
			break;
		case EnableAction.NAW_CLOSE:
			if (Traning.state == TranStateNums.WATCH_2)
			{
				Traning.state = TranStateNums.TREE_1;
			}
			break;
		case EnableAction.MOB_QUEST_OPEN:
			if (Traning.state == TranStateNums.MOB_3)
			{
				Traning.state = TranStateNums.MOB_4;
			}
			break;
		case EnableAction.MOB_SALE:
			if (Traning.state == TranStateNums.MOB_3 || Traning.state == TranStateNums.MOB_4)
			{
				Traning.state = TranStateNums.MOB_5;
			}
			break;
		case EnableAction.CAR_SEND:
			if (Traning.state == TranStateNums.CAR_1 || Traning.state == TranStateNums.CAR_2)
			{
				Traning.state = TranStateNums.BUILD_1;
			}
			break;
		case EnableAction.CAR_DESK_OPEN:
		case EnableAction.CAR_CLICK:
			if (Traning.state == TranStateNums.CAR_1)
			{
				Traning.state = TranStateNums.CAR_2;
			}
			break;
		case EnableAction.SHOP_OPEN:
		case EnableAction.SHOP_PAGE_SWITCH:
		{
			// Expects go to be the Shop object. Opening the shop moves PETBUY_1 and BUILD_1 on; a
			// page switch moves on only once the page is ANIMAL or CRAFT as the step needs.
			Shop shop = go.GetComponent<Shop>();
			if (shop)
			{
				if (Traning.state == TranStateNums.PETBUY_1)
				{
					Traning.state = TranStateNums.PETBUY_2;
				}
				else if (Traning.state == TranStateNums.PETBUY_2 && shop.currentPage == "ANIMAL")
				{
					Traning.state = TranStateNums.PETBUY_3;
				}
				else if (Traning.state == TranStateNums.BUILD_1)
				{
					Traning.state = TranStateNums.BUILD_2;
				}
				else if (Traning.state == TranStateNums.BUILD_2 && shop.currentPage == "CRAFT")
				{
					Traning.state = TranStateNums.BUILD_3;
				}
			}
			break;
		}
		// A timer appearing on the processor, the new building or the repaired shop moves BOOST_1,
		// BUILD_3 and REPAIR_3 to their next steps.
		case EnableAction.ENTITY_TIMER_SHOW:
			if (Traning.state == TranStateNums.BOOST_1)
			{
				Traning.state = TranStateNums.BOOST_2;
			}
			else if (Traning.state == TranStateNums.BUILD_3)
			{
				Traning.state = TranStateNums.BUILD_4;
			}
			else if (Traning.state == TranStateNums.REPAIR_3)
			{
				Traning.state = TranStateNums.REPAIR_4;
			}
			break;
		case EnableAction.REPAIR_CLOSE:
			if (Traning.state == TranStateNums.WATCH_2)
			{
				Traning.state = TranStateNums.TREE_1;
			}
			break;
		case EnableAction.TOWNSHOP_REPAIR:
			if (Traning.state == TranStateNums.WATCH_2 || Traning.state == TranStateNums.REPAIR_2)
			{
				Traning.state = TranStateNums.REPAIR_3;
			}
			break;
		case EnableAction.TOWNSHOP_ADD:
			if (Traning.state == TranStateNums.TRADESHOP_2)
			{
				Traning.state = TranStateNums.TRADESHOP_3;
			}
			break;
		case EnableAction.TOWNSHOP_SELL:
			if (Traning.state == TranStateNums.TRADESHOP_3)
			{
				Traning.state = TranStateNums.END_TRANING;
			}
			break;
		case EnableAction.TOWNSHOP_SHOW:
			if (Traning.state == TranStateNums.HIREJAMES_1)
			{
				Traning.state = TranStateNums.HIREJAMES_2;
			}
			break;
		case EnableAction.TOWNSHOP_ADDWORKER:
			if (Traning.state == TranStateNums.HIREJAMES_5)
			{
				Traning.state = TranStateNums.HIREJAMES_6;
			}
			break;
		case EnableAction.FRIENDS_INIT:
			if (Traning.state == TranStateNums.HIREJAMES_4)
			{
				Traning.state = TranStateNums.HIREJAMES_5;
			}
			break;
		// This is the window's OK button. From TRANLOAD it enters the checkpoint Resume chose, and
		// from either end state it leaves the tutorial and regenerates the hidden objects. From
		// any other state it moves to the next enum value.
		case EnableAction.TRANING_OK:
			if (Traning.state == TranStateNums.TRANLOAD)
			{
				Traning.state = Traning.loadState;
			}
			else if (Traning.state == TranStateNums.END_FIRST_TRANING || Traning.state == TranStateNums.END_TRANING)
			{
				Traning.state = TranStateNums.NONE;
				HiddenObjectProcessor.instance.reGenerate(false, false);
			}
			else
			{
				Traning.state++;
			}
			break;
		case EnableAction.WHARF_CLICK:
			if (Traning.state == TranStateNums.WHARF_TRAINING)
			{
				Traning.state = TranStateNums.NONE;
			}
			break;
		case EnableAction.TOWNSHOP_REP_SHOW:
			// These are two separate ifs; a state set by the first is WATCH_2, which does not
			// match REPAIR_1.
			if (Traning.state == TranStateNums.WATCH_1)
			{
				Traning.state = TranStateNums.WATCH_2;
			}
			if (Traning.state == TranStateNums.REPAIR_1)
			{
				Traning.state = TranStateNums.REPAIR_2;
			}
			break;
		// Actions with no case here return true without changing state.
		default:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Ends the tutorial at once by entering NONE, which hides the window and enables input.
	/// </summary>
	public static void Stop()
	{
		Traning.state = TranStateNums.NONE;
	}

	/// <summary>
	/// Camera arrival handler, subscribed just before a step calls IsoCameraMove.SetTarget. When
	/// waitFlag is set, it plays a one-point arrow at go's screen position plus shift, then clears
	/// shift and the flag. It always disables input through Control and removes itself; a new
	/// delegate for the same static method matches the one that was added.
	/// </summary>
	public static void AtPositionEvent(GameObject go, bool needShowMenu, bool pMoving)
	{
		if (TArrow.waitFlag)
		{
			List<Vector3> list = new List<Vector3>();
			list.Add(TArrow.ConvertCoord(go.transform.position) + Traning.shift);
			Traning.shift = Vector3.zero;
			TArrow.PlayAnim(list, false);
			TArrow.waitFlag = false;
		}
		Control.Disable();
		IsoCameraMove.cameraAtPosition -= new CameraAtPos(Traning.AtPositionEvent);
	}

	/// <summary>
	/// True while a tutorial runs; written by the state setter and by Active.
	/// </summary>
	private static bool active;

	/// <summary>
	/// Actions counted in the current section; changeState compares it with callNedded.
	/// </summary>
	private static int callCounter;

	/// <summary>
	/// Actions the current section needs, counted when its first step is entered; 0 means the first
	/// action finishes it.
	/// </summary>
	private static int callNedded;

	/// <summary>
	/// Checkpoint chosen by Resume and entered from TRANLOAD on OK; HELLO_2 also reads it.
	/// </summary>
	private static TranStateNums loadState;

	/// <summary>
	/// Entity the current step works on; it is reset to null on each state change.
	/// </summary>
	private static EntityBase targetEs;

	/// <summary>
	/// Screen offset that AtPositionEvent adds to the arrow; it is used once and then reset to
	/// zero.
	/// </summary>
	private static Vector3 shift;

	private static string exText;
}
