using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A visiting character of the farm ("teacher" and the others under Scene), driven by its states
/// like a wharf tourist: from "start" it walks its Pather route in (MOVING), waits in "wait" with a
/// request (EMPTY, requiredItems), pays through the drops of "wait" itself once served and walks
/// back (MOVINGBACK). Back at the end it returns to "start" and hides; Mobs decides who comes next.
/// </summary>
public class EntityMOB : EntityBase
{
	/// <summary>
	/// Player level from which the mob visits.
	/// </summary>
	public int minLevel = 1;

	[System.NonSerialized]
	public RandomMove mover;
	[System.NonSerialized]
	public Pather path;
	PercentView currentView = null;
	Bage bage = null;
	float myDeltaTime = 0;
	float curDeltaTime = 0;
	float seriesTimer = 0;

	public override void AfterWake()
	{
		bage = GetComponent<Bage>();
		mover = GetComponent<RandomMove>();
		path = GetComponent<Pather>();
		WhoAmI = EntityTypes.MOB;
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
		if (bage != null)
			bage.switchIconsOff();
		if (path)
			path.first = true;
		OnStateUpdate(AnimationSituation.NONE);
	}

	public override void stop()
	{
		stopState();
	}

	public override void AttachToParent()
	{
	}

	/// <summary>
	/// Restores the saved state and the request of the "wait" state.
	/// </summary>
	public override void LoadParameters(JSONObject data)
	{
		if (data.HasField("wait"))
		{
			EntityStateType wait = GetStateByName("wait");
			if (wait != null)
				wait.unserialize(data.GetField("wait"));
		}
		if (data.HasField("state"))
		{
			currentState = GetStateByName(data.GetField("state").str);
			currentSituation = null;
			// A farm loaded while the mob is out (a visit, the way home): a walk saved half done
			// goes on from here, else the mob stands in it for good.
			if (lounched)
				OnStateUpdate(AnimationSituation.NONE);
		}
	}

	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("asset", gameObject.name);
		if (currentState != null)
			data.AddField("state", currentState.name);
		EntityStateType wait = GetStateByName("wait");
		if (wait != null)
			data.AddField("wait", wait.serialize());
		return data;
	}

	void Update()
	{
		if (!lounched)
			return;
		myDeltaTime += Time.deltaTime;
		if (myDeltaTime < 0.5f)
			return;
		curDeltaTime = myDeltaTime;
		myDeltaTime = 0f;
		if (currentState != null && (currentState.AutoChangeType == changeViewType.RANDOM || currentState.AutoChangeType == changeViewType.SERIESLY))
			UpdateState(false, false, AnimationSituation.NONE);
		curDeltaTime = 0f;
	}

	public override bool revert
	{
		get { return player != null && player.revert; }
		set { if (player != null) player.revert = value; }
	}

	/// <summary>
	/// A state with drops pays and moves on when acted on (or by itself with autoDrop); another
	/// state moves on at once unless it is a walk, which ends in wayDone.
	/// </summary>
	public void UpdateState(bool action, bool success, AnimationSituation pSituation)
	{
		if (states.Length == 0 || currentState == null)
			return;
		if (currentState.dropItems != null && currentState.dropItems.Length > 0)
		{
			if (action || currentState.autoDrop)
			{
				dropState(currentState);
				Traning.changeState(EnableAction.ENTITY_DROP, gameObject);
				NextState();
			}
		}
		else if (success || (currentState.AutoChangeType != changeViewType.MOVING && currentState.AutoChangeType != changeViewType.MOVINGBACK && currentState.plaintState != PlaintState.EMPTY))
		{
			NextState();
		}
		OnStateUpdate(pSituation);
	}

	public void OnStateUpdate(AnimationSituation pSituation)
	{
		if (currentState == null)
			return;
		if (path != null && (currentState.AutoChangeType == changeViewType.MOVING || currentState.AutoChangeType == changeViewType.MOVINGBACK))
		{
			if (mover)
				mover.Stop(false);
			if (!path.walking)
				path.doMove(currentState.AutoChangeType == changeViewType.MOVINGBACK);
		}
		Show();
		ChangeViewState(pSituation);
	}

	/// <summary>
	/// Hands the request over: a last seed asks first, missing items open the purchase (which
	/// comes back here). firstStart only checks that a request is open.
	/// </summary>
	public bool execQuest(bool firstStart = false)
	{
		if (currentState == null || currentState.plaintState != PlaintState.EMPTY)
			return false;
		if (firstStart)
			return true;
		List<string> last = PlayerEntities.checkSeeds(currentState.requiredItems);
		if (last != null)
		{
			GUID.instance.lastSeed(last, this, string.Empty);
			return false;
		}
		if (!PlayerItems.Enought(currentState.requiredItems))
		{
			GUID.instance.notEnought(currentState.requiredItems, this, "QUEST");
			return false;
		}
		foreach (ItemPrice p in currentState.requiredItems)
			PlayerItems.RemoveItem(p.typeName, p.count, gameObject, "sendMob");
		if (mover)
			mover.Stop(false);
		if (path)
			path.stopMove(false);
		string bonus = Quests.getBonusItem(EntityTypes.MOB);
		if (bonus != string.Empty)
			dropItem(bonus, 1, "Mob bonus");
		Mobs.needReSerialize = true;
		UpdateState(true, true, AnimationSituation.NONE);
		return true;
	}

	/// <summary>
	/// Pather's end of the way: after the walk back the mob is home again and hides, after the
	/// walk in it waits with its request.
	/// </summary>
	void wayDone()
	{
		if (currentState.AutoChangeType == changeViewType.MOVINGBACK)
		{
			currentState = GetStateByName("start");
			currentSituation = null;
			currentView = null;
			if (bage != null)
				bage.switchIconsOff();
			Mobs.stateChanged(this);
		}
		else
		{
			ChangeState("wait");
			if (bage != null)
				bage.switchIconsOn(3);
		}
	}

	public override void ChangeState(string stateName)
	{
		EntityStateType next = GetStateByName(stateName);
		if (next == null)
			return;
		currentState = next;
		currentView = null;
		currentSituation = null;
		UpdateState(false, false, AnimationSituation.NONE);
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
		return PlaintState.GROW;
	}

	/// <summary>
	/// From "wait" this is the refusal (QuestWindow's reject): the mob leaves without paying.
	/// </summary>
	public override void NextState()
	{
		if (currentState == null || string.IsNullOrEmpty(currentState.nextState) || currentState.nextState == currentState.name)
			return;
		ChangeState(currentState.nextState);
	}

	public override bool setJob(string pName)
	{
		return false;
	}

	public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
	{
		return false;
	}

	public override void harvest()
	{
		UpdateState(true, true, AnimationSituation.HARVEST);
		Traning.changeState(EnableAction.ENTITY_HARVEST);
	}

	public override void boost()
	{
	}

	public override int boostPrice()
	{
		return 0;
	}

	void OnAnimationComplete()
	{
		if (currentState == null || currentSituation == null)
			return;
		if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
			ChangeViewState(AnimationSituation.DEFAULT);
		else if ((currentState.AutoChangeType == changeViewType.RANDOM || currentState.AutoChangeType == changeViewType.SERIESLY) && seriesTimer > currentSituation.PlayTime)
		{
			seriesTimer = 0;
			currentSituation = EntityAnimal.getSituation(currentState, string.Empty, AnimationSituation.NONE, currentSituation);
			currentView = null;
			ChangeViewState(AnimationSituation.NONE);
		}
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
		{
			currentSituation = EntityAnimal.getSituation(currentState, string.Empty, pSituation);
			currentView = null;
		}
		if (currentSituation == null)
			return;
		if (currentSituation.situation == AnimationSituation.RANDOMMOVE)
		{
			if (mover == null || !mover.Walk())
				currentSituation = EntityAnimal.getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
			return;
		}
		seriesTimer += curDeltaTime;
		if (currentView != null || currentSituation.views == null || currentSituation.views.Length < 1)
			return;
		currentView = currentSituation.views[0];
		if (string.IsNullOrEmpty(currentView.name))
		{
			Hide();
			return;
		}
		if (currentView.playSound && SoundControl.instance.enableSounds && audio != null)
			audio.Play();
		if (playAnimation(currentView, 0))
			Show();
		else
			Hide();
	}

	public override void placed()
	{
		afterPlaced();
	}

	/// <summary>
	/// A mob with a request opens the quest window.
	/// </summary>
	public override void OnClick()
	{
		if (currentState != null && currentState.requiredItems != null && currentState.requiredItems.Length > 0)
		{
			GUID.instance.showMobQuest(this);
			IsoCameraMove.SetTarget(transform.position);
		}
	}

	public override void ShowMenu()
	{
		OnClick();
	}
}
