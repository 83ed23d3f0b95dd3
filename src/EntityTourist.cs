/*
 * Runs a visiting mob that walks a path, asks the player for a randomly chosen craftable item, and
 * pays out coins and experience once the request is met. lounch picks the default state and its
 * DEFAULT situation. Update then polls every half second and advances RANDOM and SERIESLY states
 * through UpdateState. UpdateState either pays out the state's drop items or moves to the next
 * state, and OnStateUpdate starts path movement for MOVING and MOVINGBACK states before refreshing
 * the animation through ChangeViewState. execQuest charges the requested items, then rewrites the
 * request and reward of every EMPTY state from the canAsk list built by calcCanAsk. The player's
 * animation-complete callback picks the next situation for TODEFAULT, RANDOM and SERIESLY states.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityTourist : EntityBase
{
	/// <summary>
	/// ActionState reports a SOW state as GROW only while this is true, and as READY otherwise.
	/// </summary>
	[System.NonSerialized]	public bool timerOn = false;
	[System.NonSerialized]	public RandomMove mover;
	[System.NonSerialized]	public Pather path;
	/// <summary>
	/// Null means the next ChangeViewState or OnAnimationComplete pass takes views[0] of the
	/// current situation and plays it.
	/// </summary>
	PercentView currentView = null;

	/// <summary>
	/// Frame time piles up here until it reaches half a second; at 60 fps that is about 30 frames
	/// per state update.
	/// </summary>
	float myDeltaTime = 0;
	/// <summary>
	/// Holds the half-second batch only while Update runs UpdateState, so seriesTimer grows by real
	/// elapsed time; calls from anywhere else see zero.
	/// </summary>
	float curDeltaTime = 0;
	/// <summary>
	/// Time spent in the current FRAME or SITUATION situation, compared against its PlayTime.
	/// </summary>
	float seriesTimer = 0;
	Bage bage = null;
	Vector3 screenPoint;
	/// <summary>
	/// Item names the tourist may still request; each one is removed when assigned, and the list is
	/// rebuilt once it is empty.
	/// </summary>
	List<string> canAsk = null;

	public override void AfterWake()
	{
		bage = GetComponent<Bage> ();
		mover = GetComponent<RandomMove> ();
		path = GetComponent<Pather> ();
		WhoAmI = EntityTypes.MOB;
	}

	/// <summary>
	/// Subscribes to the player's animation-complete event; if the profile is already loaded the
	/// tourist starts at once, otherwise lounch comes later through LoadParameters.
	/// </summary>
	void Start()
	{
		if (player!=null)
			player.AnimationComplete += new AnimationCompleteHandler(OnAnimationComplete);
		else
			Debug.LogError (name + " doesnt have player!");
		if(Profile.loaded) lounch(false);
	}

	/// <summary>
	/// Without forcibly, a second call does nothing. A missing or unnamed state falls back to
	/// defaultState with its DEFAULT situation; passing NONE to OnStateUpdate keeps that situation.
	/// </summary>
	public override void lounch(bool forcibly=false)
	{
		if(lounched && !forcibly)return; lounched = true;
		switchIconsOff ();
		if(path)path.first = true;
		if(currentState == null || currentState.name == string.Empty)
		{
			currentState = GetStateByName(defaultState);
			currentSituation = null;
		}
		if(currentState != null && currentSituation == null)
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
		OnStateUpdate (AnimationSituation.NONE);
	}

	/// <summary>
	/// Clearing the state makes the next lounch start again from defaultState.
	/// </summary>
	public override void stop()
	{
		lounched = false;
		currentState = null;
		currentSituation = null;
	}

	public override void AttachToParent()
	{
	}

	public override void LoadParameters(JSONObject data)
	{
		lounch(false);
	}

	public override JSONObject Serialize()
	{
		return null;
	}

	/// <summary>
	/// Only runs at most twice a second; a hidden model is shown again once its screen point is
	/// within 50 pixels of the left, right or bottom edge and below the top edge.
	/// </summary>
	void Update()
	{
		if(!lounched)return;
		myDeltaTime+=Time.deltaTime;
		if(myDeltaTime<0.5f)return;
		if(texturedObject!=null && !texturedObject.activeSelf)
		{
			screenPoint=Camera.main.WorldToScreenPoint(myTrans.position);
			if(screenPoint.x>-50 && screenPoint.y>-50 && screenPoint.x<Screen.width+50 && screenPoint.y<Screen.height)Show ();
		}
		curDeltaTime = myDeltaTime;
		myDeltaTime = 0f;
		if(currentState != null)
		{
			// Only timed state types advance here; MOVING states wait for their path, and
			// TODEFAULT states wait for animation callbacks.
			if(currentState.AutoChangeType==changeViewType.RANDOM || currentState.AutoChangeType==changeViewType.SERIESLY)
			{ UpdateState(false, false, AnimationSituation.NONE); }
		}
		curDeltaTime = 0f;
	}

	public override bool revert{
		get{
			if(player!=null)
				return player.revert;
			return false;
		}
		set{
			if(player!=null)
				player.revert = value;
		}
	}

	public void switchIconsOff()
	{
		if(bage!=null)
		{
			bage.switchIconsOff();
		}
	}

	void OnBecameVisible()
	{
		switchIconsOn (1);
	}

	public void switchIconsOn(int div=1)
	{
		if(bage!=null)
		{
			bage.switchIconsOn(div);
		}
	}

	/// <summary>
	/// Precedence makes the else branch read (state present and not a moving type) or success, so a
	/// MOVING or MOVINGBACK state advances only on success. A state with drop items pays out only
	/// on action or autoDrop, and Drop advances by itself. STAY additionally turns the icons on
	/// with divisor 3 at the end.
	/// </summary>
	public void UpdateState(bool action, bool success, AnimationSituation pSituation)
	{
		bool force = false;
		if(states.Length == 0) return;
		if(pSituation==AnimationSituation.STAY)
		{
			force = true;
		}
		if(currentState!=null && currentState.dropItems!=null && currentState.dropItems.Length>0)
		{
			if(action || currentState.autoDrop){
				Drop();
			}
		}
		else
		{
			if(currentState!=null && 
			   (currentState.AutoChangeType!=changeViewType.MOVING && 
			 	currentState.AutoChangeType!=changeViewType.MOVINGBACK 
			 ) ||		
			   success 
			   )
				NextState();
		}

		OnStateUpdate (pSituation);
		if(force)switchIconsOn (3);
	}

	/// <summary>
	/// The random walker is stopped before the path starts; MOVING runs the path forward, and
	/// MOVINGBACK runs it with true, backwards.
	/// </summary>
	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if(currentState == null) return;

		if(currentState.AutoChangeType==changeViewType.MOVING && path!=null)
		{
			if(mover)mover.Stop(false);
			path.doMove(false);
		}
		if(currentState.AutoChangeType==changeViewType.MOVINGBACK && path!=null)
		{
			if(mover)mover.Stop(false);
			path.doMove(true);
		}
		Show ();
		ChangeViewState (pSituation);
	}

	/// <summary>
	/// All-or-nothing: if any requirement is short, for example 5 of an item wanted and 3 owned,
	/// the whole requirement list is returned and nothing is removed; otherwise every item is
	/// removed and null is returned.
	/// </summary>
	private ItemPrice[] getPrice(string pName)
	{
		EntityStateType state = GetStateByName(pName);
		if(state.requiredItems.Length>0)
		{
			foreach(ItemPrice p in state.requiredItems)
			{
				if(PlayerItems.itemCount(p.typeName)<p.count)
					return state.requiredItems;
			}
			foreach(ItemPrice p in state.requiredItems)
			{
				PlayerItems.RemoveItem(p.typeName, p.count, gameObject, "seed");
			}
		}
		return null;
	}

	public override bool setJob(string pName)
	{
		bool result = false;
		if(currentState!=null && currentState.plaintState == PlaintState.EMPTY)
		{
			result = sow(pName);
		}
		return result;
	}

	/// <summary>
	/// A null result from getPrice means the price was paid, so the state can switch to the sown
	/// plant.
	/// </summary>
	public bool sow(string plaintName)
	{
		ItemPrice[] missing = getPrice(plaintName);
		if(missing != null)
		{
			GUID.instance.notEnought(missing, this, plaintName);
			return false;
		}
		
		ChangeState(plaintName);
		return true;
	}

	public override int boostPrice()
	{
		return 0;
	}

	public override void boost()
	{
	}
	/// <summary>
	/// With firstStart only a new request is generated and nothing is charged. Otherwise the state
	/// must be EMPTY and pass checkSeeds, and every count is checked before any item is removed, so
	/// a shortfall charges nothing.
	/// </summary>
	public bool execQuest(bool firstStart = false)
	{
		if(!firstStart)
		{
			if(currentState==null || currentState.plaintState != PlaintState.EMPTY) return false;
			List<string> result = PlayerEntities.checkSeeds(currentState.requiredItems);
			if(result!=null)
			{
				GUID.instance.lastSeed(result, this, string.Empty);
				return false;
			}
			foreach(ItemPrice p in currentState.requiredItems)
			{
				if(PlayerItems.itemCount (p.typeName)<p.count)
				{		
					GUID.instance.notEnought(currentState.requiredItems, this, "QUEST");
					return false;
				}
			}
			foreach(ItemPrice p in currentState.requiredItems)
			{
				PlayerItems.RemoveItem(p.typeName, p.count, gameObject, "sendMob");
			}
			if(mover)mover.Stop(false);
			if(path)path.stopMove(false);
			// action=true makes UpdateState pay out the drop items generated below and move to the
			// next state.
			UpdateState(true, true, AnimationSituation.NONE);
			Mobs.needReSerialize = true;
			EntityWharf.instance.MakeTask(this);
		}
		// If the rebuilt list is still empty, nothing can be asked and the tourist deactivates
		// itself.
		if(canAsk==null || canAsk.Count<1)calcCanAsk();
		if(canAsk.Count>0)
		{
			// Every EMPTY state gets a distinct item, because each pick is removed from canAsk, in
			// a count of 4 to 6, since the integer Range excludes its maximum.
			foreach(EntityStateType state in states)
			{
				if(state.plaintState == PlaintState.EMPTY && canAsk.Count>0)
				{
					int select = Random.Range(0, canAsk.Count);
					state.requiredItems = new ItemPrice[1];
					state.requiredItems[0] = new ItemPrice(canAsk[select], Random.Range(4,7));
					canAsk.Remove(canAsk[select]);
					state.dropItems = new EntityDropItem[2];
					state.dropItems[0] = new EntityDropItem("coin");
					state.dropItems[0].chance = 100;
					// Pays 80 to 89 percent of the item's quest value, plus one. For example,
					// count 5, price 10 and roll 85 give 85*5*10/100+1 = 43 coins; minCount equals
					// maxCount, so the amount is exact.
					state.dropItems[0].minCount = Random.Range(80, 90) * state.requiredItems[0].count * QuestTable.ItemPrice(state.requiredItems[0].typeName) / 100 + 1;
					state.dropItems[0].maxCount = state.dropItems[0].minCount;
					state.dropItems[1] = new EntityDropItem("experience");
					state.dropItems[1].chance = 70;
					state.dropItems[1].minCount = 1;
					// Drop adds one to maxCount, so 1 or 2 experience is granted, with a 70
					// percent chance.
					state.dropItems[1].maxCount = 2;
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
		return true;
	}

	/// <summary>
	/// The end of a backward path resets the tourist to "start" and hides it; the end of a forward
	/// path makes it wait and shows its icons.
	/// </summary>
	private void wayDone()
	{
		if(currentState.AutoChangeType==changeViewType.MOVINGBACK)
		{
			ChangeState("start");
			gameObject.SetActive(false);
		}
		else
		{
			ChangeState("wait");
			switchIconsOn(3);
		}
			
	}

	private void OnCome()
	{
		
	}

	/// <summary>
	/// The same name is ignored. Otherwise UpdateState runs, and its NextState may call back here,
	/// so state changes chain until a state has drop items, moves, or has an empty or
	/// self-referencing nextState.
	/// </summary>
	public override void ChangeState(string stateName)
	{
		if(states.Length == 0) return;
		if(currentState!=null && currentState.name == stateName) return;
		
		currentState = GetStateByName(stateName);
		currentView = null;
		currentSituation = null;
		UpdateState (false, false, AnimationSituation.NONE);
		if(Profile.loaded && GUID.instance!=null && Traning.isEnabled(EnableAction.QUEST_CHECK)) GUID.instance.facedQList.checkAll(false);
	}

	#region EntiryAPI
	public override PlaintState ActionState()
	{
		// Maps the state for callers; a SOW state counts as ready unless timerOn is set.
		if(currentState == null || currentState.plaintState == PlaintState.NONE) return PlaintState.NONE;
		if(currentState.plaintState == PlaintState.EMPTY) return PlaintState.EMPTY;
		if(currentState.plaintState == PlaintState.READY) return PlaintState.READY;
		if(currentState.plaintState == PlaintState.SOW)
		{
			if(timerOn)return PlaintState.GROW;
			else return PlaintState.READY;
		}
		return PlaintState.GROW;
	}

	public override void NextState()
	{
		// An empty or self-referencing nextState ends the chain.
		if(currentState == null) return;
		if(currentState.nextState!=string.Empty)
		{
			if(currentState.nextState==currentState.name)
				return;
			ChangeState(currentState.nextState);
		}
	}

	/// <summary>
	/// An exact match by non-empty name or by a situation other than NONE returns at once;
	/// otherwise the last DEFAULT situation seen is used. Without a DEFAULT, RANDOM makes a
	/// weighted pick, SERIESLY takes the situation after cs, and other types return null.
	/// </summary>
	public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit=AnimationSituation.NONE, SituationView cs=null)
	{
		SituationView result = null;
		if(state==null)return null;
		foreach(SituationView sv in state.situations)
		{
			if((sv.name==pName && pName!=string.Empty) || 
			 (sv.situation==pSit && pSit!=AnimationSituation.NONE)){
				return sv;
			} else if(sv.situation==AnimationSituation.DEFAULT)
			{
				result = sv;
			}
		}
		if(result == null)
		{
			if(state.AutoChangeType == changeViewType.RANDOM)
			{
				// Roll is 0 to 98; with chances 30 and 50, a roll of 40 skips the first (30 is not
				// above 40) and picks the second (80). If no running sum passes the roll, the
				// first weighted situation is used, and with none weighted, the first situation.
				int roll = Random.Range(0, 99);
				int chanceSum = 0;
				SituationView firstWeighted = null;
				for(int i=0; i<state.situations.Length; i++)
				{
					SituationView it = state.situations[i];
					if(it.AutoUseChance>0)
					{
						if(firstWeighted == null)firstWeighted=it;
						chanceSum += it.AutoUseChance;
						if(chanceSum > roll)return it;
					}
				}
				if(firstWeighted!=null)
					return firstWeighted;

				if(result != null)return result;
				if(state.situations.Length>0)return state.situations[0];			
			}
			else if(state.AutoChangeType == changeViewType.SERIESLY)
			{
				if(cs!=null)
				{
					// The loop stops one short of the end, so the last situation, or a cs not in
					// the list, wraps round to the first.
					for(int i=0; i<state.situations.Length-1; i++)
					{
						if(state.situations[i]==cs)return state.situations[i+1];
					}
				}
				return state.situations[0];
			}
		}
		return result;
	}

	public override bool IsReadyForDrop(DropType dropType=DropType.FIELD){return false;}

	public override void harvest ()
	{
		UpdateState (true, true, AnimationSituation.HARVEST);
		Traning.changeState(EnableAction.ENTITY_HARVEST,null);
	}
	
	/// <summary>
	/// Each drop item is rolled on its own against its percent chance: 100 always drops, 70 drops
	/// on rolls 0 to 69.
	/// </summary>
	private void Drop()
	{
		foreach(EntityDropItem item in currentState.dropItems)
		{
			if(UnityEngine.Random.Range(0,100)<item.chance)
			{
				// The integer Range excludes its maximum, so maxCount + 1 lets maxCount be dropped.
				int count = UnityEngine.Random.Range(item.minCount, item.maxCount + 1);
				dropItem(item.itemType, count, "Harvest");
			}
		}
		NextState();
		Traning.changeState(EnableAction.ENTITY_DROP, gameObject);
	}

	private void destroyMe()
	{
		Entities.DestroyEntity(gameObject);
		gameObject.SendMessage("Destroy", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Removes the given items without checking the counts, then advances as a harvest would.
	/// </summary>
	public void OnSuccess(ItemPrice[] requiredItems)
	{
		foreach(ItemPrice p in requiredItems)
		{
			PlayerItems.RemoveItem(p.typeName, p.count, gameObject, "seed");
		}
		UpdateState(true, true, AnimationSituation.HARVEST);
	}
	#endregion

	/// <summary>
	/// Icons are switched on only when the model goes from hidden to shown.
	/// </summary>
	public override void Show()
	{
		if(texturedObject && !texturedObject.activeSelf)
		{
			texturedObject.SetActive(true);
			switchIconsOn(3);
		}
	}
	
	public override void Hide()
	{
		if(texturedObject && texturedObject.activeSelf)
		{
			texturedObject.SetActive(false);
		}
	}

	/// <summary>
	/// Movement situations keep their situation and replay its first view. TODEFAULT goes back to
	/// DEFAULT, while RANDOM and SERIESLY pick a new situation only once seriesTimer has passed
	/// PlayTime. Any other case returns early if a view is already set.
	/// </summary>
	private void OnAnimationComplete()
	{
		if(currentState == null || currentSituation == null)
			return;
		if(currentSituation.situation==AnimationSituation.MOVEBACK || 
		   currentSituation.situation==AnimationSituation.MOVEFORW ||
		   currentSituation.situation==AnimationSituation.MOVELEFT ||
		   currentSituation.situation== AnimationSituation.MOVERIGHT
		   ){
		}
		else if(currentState.AutoChangeType==changeViewType.TODEFAULT && currentSituation.situation!=AnimationSituation.DEFAULT)
		{
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
		}
		else if(currentState.AutoChangeType==changeViewType.RANDOM && seriesTimer>currentSituation.PlayTime)
		{
			seriesTimer = 0;
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.NONE);
		}
		else if(currentState.AutoChangeType==changeViewType.SERIESLY && seriesTimer>currentSituation.PlayTime)
		{
			seriesTimer = 0;
			currentSituation = getSituation(currentState, string.Empty, AnimationSituation.NONE, currentSituation);
		}
		else if(currentView!=null)
			return;
		currentView=currentSituation.views[0];
		
		
		if(currentView.name!=string.Empty )
		{
			if(playAnimation(currentView, 0))Show();
			else Hide();
		}
		else Hide();
	}

	/// <summary>
	/// A new situation is chosen when there is none, or when a different situation other than NONE
	/// is requested. For FRAME and SITUATION animations, going past a positive PlayTime clears the
	/// view and situation so the next call picks afresh; a PlayTime of 0 never expires.
	/// </summary>
	public override void ChangeViewState(AnimationSituation pSituation)
	{
		if(currentSituation==null || 
		   (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
		{
			currentSituation = getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}
		if(currentSituation!=null)
		{
			if(currentSituation.situation==AnimationSituation.RANDOMMOVE)
			{
				if(mover!=null)
				{
					// If the walker cannot start, or there is no walker, the situation is looked
					// up again with the same request.
					if(!mover.Walk ()) {
						currentSituation = getSituation (currentState, string.Empty, pSituation);
					}
				}
				else{
					currentSituation = getSituation(currentState, string.Empty, pSituation);
				}
			}
			else if(currentSituation.animation == AnimationType.FRAME || 
			        currentSituation.animation == AnimationType.SITUATION)
			{
				seriesTimer+=curDeltaTime;
				if(currentSituation.PlayTime>0 && seriesTimer>currentSituation.PlayTime)
				{
					currentView = null; currentSituation = null; seriesTimer = 0;
				}
				else if(currentView == null)
				{					
					currentView=currentSituation.views[0];
					if(currentView.name!=string.Empty)
					{
						// Sound plays only when the view asks for it and sounds are enabled
						// globally.
						if(currentView.playSound && SoundControl.instance.enableSounds)audio.Play ();
						if(playAnimation(currentView, 0))Show();
						else Hide();
					} else {
						Hide();
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives the first drop item that is neither coin nor ruby, or an empty string.
	/// </summary>
	public string currentProduct()
	{
		if(currentState == null || currentState.dropItems==null)return string.Empty;
		foreach(EntityDropItem it in currentState.dropItems)
		{
			if(it.itemType!="coin" && it.itemType != "ruby")return it.itemType;
		}
		return string.Empty;
	}

	public override void placed()
	{
		afterPlaced ();
	}

	/// <summary>
	/// Keeps the items in QuestTable's offer for this object's name that also appear in
	/// Entities.canMake(999), in offer order.
	/// </summary>
	public void calcCanAsk()
	{
		if(canAsk == null)canAsk = new List<string>();
		else canAsk.Clear();
		List<string> canMakeItems = Entities.canMake (999);
		List<ItemQuestType> offered = QuestTable.AvailItem(name);
		foreach(ItemQuestType iqt in offered)
		{
			if(canMakeItems.Contains(iqt.itemName))
				canAsk.Add (iqt.itemName);
		}
	}

	/// <summary>
	/// Opens the quest window and centres the camera only while the current state requires items.
	/// </summary>
	public override void OnClick ()
	{
		if(currentState.requiredItems.Length>0)
		{
			GUID.instance.showMobQuest(this);
			IsoCameraMove.SetTarget(transform.position);
		}
	}
	public override void ShowMenu(){}
}
