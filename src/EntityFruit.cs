/*
 * Drives one fruit entity through its growth states and keeps it attached to its parent tree.
 * lounch or LoadParameters sets the current state and attaches the fruit to the EntityTree whose
 * ID matches parentID. Update then polls the absolute timer deadline and calls TimerEnd or
 * refreshes the view. ChangeState grants the old state's drops, sets the new deadline and redraws.
 * Reaching a HARVEST state removes the fruit from its tree and destroys it. currentState,
 * currentSituation, currentView and nextPercent are shared by ChangeState, ChangeViewState and the
 * animation-complete callback, and clearing them makes the next refresh choose the view again.
 */
using UnityEngine;
using System;

public class EntityFruit : EntityBase
{
	[NonSerialized]
	public string parentID;
	[NonSerialized]
	private PercentView currentView;
	[NonSerialized]
	private float myDeltaTime;

	/// <summary>
	/// Percent at which the view must next be refreshed: 100 once the last view is shown, and -1
	/// after TimerEnd so the next percent check passes.
	/// </summary>
	private float nextPercent;
	public override void AfterWake()
	{
		WhoAmI = EntityTypes.FRUIT;
	}

	private void Start()
	{
		// The callback restores default situations after a one-off animation finishes.
		if (player != null)
			player.AnimationComplete += new AnimationCompleteHandler(OnAnimationComplete);
		else
			Debug.LogError(name + " doesnt have player!");

		// If the profile isn't loaded yet, the fruit stays unlaunched and Update does nothing
		// until lounch is called.
		if (Profile.loaded)
			lounch();
	}
	
	public override void lounch(bool forcibly = false)
	{
		if (lounched && !forcibly)
			return;
		lounched = true;
		// A state with an empty name counts as unset, so the default state is used and the
		// situation is cleared so it is chosen again below.
		if (currentState == null || currentState.name == string.Empty)
		{
			currentState = GetStateByName(defaultState);
			currentSituation = null;
		}
		
		if (currentState != null && currentSituation == null) {
			currentSituation = getSituation (currentState, string.Empty, AnimationSituation.DEFAULT);
		}
		
		// A timer below 1 (0, -1 or a loaded -5) means no countdown is running, so TimerEnd runs
		// at once to advance the state or refresh it.
		if (currentTimer < 1)
			TimerEnd();
		AttachToParent();
		OnStateUpdate(AnimationSituation.NONE);
	}

	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}


	public override void AttachToParent()
	{

		// Skipped once a parent is set, so repeated calls don't add the fruit to the tree twice.
		// The search stops at the first matching ID even when that entity isn't an EntityTree, and
		// the fruit then stays unattached.
		if (!string.IsNullOrEmpty (parentID) && myBuildingObject == null) {
			var entities = PlayerEntities.getEnteties(myBuilding);
			if(entities != null && entities.Length > 0)
				for (int i = 0; i < entities.Length; i++) {
					var ent = entities [i];
					if (ent.ID == parentID) {
						EntityTree fruitTree = ent as EntityTree;
						if (fruitTree != null) {
							myBuildingObject = fruitTree;
							myTrans.parent = myBuildingObject.transform;
							fruitTree.added(this);
						}
						return;
					}
				}		
		}
	}

	public string ParentID()
	{
		// Falls back to the ID of the EntityBase on myBuildingObject and caches it in parentID;
		// returns empty when neither gives one.
		if (!string.IsNullOrEmpty (parentID))
			return parentID;
		if (myBuildingObject) {
			EntityBase eb = myBuildingObject.GetComponent<EntityBase> ();
			if (eb != null && !string.IsNullOrEmpty(eb.ID))
			{
				parentID = eb.ID;
				return eb.ID;
			}
		}
		return string.Empty;
	}

	public override void LoadParameters(JSONObject data)
	{
		// stop clears the running state first, so the loaded fields replace it rather than merge
		// with it.
		stop();
		if (data.HasField("ID"))
			ID = data.GetField("ID").str;

		if (data.HasField("PARENT_ID"))
			parentID = data.GetField("PARENT_ID").str;
		else
			parentID = string.Empty;

		AttachToParent();

		if (data.HasField("state"))
		{
			currentState = GetStateByName(data.GetField("state").str);
			currentSituation = null;
		}
		
		// An empty timer string leaves currentTimer as it is; other text goes through long.Parse.
		if (data.HasField("timer") && data.GetField("timer").str != string.Empty)
		{
			currentTimer = long.Parse(data.GetField("timer").str);
		}

		OnStateUpdate(AnimationSituation.NONE);
	}
	
	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("PARENT_ID", ParentID());
		data.AddField("asset", gameObject.name);
		data.AddField("ID", ID);
		if (currentState != null)
			data.AddField("state", currentState.name);
		
		// A zero timer is written as -5, which loads back as a value below 1 and so still means no
		// running countdown.
		if (currentTimer == 0)
			data.AddField("timer", "-5");
		else
			data.AddField("timer", currentTimer.ToString());
		return data;
	}
	
	void Update()
	{
		if (!lounched)
			return;
		// Throttles the checks to about two per second.
		myDeltaTime += Time.deltaTime;
		if (myDeltaTime < 0.5f)
			return;
		myDeltaTime = 0;
		// currentTimer is an absolute Clocks.time deadline: once it has passed, TimerEnd runs, and
		// until then the view updates when percent reaches the next view's threshold.
		if (currentTimer > 0)
			if (currentTimer < Clocks.time)
				TimerEnd();
			else if (percent >= nextPercent)
				ChangeViewState(AnimationSituation.NONE);
	}

	public override bool revert
	{
		get{ return (player != null) && player.revert; }
		set{ if (player != null)player.revert = value; }
	}

	public void TimerEnd()
	{
		Traning.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
		currentTimer = -1;
		nextPercent = -1;
		// A state with drop items waits for a harvest and only redraws. A state without drops
		// advances by itself unless the next state costs items.
		if (currentState == null || currentState.dropItems == null || currentState.dropItems.Length < 1)
		{
			if (currentState != null && currentState.nextState != null && currentState.nextState != string.Empty)
			{
				EntityStateType toState = GetStateByName(currentState.nextState);
				if (toState.requiredItems == null || toState.requiredItems.Length < 1)
					NextState();
			}
		}
		else
			OnStateUpdate(AnimationSituation.NONE);
	}

	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if (currentState == null)
			return;

		Show();

		ChangeViewState(pSituation);

		if (gameObject != null && Control.instance != null) 
			Control.instance.updateState (gameObject);

		// Set by boost when no nearby similar entity took the focus: the menu reopens on the new
		// state, or input is re-enabled if there is nothing to harvest.
		if (openMenuOnStateChange)
		{
			openMenuOnStateChange = false;
			if (currentState.dropItems.Length > 0)
			{
				Control.instance.ChangeCurrentTarget(gameObject);
				ShowMenu();
			}
			else
			{
				Control.Enable();
			}
		}
	}

	/// <summary>
	/// Checks the cost of the named state and deducts it. It returns null when the state costs
	/// nothing or every item is affordable, with the items removed. If any count falls short,
	/// nothing is removed and the required list is returned: a cost of 2 seeds with 1 owned returns
	/// the list.
	/// </summary>
	ItemPrice[] getPrice(string pName)
	{
		EntityStateType toState = GetStateByName(pName);
		if (toState.requiredItems.Length > 0)
		{
			foreach(var price in toState.requiredItems)
			{
				if(PlayerItems.itemCount(price.typeName) < price.count)
				{
					return toState.requiredItems;
				}
			}
			foreach(var price in toState.requiredItems)
			{
				PlayerItems.RemoveItem(price.typeName, price.count, gameObject, "seed");
			}
		}
		return null;
	}

	public override bool setJob(string pName)
	{
		return false;
	}

	public override int boostPrice()
	{
		// Charges the integer part of remaining/1800, plus one: 3600 remaining costs 3 rubies and
		// 1000 remaining costs 1. The price is 0 unless COST_BOOST_PRICE is enabled.
		if (currentTimer < 1)
			return 0;
		float dif = currentTimer - Clocks.time;
		if (Traning.isEnabled(EnableAction.COST_BOOST_PRICE))
			return (int)(dif / 1800 + 1);
		return 0;
	}

	public override void boost()
	{
		int rubies = PlayerItems.itemCount("ruby");
		int checkBoostPrice = boostPrice();
		
		string product = currentProduct();
		if (rubies >= checkBoostPrice)
		{
			// Logging errors are caught so that a failure there doesn't stop the rubies being
			// spent.
			try
			{
				if(currentState != null && currentState.plaintState == PlaintState.BROKEN && product == string.Empty)
				{
					MimeniaFlurry.log("Monetization - Speed-up Construction", 
						MimeniaFlurry.str("Building ID", gameObject.name) +
						MimeniaFlurry.num("Rubies", checkBoostPrice) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime());
				}
				else if(product != string.Empty)
				{
					MimeniaFlurry.log("Monetization - Speed-up Production", 
						MimeniaFlurry.str("Resource ID", product) +
						MimeniaFlurry.num("Rubies", checkBoostPrice) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime());
					MimeniaFlurry.log("Monetization - Speed-up Production - " + product, 
						MimeniaFlurry.str("Resource ID", product) +
						MimeniaFlurry.num("Rubies", checkBoostPrice) +
						MimeniaFlurry.userLevel() +
						MimeniaFlurry.userCoins() +
						MimeniaFlurry.userRubies() +
						MimeniaFlurry.totalTime() +
						MimeniaFlurry.levTime());
				}
			}
			catch
			{
				Debug.LogError("Error log when boost");
			}
			PlayerItems.RemoveItem("ruby", checkBoostPrice, gameObject, "boost");
			// Focus moves to a nearby similar entity if one exists. Otherwise input is disabled
			// until OnStateUpdate reopens the menu.
			EntityBase near = EntityBase.findNearSimilar(this, true);
			if (near != null)
				StartCoroutine(Control.instance.delayChangeTarget(near.gameObject));
			else
			{
				openMenuOnStateChange = true;
				Control.Disable();
			}
			// A deadline of now lets Update end the timer once Clocks.time passes it.
			currentTimer = Clocks.time;
			StoryList.speedUp(product);
		}
		else {
			StartCoroutine(GUID.instance.notEnoughtDelay("ruby", checkBoostPrice - rubies, "Speed-up"));
		}
		// Reported whether or not the player could pay.
		Traning.changeState(EnableAction.ENTITY_BOOST);
	}

	public override void ChangeState(string stateName)
	{
		if (states.Length == 0)
			return;
		// Drop runs before the switch so that the old state's items are granted.
		Drop ();
		currentState = GetStateByName(stateName);
		// A HARVEST state destroys the fruit at once, without a view update.
		if (currentState.plaintState == PlaintState.HARVEST)
		{
			destroyMe();
			return;
		}
		// A state timer becomes an absolute deadline, and an untimed state gets -1.
		if (currentState.timer > 0)
			currentTimer = Clocks.time + currentState.timer;
		else
			currentTimer = -1;
		// Clearing both makes ChangeViewState choose the situation and view for the new state
		// afresh.
		currentView = null;
		currentSituation = null;
		OnStateUpdate(AnimationSituation.NONE);
		if (Profile.loaded && GUID.instance != null && Traning.isEnabled(EnableAction.QUEST_CHECK))
			GUID.instance.facedQList.checkAll(false);
	}

	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;
		else if (currentState.plaintState == PlaintState.EMPTY)
			return PlaintState.EMPTY;
		else if (currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		else if (currentState.plaintState == PlaintState.SOW)
			if (currentTimer > 1)
				return PlaintState.GROW;
			else
				return PlaintState.READY;
		return PlaintState.GROW;
	}

	public override void NextState()
	{
		if (currentState == null)
			return;
		if (currentState.nextState != string.Empty)
		{
			// A state whose next state is itself never transitions.
			if (currentState.nextState == currentState.name)
				return;
			ChangeState(currentState.nextState);
		}
	}
	
	/// <summary>
	/// A match on pName or pSit is returned at once. Otherwise the last DEFAULT situation is used,
	/// and only when the state has no DEFAULT does AutoChangeType choose one.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
	{
		SituationView view = null;
		if (state == null)
			return view;
		
		foreach (SituationView sv in state.situations)
		{
			if ((sv.name == pName && pName != string.Empty) || (sv.situation == pSit && pSit != AnimationSituation.NONE))
				return sv;
			else if (sv.situation == AnimationSituation.DEFAULT)
				view = sv;
		}
		if (view == null)
		{
			if (state.AutoChangeType == changeViewType.RANDOM)
			{
				// roll is 0 to 98 because the integer maximum is excluded. Weights add up in
				// order, so chances 30 and 70 pick the first for rolls 0–29 and the second for
				// 30–98.
				int roll = UnityEngine.Random.Range(0,99);
				int chanceSum = 0;
				SituationView firstWeighted = null;
				for (int i = 0; i < state.situations.Length; i++)
				{
					SituationView sv = state.situations[i];
					if (sv.AutoUseChance > 0)
					{
						if (firstWeighted == null)
							firstWeighted = sv;
						chanceSum += sv.AutoUseChance;
						if (chanceSum > roll)
							return sv;
					}
				}
				if (firstWeighted != null)
					return firstWeighted;
				else if (view != null)
					return view;
				else if (state.situations.Length > 0)
					return state.situations[0];
			}
			else if (state.AutoChangeType == changeViewType.SERIESLY)
			{
				// SERIESLY returns the situation after cs, and wraps to the first one when cs is
				// the last or isn't found.
				if (cs != null)
				{
					for (int i = 0; i < (state.situations.Length - 1); i++)
					{
						if (state.situations[i] == cs)
							return state.situations[i+1];
					}
				}
				return state.situations[0];
			}
		}
		return view;
	}

	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		// TABLE drops never apply, and a running countdown blocks dropping.
		if (dropType == DropType.TABLE)
			return false;
		if (currentTimer > 0)
			return false;
		
		if (currentTimer < 1)
		{
			if (currentState.dropItems.Length > 0)
			{
				if (EntityStorage.instance.canAccommodate(currentState.dropItems))
				{
					// getPrice also deducts the next state's cost, so a true result means that
					// cost is already paid.
					if (getPrice(currentState.nextState) == null)
					{
						return true;
					}
					else//not enought
					{
						GUID.instance.notEnought(GetStateByName(currentState.nextState).requiredItems, this, currentState.nextState);
						return false;
					}
				}
				else
				{
					// Storage can't take the items, so the store prompt is shown.
					GUID.instance.ShowStoreInc();
				}//can not accommodate 
			}
		}
		return false;
	}

	public override void harvest()
	{
		myBuildingObject.AnimateClick();
		// NextState leads through ChangeState to Drop, so the drop items are granted there.
		NextState();
		Traning.changeState(EnableAction.ENTITY_HARVEST);
	}

	private void Drop()
	{
		if (currentState != null && currentState.dropItems != null && currentState.dropItems.Length > 0)
		{
			Traning.changeState(EnableAction.ENTITY_DROP, gameObject);
			foreach (EntityDropItem drop in currentState.dropItems)
			{
				// chance is a percentage: the roll is 0 to 99, so a chance of 100 always drops and
				// 0 never does.
				if (UnityEngine.Random.Range(0, 100) < drop.chance)
				{
					// The integer Range excludes its maximum, so min 1 and max 3 yields 1, 2 or 3.
					int count = UnityEngine.Random.Range(drop.minCount, drop.maxCount + 1);
					dropItem(drop.itemType, count, "Harvest");
				}
			}
		}
	}
	void destroyMe()
	{
		if(myBuildingObject != null)
		{
			// The tree is told first, so it can let go of this fruit before the object is
			// destroyed.
			EntityTree tree = myBuildingObject.gameObject.GetComponent<EntityTree>();
			if(tree != null)
			{
				tree.harvestFruit(this);
			}
			else
			{
				Debug.LogError("EntityTree not found!");
			}
		}
		Entities.DestroyEntity(gameObject);
	}

	public override void Show()
	{
		if (texturedObject)
			if (!texturedObject.activeSelf)
				texturedObject.SetActive(true);
	}

	public override void Hide()
	{
		if (texturedObject)
			if (texturedObject.activeSelf)
				texturedObject.SetActive(false);
	}

	private void OnAnimationComplete()
	{
		if (currentState == null || currentSituation == null)
			return;
		// In TODEFAULT, any non-default situation goes back to the default after an animation
		// ends. Otherwise an existing view is left alone, and only a cleared view is replaced by
		// the first view.
		if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT) {
			currentSituation = getSituation (currentState, string.Empty, AnimationSituation.DEFAULT);
		}
		else if (currentView != null)
			return;
		
		currentView = currentSituation.views [0];
		if (currentView.name != string.Empty) {
			if (playAnimation (currentView, 0, false))
				Show ();
			else
				Hide ();
		}
		else
			Hide ();
	}
	
	public override void ChangeViewState(AnimationSituation pSituation)
	{
		// если не совпадает с текущий situation ставим новый
		if (currentSituation == null || ( currentSituation.situation != pSituation && pSituation !=  AnimationSituation.NONE))
		{
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			// Clearing the view makes the blocks below pick one from the new situation.
			currentView = null;
		}
		// анимируем к нужному view
		if(currentSituation != null)
		{
			if (currentSituation.animation == AnimationType.PERCENT || currentSituation.animation == AnimationType.STATIC)
			{
				// Walks the views in ascending percent order and keeps the last one whose
				// threshold percent has reached. nextPercent becomes the following threshold, or
				// 100 after the last. With thresholds 0, 50 and 80 and percent 60, the walk shows
				// the second view and sets nextPercent to 80.
				if(percent >= nextPercent || currentTimer < 1)
				{
					int nViews = currentSituation.views.Length; 
					for(int i = 0; i < nViews; i++)
					{
						if(percent < currentSituation.views[i].percent && currentView != null)
							break;
						currentView = currentSituation.views[i];
						if(i < (nViews -1))
							nextPercent = currentSituation.views[i+1].percent;
						else
							nextPercent = 100;
					}

					if(currentView.name != string.Empty)
					{
						if(currentView.playSound && SoundControl.instance.enableSounds)
							audio.Play ();
						if (playAnimation(currentView, 0, false))
							Show();
						else
							Hide();
					}
					else Hide();
				}
			}
			// FRAME and SITUATION views are set once and then kept until currentView is cleared.
			if(currentSituation.animation == AnimationType.FRAME || currentSituation.animation == AnimationType.SITUATION)
			{
				if (currentView == null)
				{
					currentView = currentSituation.views[0];
					if(currentView.name != string.Empty)
					{
						if(currentView.playSound && SoundControl.instance.enableSounds)
							audio.Play ();
						if (playAnimation(currentView, 0, false))
							Show();
						else
							Hide();
					}
					else Hide();
				}
			}
		}
	}
		
	/// <summary>
	/// Returns the first drop item other than coin and ruby, or empty when there is none.
	/// </summary>
	public string currentProduct()
	{
		if (currentState == null || currentState.dropItems == null) return string.Empty;
		foreach (var drop in currentState.dropItems)
		{
			if(drop.itemType != "coin" && drop.itemType != "ruby")
				return drop.itemType;
		}
		return string.Empty;
	}

	public override void placed()
	{
		afterPlaced ();
	}

	public override void OnClick()
	{

	}

	public override void ShowMenu()
	{
		Control.ShowSimpleMenu(this);
	}
}
