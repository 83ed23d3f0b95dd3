using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A field. From "idle" (EMPTY) a seed starts a crop state named after it (SOW, timer, the seed
/// as price, the crop as drops); when the timer ends the crop is harvested back to "idle", which
/// pays out the drops. The views follow the growth percent.
/// </summary>
public class EntityGardenBed : EntityBase
{
	/// <summary>
	/// Time gathered since the last timer check; LUWindow sets it below zero to stagger beds.
	/// </summary>
	[NonSerialized]
	public float myDeltaTime;
	[NonSerialized]
	private PercentView currentView;
	private float nextPercent;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.GARDENBED;
	}

	void Start()
	{
		if (player != null)
			player.AnimationComplete += OnAnimationComplete;
		else
			Debug.LogError(name + " doesnt have player!");

		if (Profile.loaded)
			lounch(false);
	}

	public override void lounch(bool forcibly = false)
	{
		if (!lounchDefault(forcibly))
			return;
		// A loaded remaining duration (-3 and below) becomes an end time again; -2 to 0 count as
		// finished.
		if (currentTimer < -2)
			currentTimer = Clocks.time - currentTimer;
		else if (currentTimer < 1)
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
	}

	public override JSONObject Serialize()
	{
		return serializeSaved();
	}

	void Update()
	{
		if (!lounched)
			return;
		myDeltaTime += Time.deltaTime;
		if (myDeltaTime < 0.5f)
			return;
		myDeltaTime = 0;
		if (currentTimer > 0)
		{
			if (currentTimer < Clocks.time)
				TimerEnd();
			else if (percent >= nextPercent)
				ChangeViewState(AnimationSituation.NONE);
		}
	}

	public override bool revert
	{
		get { return player != null && player.revert; }
		set { if (player != null) player.revert = value; }
	}

	/// <summary>
	/// A crop with drops waits for the harvest; a state without drops moves on by itself when the
	/// next one costs nothing.
	/// </summary>
	public void TimerEnd()
	{
		Traning.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
		currentTimer = -1;
		nextPercent = -1;
		if (currentState == null)
			return;
		if (currentState.dropItems == null || currentState.dropItems.Length < 1)
		{
			EntityStateType next = GetStateByName(currentState.nextState);
			if (next != null && (next.requiredItems == null || next.requiredItems.Length < 1))
				NextState();
		}
		else
			ChangeViewState(AnimationSituation.NONE);

		if (openMenuOnStateChange)
		{
			openMenuOnStateChange = false;
			if (currentState.dropItems != null && currentState.dropItems.Length > 0)
			{
				Control.instance.ChangeCurrentTarget(gameObject);
				ShowMenu();
			}
			else
				Control.Enable();
		}
	}

	/// <summary>
	/// Sows pName on an empty bed: a last seed asks first, a missing seed opens the purchase.
	/// </summary>
	public override bool setJob(string pName)
	{
		if (ActionState() != PlaintState.EMPTY)
			return false;
		EntityStateType st = GetStateByName(pName);
		if (st == null)
			return false;
		if (!payJob(st, pName))
			return false;
		ChangeState(pName);
		return true;
	}

	/// <summary>
	/// One ruby per started half hour left; free without a timer or while training turns prices
	/// off.
	/// </summary>
	public override int boostPrice()
	{
		if (currentTimer < 1 || !Traning.isEnabled(EnableAction.COST_BOOST_PRICE))
			return 0;
		float left = currentTimer - Clocks.time;
		return (int)(left / 1800 + 1);
	}

	public override void boost()
	{
		int have = PlayerItems.itemCount(PlayerItems.rubyName);
		int price = boostPrice();
		string product = currentProduct();
		if (have >= price)
		{
			if (product != string.Empty)
				MimeniaFlurry.log("Monetization - Speed-up Production", MimeniaFlurry.str("Resource ID", product) + MimeniaFlurry.num("Rubies", price) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
			PlayerItems.RemoveItem(PlayerItems.rubyName, price, gameObject, "boost");
			EntityBase near = findNearSimilar(this);
			if (near != null)
				StartCoroutine(Control.instance.delayChangeTarget(near.gameObject));
			else
				openMenuOnStateChange = true;
			// The next timer check finds the end time passed and finishes the crop.
			currentTimer = Clocks.time + 1;
			StoryList.speedUp(product);
		}
		else
			StartCoroutine(GUID.instance.notEnoughtDelay(PlayerItems.rubyName, price - have, "Speed-up"));
		Traning.changeState(EnableAction.ENTITY_BOOST);
	}

	/// <summary>
	/// Leaving a state pays out its drops, so going back to "idle" is the harvest.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		if (states == null || states.Length == 0 || PlayerItems.instance == null)
			return;
		EntityStateType next = GetStateByName(stateName);
		if (next == null)
			return;
		if (currentState != null && currentState.dropItems != null && currentState.dropItems.Length > 0)
		{
			Traning.changeState(EnableAction.ENTITY_DROP, gameObject);
			dropState(currentState);
		}
		currentState = next;
		currentTimer = currentState.timer > 0 ? Clocks.time + currentState.timer : -1;
		currentView = null;
		currentSituation = null;
		nextPercent = -1;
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
	/// Ready when the crop is grown, the storage takes the drops and the next state is paid.
	/// </summary>
	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		if (dropType != DropType.FIELD || currentState == null || currentTimer > 0)
			return false;
		if (currentState.dropItems == null || currentState.dropItems.Length < 1)
			return false;
		if (!EntityStorage.instance.canAccommodate(currentState.dropItems))
		{
			GUID.instance.ShowStoreInc();
			return false;
		}
		ItemPrice[] missing = takePrice(currentState.nextState);
		if (missing != null)
		{
			GUID.instance.notEnought(missing, this, currentState.nextState);
			return false;
		}
		return true;
	}

	public override void harvest()
	{
		NextState();
		Traning.changeState(EnableAction.ENTITY_HARVEST);
	}

	void OnAnimationComplete()
	{
		if (currentState == null || currentSituation == null)
			return;
		if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
		{
			currentSituation = EntityAnimal.getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
			currentView = null;
			nextPercent = -1;
			ChangeViewState(AnimationSituation.NONE);
		}
	}

	/// <summary>
	/// PERCENT and STATIC situations show the last view whose percent the growth has reached;
	/// FRAME and SITUATION ones play their first view.
	/// </summary>
	public override void ChangeViewState(AnimationSituation pSituation)
	{
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
		{
			currentSituation = EntityAnimal.getSituation(currentState, string.Empty, pSituation);
			currentView = null;
			nextPercent = -1;
		}
		if (currentSituation == null || currentSituation.views == null || currentSituation.views.Length < 1)
			return;

		PercentView view = currentView;
		if (currentSituation.animation == AnimationType.PERCENT || currentSituation.animation == AnimationType.STATIC)
		{
			if (percent < nextPercent && currentTimer >= 1)
				return;
			float p = percent;
			int n = currentSituation.views.Length;
			for (int i = 0; i < n; i++)
			{
				if (p < currentSituation.views[i].percent && view != null)
					break;
				view = currentSituation.views[i];
				nextPercent = i < n - 1 ? currentSituation.views[i + 1].percent : 100;
			}
		}
		else if (view == null)
			view = currentSituation.views[0];
		else
			return;

		bool restart = view != currentView;
		currentView = view;
		if (string.IsNullOrEmpty(view.name))
		{
			Hide();
			return;
		}
		if (restart && view.playSound && SoundControl.instance.enableSounds && audio != null)
			audio.Play();
		if (playAnimation(view, 0, restart))
			Show();
		else
			Hide();
	}

	/// <summary>
	/// The first drop that is not money names the crop.
	/// </summary>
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

	public override void OnClick()
	{
		ShowMenu();
	}

	public override void ShowMenu()
	{
		Control.ShowSimpleMenu(this);
	}
}
