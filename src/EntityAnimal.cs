/*
 * An animal entity that moves through named states, each with an optional timer, required items
 * and drops, and chooses which animation view to play inside the current state. LoadParameters
 * first resets through stop, attaches the animal to a yard and restores its position, state and
 * timer; lounch then finishes start-up from the saved timer. Update checks the timer every half
 * second, and when it expires TimerEnd either moves on through NextState or leaves the state
 * waiting for harvest. ChangeState pays out the drops of the state being left, starts the new
 * state's timer and picks its view. EntityStateType holds per-state settings with a JSON round
 * trip, and EntityDropItem describes one randomized drop.
 */
using System;
using P31RestKit;
using UnityEngine;
using LibUniSWF;

public class EntityAnimal : EntityBase {
	/// <summary>
	/// The view being played from currentSituation; null means the next view change must pick and
	/// start one.
	/// </summary>
	private PercentView currentView;
	[NonSerialized]
	public RandomMove mover;
	public string parentID;

	/// <summary>
	/// Accumulates frame time so that Update only does its work about twice a second.
	/// </summary>
	private float myDeltaTime;
	private float curDeltaTime;

	public override void AfterWake () {
		mover = GetComponent<RandomMove>();
		WhoAmI = EntityTypes.ANIMAL;
	}
	
	/// <summary>
	/// Hooks animation-complete events, then starts only when the profile is loaded; otherwise
	/// lounch is left for later.
	/// </summary>
	void Start () {
		if (player != null) {
			player.AnimationComplete += OnAnimationComplete;
		} else {
			Debug.LogError(name + " doesnt have player!");
		}

		if (Profile.loaded) {
			lounch(false);
		}
	}

	/// <summary>
	/// Restores state and view after loading; the forcibly flag reruns this even when already
	/// started. A saved timer below -2 is an encoded delay: Serialize writes -5 for a zero timer,
	/// which becomes Clocks.time + 5 here. Values from -2 to 0, including the -1 that ChangeState
	/// and TimerEnd use for no running timer, finish the state at once. A value of 1 or more is an
	/// absolute end time, and Update waits for it.
	/// </summary>
	public override void lounch(bool forcibly = false) {
		if (lounched && !forcibly) return;
		lounched = true;

		if (currentState == null || currentState.name == string.Empty) {
			currentState = GetStateByName(defaultState);
			currentSituation = null;
		}

		if (currentState != null && currentSituation == null) {
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
		}

		if (currentTimer < -2) {
			currentTimer = Clocks.time - currentTimer;
		} else {
			if (currentTimer < 1) {
				TimerEnd();
			} else {
				ChangeViewState(AnimationSituation.NONE);
			}
		}
	}
	/// <summary>
	/// Clears the started flag and state so the next lounch or LoadParameters starts from scratch.
	/// </summary>
	public override void stop() {
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	void OnCome() {
		ChangeViewState(AnimationSituation.COME);
	}

	/// <summary>
	/// A saved parentID is looked up directly. Without one, and when renestPets is set, the first
	/// yard whose canAdd accepts this name adopts the animal and its ID is recorded. Any animal
	/// still without a parent goes under the PlayerEntities root.
	/// </summary>
	public override void AttachToParent() {
		if (!string.IsNullOrEmpty(parentID) && myBuildingObject == null) {
			EntityYard yard = PlayerEntities.GetEntityByID<EntityYard>(parentID);
			if (yard != null) {
				myBuildingObject = yard;
				myTrans.parent = myBuildingObject.transform;
				yard.added(this);
			} else {
				Debug.LogError("Animal "+name+" attach error");
			}
		} else if (PlayerEntities.instance.renestPets) {
			EntityYard[] yards = PlayerEntities.instance.GetComponentsInChildren<EntityYard>(true);
			foreach (EntityYard yard in yards) {
				if (yard.canAdd(name)) {
					parentID = yard.GetComponent<EntityBase>().ID;
					myBuildingObject = yard;
					myTrans.parent = myBuildingObject.transform;
					yard.added(this);
					break;
				}
			}
		}

		if (myTrans.parent == null) {
			myTrans.parent = PlayerEntities.instance.gameObject.transform;
		}
	}

	/// <summary>
	/// Falls back to the building's EntityBase ID and caches it in parentID, so Serialize keeps the
	/// link even when it was made in code.
	/// </summary>
	public string ParentID() {
		if (parentID != string.Empty) {
			return parentID;
		}

		if (myBuildingObject) {
			EntityBase eb = myBuildingObject.GetComponent<EntityBase>();
			if (eb != null && eb.ID != string.Empty) {
				parentID = eb.ID;
				return eb.ID;
			}
		}

		return string.Empty;
	}

	public override void LoadParameters (JSONObject data) {
		// The state is read before stop(), because stop clears currentState.
		string cState = string.Empty;
		if (data.HasField("state")) {
			cState = data.GetField("state").str;
		}
		stop();

		if (data.HasField("ID")) {
			ID = data.GetField("ID").str;
		}
		if (data.HasField("PARENT_ID")) {
			parentID = data.GetField("PARENT_ID").str;
		} else {
			parentID = string.Empty;
		}

		// Attaching comes before the position is set, so the saved X and Z are applied once the
		// new transform parent is in place.
		AttachToParent();
		
		if (data.HasField("positionX")) {
			myTrans.position = new Vector3(data.GetField("positionX").n, myTrans.position.y, data.GetField("positionZ").n);
		}
		// When both key pairs are present, the later X and Z pair wins.
		if (data.HasField("X")) {
			myTrans.position = new Vector3(data.GetField("X").n, myTrans.position.y, data.GetField("Z").n);
		}
		if (cState != string.Empty) {
			currentState = GetStateByName(cState);
			currentSituation = null;
			// A restored state stops any walk in progress, so movement does not continue into the
			// saved state.
			if (mover) mover.Stop(false);
		}
		if (data.HasField("timer") && data.GetField("timer").str != string.Empty) {
			// Int64.Parse throws on text that is not an integer; an empty string is skipped by the
			// check above.
			currentTimer = Int64.Parse(data.GetField("timer").str);
		}
		
		ChangeViewState(AnimationSituation.NONE);
	}

	public override JSONObject Serialize() {
		// Nothing is saved when shopItem has the same name as this object.
		if (shopItem != null && shopItem.name == name) {
			return null;
		}

		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("X", myTrans.position.x);
		data.AddField("Z", myTrans.position.z);
		data.AddField("PARENT_ID", ParentID());
		data.AddField("asset", gameObject.name);
		data.AddField("ID", ID);
		if (currentState != null && currentState.name != null && currentState.name != string.Empty) {
			data.AddField("state", currentState.name);
		}
		// A zero timer is written as "-5", which lounch turns into an end time five Clocks units
		// later.
		if (currentTimer == 0) {
			data.AddField("timer", "-5");
		} else {
			data.AddField("timer", currentTimer.ToString());
		}

		return data;
	}

	

	
	/// <summary>
	/// Runs only after lounch, and only once at least 0.5 seconds have gathered; a timer above 0
	/// that Clocks.time has passed calls TimerEnd.
	/// </summary>
	void Update () {
		if (!lounched) {
			return;
		}

		myDeltaTime += Time.deltaTime;
		if (myDeltaTime < 0.5f) {
			return;
		}

		curDeltaTime = myDeltaTime;
		myDeltaTime = 0;

		if (currentTimer > 0 && currentTimer < Clocks.time) {
			TimerEnd();
		}

		curDeltaTime = 0;
	}

	/// <summary>
	/// Passes straight through to the player's revert flag; with no player it reads false and
	/// ignores writes.
	/// </summary>
	public override bool revert {
		get
		{
			return player != null ? player.revert : false;
		}
		set
		{
			if(player != null) player.revert = value;
		}
	}

	/// <summary>
	/// Sets the timer to -1 so Update stops firing. A state without drops moves on by itself only
	/// when its next state costs nothing, since paying needs the player's action. A state with
	/// drops stays put for harvest and refreshes its view. A menu request from boost then opens the
	/// menu when there is something to collect, or else just re-enables control.
	/// </summary>
	public void TimerEnd () {
		Traning.changeState(EnableAction.ENTITY_TIMER_END, gameObject);
		currentTimer = -1;
		if (currentState.dropItems == null || currentState.dropItems.Length < 1) {
			if (currentState != null && currentState.nextState != null && currentState.nextState != string.Empty) {
				EntityStateType nstate = GetStateByName(currentState.nextState);
				if (nstate.requiredItems == null || nstate.requiredItems.Length < 1) {
					NextState();
				}
			}
		} else {
			ChangeViewState(AnimationSituation.NONE);
		}

		if (openMenuOnStateChange) {
			openMenuOnStateChange = false;

			if (currentState.dropItems.Length > 0) {
				Control.instance.ChangeCurrentTarget(gameObject);
				ShowMenu();
			} else {
				Control.Enable();
			}
		}
	}



	/// <summary>
	/// Returns the required items when any count is short. When all are affordable it removes them
	/// from the player and returns null, so a null result means the cost has already been paid.
	/// </summary>
	ItemPrice[] getPrice(string pName) {
		EntityStateType nstate = GetStateByName(pName);
		if (nstate.requiredItems.Length > 0) {
			foreach (ItemPrice pr in nstate.requiredItems) {
				if (PlayerItems.itemCount(pr.typeName) < pr.count) {
					return nstate.requiredItems;
				}
			}

			foreach (ItemPrice pr in nstate.requiredItems) {
				PlayerItems.RemoveItem(pr.typeName, pr.count, gameObject, "seed");
			}
		}

		return null;
	}

	/// <summary>
	/// Sowing is accepted only while the current state is EMPTY.
	/// </summary>
	public override bool setJob(string pName) {
		if (currentState != null && currentState.plaintState == PlaintState.EMPTY) {
			if (sow(pName)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// plaintName is the name of the state to enter; when the player is short, a notice for the
	/// missing items is shown and the state is unchanged.
	/// </summary>
	public bool sow(string plaintName) {
		ItemPrice[] req = getPrice(plaintName);
		if (req != null) {
			GUID.instance.notEnought(req, this, plaintName);
			return false;
		}

		ChangeState(plaintName);
		return true;
	}

	/// <summary>
	/// Costs one ruby per started 1800 Clocks units still left, plus one. With 4000 remaining: 4000
	/// / 1800 = 2.22, plus 1 gives 3.22, truncated to 3. Finished timers, or training that has not
	/// enabled the cost, give 0.
	/// </summary>
	public override int boostPrice() {
		if (currentTimer < 1 || !Traning.isEnabled(EnableAction.COST_BOOST_PRICE, string.Empty)) {
			return 0;
		}
		
		float remainTime = currentTimer - Clocks.time;
		return (int)(remainTime / 1800 + 1);
	}

	/// <summary>
	/// Spends the rubies, logs the speed-up to analytics, then sets the timer one unit ahead so the
	/// next Update poll ends the state. Errors while logging are caught so they cannot block the
	/// purchase. When another similar entity is nearby the selection moves to it; otherwise
	/// TimerEnd is told to open this entity's menu.
	/// </summary>
	public override void boost() {
		int playerRuby = PlayerItems.itemCount("ruby");
		int boostCount = boostPrice();
		string boostProduct = currentProduct();
		
		if (playerRuby >= boostCount) {
			try {
				if (currentState != null && currentState.plaintState == PlaintState.BROKEN && boostProduct == string.Empty) {
					MimeniaFlurry.log("Monetization - Speed-up Construction",
					                 MimeniaFlurry.str("Building ID", name) + MimeniaFlurry.num("Rubies", boostCount) + 
					                 MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + 
					                 MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
				} else if(boostProduct != string.Empty) {
					MimeniaFlurry.log("Monetization - Speed-up Production",
					                 MimeniaFlurry.str("Resource ID", boostProduct) + MimeniaFlurry.num("Rubies", boostCount) + 
					                 MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + 
					                 MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());

					MimeniaFlurry.log("Monetization - Speed-up Production - " + boostProduct,
					                 MimeniaFlurry.str("Resource ID", boostProduct) + MimeniaFlurry.num("Rubies", boostCount) + 
					                 MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + 
					                 MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
				}
			} catch {
				Debug.LogError("Error log when boost");
			}

			PlayerItems.RemoveItem("ruby", boostCount, gameObject, "boost");

			// The selection change is made through a coroutine so it happens after this frame.
			EntityBase near = findNearSimilar(this);
			if (near != null) {
				StartCoroutine(Control.instance.delayChangeTarget(near.gameObject));
			} else {
				openMenuOnStateChange = true;
			}

			currentTimer = Clocks.time + 1;
			StoryList.speedUp(boostProduct);
		} else {
			StartCoroutine(GUID.instance.notEnoughtDelay("ruby", boostCount - playerRuby, "Speed-up"));
		}

		Traning.changeState(EnableAction.ENTITY_BOOST, null);
	}

	/// <summary>
	/// Does nothing until states exist and PlayerItems is ready. The drops of the state being left
	/// are paid out first. Each drop rolls 0 to 99 against its chance, so a chance of 30 drops on
	/// rolls 0 to 29. The new timer is an absolute end time: Clocks.time plus the state's timer, or
	/// -1 when the state has none.
	/// </summary>
	public override void ChangeState (string stateName) {
		if (states.Length == 0 || PlayerItems.instance == null) {
			return;
		}

		if (currentState != null && currentState.dropItems != null && currentState.dropItems.Length > 0) {
			Traning.changeState(EnableAction.ENTITY_DROP, gameObject);

			foreach (EntityDropItem drop in currentState.dropItems) {
				if (UnityEngine.Random.Range(0, 100) < drop.chance) {
					// Random.Range with ints leaves out its maximum, so maxCount + 1 lets maxCount be
					// rolled.
					int dCount = UnityEngine.Random.Range(drop.minCount, drop.maxCount + 1);
					dropItem(drop.itemType, dCount, "Harvest");
				}
			}
		}
		currentState = GetStateByName(stateName);
		if (currentState.timer > 0) {
			currentTimer = Clocks.time + currentState.timer;
		} else {
			currentTimer = -1;
		}

		// Clearing both view fields makes ChangeViewState pick a fresh situation from the new
		// state.
		currentView = null;
		currentSituation = null;
		ChangeViewState(AnimationSituation.NONE);
		if (gameObject != null && Control.instance != null) {
			Control.instance.updateState(gameObject);
		}

		if (Profile.loaded && GUID.instance != null && Traning.isEnabled(EnableAction.QUEST_CHECK, string.Empty)) {
			GUID.instance.facedQList.checkAll();
		}
	}

	/// <summary>
	/// SOW states report GROW while a timer above 1 is running and READY after it. Any state not
	/// named here reports GROW.
	/// </summary>
	public override PlaintState ActionState () {
		if (currentState == null || currentState.plaintState == PlaintState.NONE) {
			return PlaintState.NONE;
		}

		if (currentState.plaintState == PlaintState.EMPTY) {
			return PlaintState.EMPTY;
		}

		if (currentState.plaintState == PlaintState.READY) {
			return PlaintState.READY;
		}

		if (currentState.plaintState == PlaintState.SOW) {
			if (currentTimer > 1) {
				return PlaintState.GROW;
			} else {
				return PlaintState.READY;
			}
		}

		return PlaintState.GROW;
	}
	
	/// <summary>
	/// A nextState naming the current state is ignored, so a state cannot restart itself this way.
	/// </summary>
	public override void NextState () {
		if (currentState == null) {
			return;
		}
		if (currentState.nextState != string.Empty) {
			if (currentState.nextState == currentState.name) {
				return;
			}
			ChangeState(currentState.nextState);
		}
	}
				
	/// <summary>
	/// A name or situation match wins first. In RANDOM mode a roll from 0 to 98 is compared with
	/// running chance sums: with chances 30 and 50 and a roll of 40, the first sum 30 is not above
	/// 40, but 80 is, so the second is returned. If no sum passes the roll, the first weighted
	/// situation is used, and then the first situation. SERIESLY returns the situation after cs,
	/// wrapping to the first. Other modes take the first DEFAULT situation, or else the first one.
	/// </summary>
	public static SituationView getSituation (EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null) {
		SituationView result = null;

		if (state == null) {
			return null;
		}

		if (!string.IsNullOrEmpty(pName) || pSit != AnimationSituation.NONE) {
			foreach (SituationView s in state.situations) {
				if (s.name == pName || (s.situation == pSit && pSit != AnimationSituation.NONE)) {
					return s;
				}
			}
		}

		if (state.AutoChangeType == changeViewType.RANDOM) {
			int roll = UnityEngine.Random.Range(0, 99);
			int chanceSum = 0;
			SituationView firstWeighted = null;

			for (int i = 0; i < state.situations.Length; i++) {
				SituationView s = state.situations[i];
				if (s.AutoUseChance > 0) {
					if (firstWeighted == null) {
						firstWeighted = s;
					}
					chanceSum += s.AutoUseChance;
					if (chanceSum > roll) {
						return s;
					}
				}
			}

			if (firstWeighted != null) {
				return firstWeighted;
			} else if (result != null) {
				return result;
			} else if (state.situations.Length > 0) {
				return state.situations[0];
			}
		} else if (state.AutoChangeType == changeViewType.SERIESLY) {
			if (cs != null) {
				for (int i = 0; i < state.situations.Length - 1; i++) {
					if (state.situations[i] == cs) {
						return state.situations[i+1];
					}
				}
			}

			return state.situations[0];
		}

		foreach (SituationView s in state.situations) {
			if (s.situation == AnimationSituation.DEFAULT) {
				return s;
			} else if (result == null) {
				result = s;
			}
		}

		return result;
	}

	public override bool IsReadyForDrop (DropType dropType = DropType.FIELD) {
		if (currentTimer < 1 && currentState.dropItems.Length > 0 && dropType == DropType.FIELD) {
			if (EntityStorage.instance.canAccommodate(currentState.dropItems)) {
				if (getPrice(currentState.nextState) != null) {
					GUID.instance.notEnought(GetStateByName(currentState.nextState).requiredItems, this, currentState.nextState);
					return false;
				}
				return true;
			}
			GUID.instance.ShowStoreInc();
		}

		return false;
	}

	
	public override void harvest () {
		NextState();
		Traning.changeState(EnableAction.ENTITY_HARVEST, null);
	}

	public override void Show() {
		if (texturedObject && !texturedObject.activeSelf) {
			texturedObject.SetActive(true);
		}
	}
	public override void Hide() {
		if (texturedObject && texturedObject.activeSelf) {
			texturedObject.SetActive(false);
		}
	}

	/// <summary>
	/// Move situations keep replaying their own situation. TODEFAULT returns to DEFAULT after any
	/// other situation; RANDOM rolls again; SERIESLY steps to the next situation. In any other
	/// mode, a view that is already set means nothing changes. The first view of the chosen
	/// situation is then played, and if it cannot play, ChangeViewState picks again.
	/// </summary>
	void OnAnimationComplete () {
		if (currentSituation != null && (
			currentSituation.situation == AnimationSituation.MOVEBACK
		 || currentSituation.situation == AnimationSituation.MOVEFORW
		 || currentSituation.situation == AnimationSituation.MOVELEFT
		 || currentSituation.situation == AnimationSituation.MOVERIGHT
		)) {

		} else if (currentSituation != null && currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT) {
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
			currentView = null;
		} else if (currentSituation != null && currentState.AutoChangeType == changeViewType.RANDOM ) {
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.NONE);
			currentView = null;
		} else if (currentSituation != null && currentState.AutoChangeType == changeViewType.SERIESLY ) {
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.NONE, currentSituation);
			currentView = null;
		} else if (currentView != null) {
			return;
		}

		if (currentSituation == null && currentState != null) {
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.NONE, currentSituation);
			currentView = null;
		}

		if (currentSituation.views != null && currentSituation.views.Length > 0) {
			currentView = currentSituation.views[0];
		}


		if (currentView != null && !string.IsNullOrEmpty(currentView.name)) {
			if (!playAnimation(currentView, 0, false)) {
				ChangeViewState(AnimationSituation.NONE);
			}
		} else {
			ChangeViewState(AnimationSituation.NONE);
		}
	}

	/// <summary>
	/// NONE keeps the current situation and only fills in a missing view; another value switches
	/// situations when it differs. RANDOMMOVE hands control to the mover and picks again when the
	/// walk cannot start. For frame and situation animations, CLICK always clears the view so every
	/// click replays it. The texture is shown only when playback starts.
	/// </summary>
	public override void ChangeViewState (AnimationSituation pSituation) {
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE)) {
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		} 

		if (currentSituation != null) {
			if (currentSituation.situation == AnimationSituation.RANDOMMOVE) {
				if (mover != null) {
					if (!mover.Walk()) {
						currentSituation = getSituation(currentState, string.Empty, pSituation);
					}
				} else {
					currentSituation = getSituation(currentState, string.Empty, pSituation);
				}
			} else if (currentSituation.animation == AnimationType.FRAME || currentSituation.animation == AnimationType.SITUATION) {
				if (currentSituation.situation == AnimationSituation.CLICK) {
					currentView = null;
				}

				if (currentView == null) {
					currentView = currentSituation.views[0];
					if (!string.IsNullOrEmpty(currentView.name)) {
						if (currentView.playSound && SoundControl.instance.enableSounds && audio != null) {
							audio.Play();
						}
						if (playAnimation(currentView, 0)) {
							Show();
						} else {
							Hide();
						}
					} else {
						Hide();
					}
				}
			}
		}
	}

	/// <summary>
	/// The first drop that is neither coin nor ruby counts as the product; boost uses it for its
	/// analytics and StoryList.speedUp.
	/// </summary>
	public string currentProduct() {
		if (currentState == null || currentState.dropItems == null) {
			return string.Empty;
		}

		foreach (EntityDropItem drop in currentState.dropItems) {
			if (drop.itemType != "coin" && drop.itemType != "ruby") {
				return drop.itemType;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// A docked animal is registered with its yard again before it is reset to the default state.
	/// </summary>
	public override void placed() {
		if (docked && (myBuildingObject != null)) {
			EntityYard yard = myBuildingObject.GetComponent<EntityYard>();
			if (yard) {
				yard.added(this);
			}
			Traning.changeState(EnableAction.ENTITY_PLACED_DOCK, null);
		}

		ChangeState(defaultState);
		afterPlaced();
	}

	public override void OnClick () {
		ChangeViewState(AnimationSituation.CLICK);
	}

	public override void ShowMenu () { 
		Control.ShowSimpleMenu(this);
	}

	/// <summary>
	/// The lookup uses this object's name, so itemName does not affect the result.
	/// </summary>
	public override EntityStateType getCraftState (string itemName) {
		return GetStateByName(name);
	}
}


[Serializable]
public class EntityControlCollider {
	public Collider colliderObject;
	public Vector3 center;
}

/// <summary>
/// Settings for one named state, plus a JSON round trip for the values that can be overridden at
/// runtime.
/// </summary>
[Serializable]
public class EntityStateType {
	public string name;
	[Sprite]
	public string iconName;
	public int timer;
	public ItemPrice[] requiredItems;
	public EntityDropItem[] dropItems;
	public SituationView[] situations;
	public changeViewType AutoChangeType;
	public PlaintState plaintState;
	public bool autoDrop;
	public string nextState;
	public int PlayerLevel = 1;

	public int countCanDrop;
	public int droppedCount;

	public bool showHider;

	/// <summary>
	/// Caches: -1 means not yet computed. unserialize clears them, as it may replace the items.
	/// </summary>
	private int dc = -1;
	private int nc = -1;

	/// <summary>
	/// Gives the maxCount of the first drop other than experience, or 0 when there is none, and
	/// caches the result.
	/// </summary>
	public int dropCount() {
		if (dc < 0) {
			foreach (EntityDropItem ent in dropItems) {
				if (ent.itemType != "experience") {
					dc = ent.maxCount;
					break;
				}
			}
			if (dc < 0) {
				dc = 0;
			}
		}
		return dc;
	}

	/// <summary>
	/// Only the first required item gives the icon and the count.
	/// </summary>
	public string needIcon() {
		if (requiredItems.Length > 0) {
			return requiredItems[0].typeName;
		}
		return string.Empty;
	}

	public int needCount() {
		if (nc < 0) {
			if (requiredItems.Length > 0) {
				nc = requiredItems[0].count;
			} else {
				nc = 0;
			}
		}

		return nc;
	}

	public JSONObject serialize() {
		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);

		j.AddField("name", this.name);

		JSONObject required = new JSONObject(JSONObject.Type.ARRAY);

		if (requiredItems != null) {
			foreach (ItemPrice item in requiredItems) {
				if (item != null) {
					required.Add(item.serialize());
				}
			}
		}

		j.AddField("required", required);
		

		JSONObject drops = new JSONObject(JSONObject.Type.ARRAY);
		if (dropItems != null) {
			foreach (EntityDropItem item in dropItems) {
				if (item != null) {
					drops.Add(item.serialize());
				}
			}
		}

		j.AddField("drops", drops);
		
		j.AddField("timer", timer);
		// droppedCount is saved only when the state limits drops and some have been made.
		if (countCanDrop > 0 && droppedCount > 0) {
			j.AddField("droppedCount", droppedCount);
		}

		return j;
	}

	/// <summary>
	/// Data for a different name is ignored. The timer is overwritten only by a positive value.
	/// Entries without a name are skipped, so they leave null slots at the end of the arrays, which
	/// serialize then skips.
	/// </summary>
	public void unserialize(JSONObject data) {
		if (data.HasField("name") && data.GetField("name").str == name) {
			dc = -1;
			nc = -1;
			int cc = 0;
			if (data.HasField("timer")) {
				cc = (int) data.GetField("timer").n;
				if (cc > 0) {
					timer = cc;
				}
			}

			cc = 0;
			JSONObject items = data.GetField("required");
			if (items != null) {
				requiredItems = new ItemPrice[items.list.Count];
				foreach (JSONObject jo in items.list) {
					if (jo != null && jo.HasField("name")) {
						requiredItems[cc++] = new ItemPrice(jo);
					}
				}
			}

			items = data.GetField("drops");
			if (items != null) {
				cc = 0;
				dropItems = new EntityDropItem[items.list.Count];
				foreach(JSONObject jo in items.list) {
					if (jo != null && jo.HasField("name")) {
						dropItems[cc++] = new EntityDropItem(jo);
					}
				}
			}

			if (data.HasField("droppedCount")) {
				droppedCount = (int) data.GetField("droppedCount").n;
			}
		}
	}
}

/// <summary>
/// One possible drop: an item type, a count range and a percent chance that ChangeState rolls
/// against.
/// </summary>
[Serializable]
public class EntityDropItem {
	public string itemType;

	public int minCount = 1;
	public int maxCount = 1;
	/// <summary>
	/// Rolled against 0 to 99, so 100 always drops and 0 never does.
	/// </summary>
	public int chance = 100;

	/// <summary>
	/// Reads the keys that serialize writes; with null data the defaults of one item at 100 percent
	/// stay.
	/// </summary>
	public EntityDropItem (JSONObject data) {
		if (data != null) {
			itemType = data.GetField("name").str;
			minCount = (int) data.GetField("min").n;
			maxCount = (int) data.GetField("max").n;
			chance = (int) data.GetField("chance").n;
		}
	}

	public EntityDropItem (string pName) {
		itemType = pName;
	}
	
	/// <summary>
	/// Fixes the count by setting both bounds to the same value, so the count roll always gives
	/// exactly that count.
	/// </summary>
	public EntityDropItem (string pName, int count) {
		itemType = pName;
		minCount = count;
		maxCount = count;
	}

	public JSONObject serialize() {
		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);

		j.AddField("name", itemType);
		j.AddField("min", minCount);
		j.AddField("max", maxCount);
		j.AddField("chance", chance);

		return j;
	}
}
