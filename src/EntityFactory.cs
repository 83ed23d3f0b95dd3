using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A production building (bakery, food processor; a mine when WhoAmI is MINE on the template).
/// It starts in "build" (BROKEN, a timer that can be boosted), then waits in "idle" (EMPTY).
/// Recipes are states with a price, a timer and drops: one runs, more wait in jobStack (up to
/// stackSlotAvail). A finished recipe puts its name on the table; a click on the building pays
/// the table out.
/// </summary>
public class EntityFactory : EntityBase
{
	/// <summary>
	/// Names of finished recipes whose drops wait to be picked up.
	/// </summary>
	[NonSerialized]
	public List<string> table;
	[NonSerialized]
	private PercentView currentView;
	private float myDeltaTime;

	public override void AfterWake()
	{
		if (WhoAmI != EntityTypes.MINE)
			WhoAmI = EntityTypes.FACTORY;
		jobStack = new List<string>();
		table = new List<string>();
	}

	void Start()
	{
		if (player != null)
			player.AnimationComplete += OnAnimationComplete;
		if (Profile.loaded)
			lounch(false);
	}

	public override void lounch(bool forcibly = false)
	{
		if (!lounchDefault(forcibly))
			return;
		// A loaded remaining duration becomes an end time again; a timer that ran out while the
		// game was off ends now.
		if (currentTimer < -2)
			currentTimer = Clocks.time - currentTimer;
		else if (currentTimer > 0 && currentTimer < Clocks.time)
			TimerEnd();
		ChangeViewState(AnimationSituation.NONE);
	}

	public override void stop()
	{
		stopState();
	}

	public override void AttachToParent()
	{
		attachToEntities();
	}

	public override void LoadParameters(JSONObject data)
	{
		loadSaved(data);
		jobStack.Clear();
		if (data.HasField("jobs"))
			jobStack.AddRange(splitNames(data.GetField("jobs").str));
		table.Clear();
		if (data.HasField("table"))
			table.AddRange(splitNames(data.GetField("table").str));
		if (data.HasField("slots"))
			stackSlotAvail = (int)data.GetField("slots").n;
	}

	static List<string> splitNames(string s)
	{
		List<string> result = new List<string>();
		foreach (string n in s.Split(','))
		{
			if (n != string.Empty)
				result.Add(n);
		}
		return result;
	}

	public override JSONObject Serialize()
	{
		JSONObject data = serializeSaved();
		if (data == null)
			return null;
		data.AddField("jobs", string.Join(",", jobStack.ToArray()));
		data.AddField("table", string.Join(",", table.ToArray()));
		data.AddField("slots", stackSlotAvail);
		return data;
	}

	void Update()
	{
		if (!lounched)
			return;
		myDeltaTime += Time.deltaTime;
		if (myDeltaTime < 0.5f)
			return;
		myDeltaTime = 0;
		if (currentTimer > 0 && currentTimer < Clocks.time)
			TimerEnd();
	}

	public override bool revert
	{
		get { return player != null && player.revert; }
		set { if (player != null) player.revert = value; }
	}

	/// <summary>
	/// The end of building leads to the next state; the end of a recipe puts it on the table and
	/// starts the next queued one.
	/// </summary>
	void TimerEnd()
	{
		Traning.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
		currentTimer = -1;
		if (currentState == null)
			return;
		if (currentState.dropItems != null && currentState.dropItems.Length > 0)
		{
			table.Add(currentState.name);
			Traning.changeState(EnableAction.ENTITY_DROP, gameObject);
		}
		if (jobStack.Count > 0 && currentState.plaintState != PlaintState.BROKEN)
		{
			string job = jobStack[0];
			jobStack.RemoveAt(0);
			ChangeState(job);
		}
		else
			NextState();

		if (openMenuOnStateChange)
		{
			openMenuOnStateChange = false;
			Control.instance.ChangeCurrentTarget(gameObject);
			ShowMenu();
		}
	}

	/// <summary>
	/// Starts the recipe when idle, else queues it while a slot is free. The price is paid when
	/// the job is taken.
	/// </summary>
	public override bool setJob(string pName)
	{
		if (currentState == null || currentState.plaintState == PlaintState.BROKEN)
			return false;
		EntityStateType st = GetStateByName(pName);
		if (st == null)
			return false;
		bool idle = currentState.plaintState == PlaintState.EMPTY;
		if (!idle && jobStack.Count >= stackSlotAvail)
			return false;
		if (!payJob(st, pName))
			return false;
		if (idle)
			ChangeState(pName);
		else
		{
			jobStack.Add(pName);
			Sections.changed = true;
		}
		return true;
	}

	public override int boostPrice()
	{
		if (currentTimer < 1 || !Traning.isEnabled(EnableAction.COST_BOOST_PRICE))
			return 0;
		float left = currentTimer - Clocks.time;
		if (left < Game.freeSpeedUpTime)
			return 0;
		return (int)(left / 1800 + 1);
	}

	public override void boost()
	{
		int have = PlayerItems.itemCount(PlayerItems.rubyName);
		int price = boostPrice();
		string product = currentProduct();
		if (have >= price)
		{
			if (currentState != null && currentState.plaintState == PlaintState.BROKEN && product == string.Empty)
				MimeniaFlurry.log("Monetization - Speed-up Construction", MimeniaFlurry.str("Building ID", name) + MimeniaFlurry.num("Rubies", price) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
			else if (product != string.Empty)
				MimeniaFlurry.log("Monetization - Speed-up Production", MimeniaFlurry.str("Resource ID", product) + MimeniaFlurry.num("Rubies", price) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
			PlayerItems.RemoveItem(PlayerItems.rubyName, price, gameObject, "boost");
			Control.Enable();
			// The next timer check finds the end time passed.
			currentTimer = Clocks.time + 1;
			StoryList.speedUp(product);
		}
		else
			StartCoroutine(GUID.instance.notEnoughtDelay(PlayerItems.rubyName, price - have, "Speed-up"));
		Traning.changeState(EnableAction.ENTITY_BOOST);
	}

	/// <summary>
	/// Enters a state and starts its timer. Drops are not paid here: they go to the table.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		EntityStateType next = GetStateByName(stateName);
		if (next == null)
			return;
		currentState = next;
		currentTimer = currentState.timer > 0 ? Clocks.time + currentState.timer : -1;
		currentView = null;
		currentSituation = null;
		ChangeViewState(AnimationSituation.NONE);
		if (Control.instance != null)
			Control.instance.updateState(gameObject);
		if (Profile.loaded && GUID.instance != null && Traning.isEnabled(EnableAction.QUEST_CHECK))
			GUID.instance.facedQList.checkAll(false);
	}

	public override PlaintState ActionState()
	{
		if (currentState == null || currentState.plaintState == PlaintState.NONE)
			return PlaintState.NONE;
		if (currentState.plaintState == PlaintState.EMPTY)
			return PlaintState.EMPTY;
		if (currentState.plaintState == PlaintState.READY)
			return PlaintState.READY;
		if (currentState.plaintState == PlaintState.SOW)
			return currentTimer > 1 ? PlaintState.GROW : PlaintState.READY;
		return PlaintState.GROW;
	}

	public override void NextState()
	{
		if (currentState == null || string.IsNullOrEmpty(currentState.nextState) || currentState.nextState == currentState.name)
			return;
		ChangeState(currentState.nextState);
	}

	/// <summary>
	/// Recipes the building can take: every priced state, whether it is idle or busy.
	/// </summary>
	public override List<menuState> getAvailStates()
	{
		List<menuState> result = new List<menuState>();
		if (currentState == null || currentState.plaintState == PlaintState.BROKEN)
			return result;
		foreach (EntityStateType st in states)
		{
			if (st.requiredItems == null || st.requiredItems.Length < 1)
				continue;
			string icon = string.IsNullOrEmpty(st.iconName) ? st.needIcon() : st.iconName;
			result.Add(new menuState(gameObject, st.name, icon, PlaintState.EMPTY, PlayerItems.itemCount(st.needIcon()).ToString(), st.PlayerLevel));
		}
		return result;
	}

	/// <summary>
	/// TABLE: pays out everything on the table when the storage can take it.
	/// </summary>
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		if (dropType != DropType.TABLE || table.Count < 1)
			return false;
		List<EntityDropItem> all = new List<EntityDropItem>();
		foreach (string job in table)
		{
			EntityStateType st = GetStateByName(job);
			if (st != null && st.dropItems != null)
				all.AddRange(st.dropItems);
		}
		if (!EntityStorage.instance.canAccommodate(all.ToArray()))
		{
			GUID.instance.ShowStoreInc();
			return false;
		}
		harvest();
		return true;
	}

	public override void harvest()
	{
		foreach (string job in table)
			dropState(GetStateByName(job));
		table.Clear();
		Sections.changed = true;
		// A mine waits in its READY state until its yield is picked up.
		if (currentState != null && currentState.plaintState == PlaintState.READY)
			NextState();
		Traning.changeState(EnableAction.ENTITY_DROP_TABLE, gameObject);
		if (Control.instance != null)
			Control.instance.updateState(gameObject);
	}

	void OnAnimationComplete()
	{
		if (currentState == null || currentSituation == null)
			return;
		if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
			ChangeViewState(AnimationSituation.DEFAULT);
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
		{
			currentSituation = EntityAnimal.getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}
		if (currentSituation == null || currentView != null || currentSituation.views == null || currentSituation.views.Length < 1)
			return;
		currentView = currentSituation.views[0];
		if (string.IsNullOrEmpty(currentView.name))
		{
			Hide();
			return;
		}
		if (currentView.playSound && SoundControl.instance.enableSounds && audio != null)
			audio.Play();
		if (playAnimation(currentView))
			Show();
		else
			Hide();
	}

	public string currentProduct()
	{
		if (currentState == null || currentState.dropItems == null)
			return string.Empty;
		foreach (EntityDropItem drop in currentState.dropItems)
		{
			if (drop.itemType != PlayerItems.coinName && drop.itemType != PlayerItems.rubyName)
				return drop.itemType;
		}
		return string.Empty;
	}

	public override void placed()
	{
		ChangeState(defaultState);
		afterPlaced();
	}

	/// <summary>
	/// Something on the table is picked up first; otherwise the menus open.
	/// </summary>
	public override void OnClick()
	{
		if (table.Count > 0 && IsReadyForDrop(DropType.TABLE))
			return;
		ShowMenu();
	}

	public override void ShowMenu()
	{
		if (WhoAmI == EntityTypes.MINE)
			Control.ShowMineMenu(this);
		else
			Control.ShowFactoryMenu(this);
	}
}
